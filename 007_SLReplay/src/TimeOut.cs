/*
 * Represents a timeout called by a team, identified by team name rather than a player ID, so
 * GetPlayersId is empty. The team name goes out under $TEAMNAME. It is written after the base data
 * as a length-prefixed string by BinaryWriter.Write(string).
 */
using System;
using System.Collections.Generic;
using System.IO;
using CustomBinarySerializer;

namespace SLReplay
{
[System.Serializable]
[CustomBinarySerializer.Serializable]
public class TimeOut : ReplayAction
{
	public TimeOut()
		: base(ReplayActionType.TimeOut)
	{
	}

	public TimeOut(string teamName, ushort frameIndex)
		: base(ReplayActionType.TimeOut, frameIndex)
	{
		TeamName = teamName;
	}

	public string TeamName
	{
		get;
		private set;
	}

	public override string ToString()
	{
		return GetFormatedStringId();
	}

	public override Dictionary<string, ulong> GetPlayersId()
	{
		return new Dictionary<string, ulong>()
		{
		};
	}

	public override string GetFormatedStringId()
	{
		return "TIMEOUT";
	}

	public override Dictionary<string, string> GetStringVariables()
	{
		return new Dictionary<string, string>()
		{
			{"$TEAMNAME", TeamName}
		};
	}

	public override Dictionary<string, string> GetLocalizedStringId()
	{
		return new Dictionary<string, string>()
		{
		};
	}

	public override void WriteDataTo(BinaryWriter _Writer)
	{
		base.WriteDataTo(_Writer);

		// BinaryWriter throws on a null string, so TeamName must be set before writing; the
		// parameterless constructor leaves it null.
		_Writer.Write(TeamName);
	}

	public override void SetDataFrom(BinaryReader _Reader)
	{
		Type = ReplayAction.GetTypeFrom(_Reader);
		SetDataExceptTypeExceptBase(_Reader);
	}

	public override void SetDataExceptTypeExceptBase(BinaryReader _Reader)
	{
		base.SetDataExceptTypeExceptBase(_Reader);

		TeamName = _Reader.ReadString();
	}
}
}

/*
 * Represents an interception by one player with a signed return distance in yards. It serializes
 * as base data, a 32-bit player ID and a signed byte. The player fills $Player through
 * GetPlayersId, and the distance fills $Progression through GetStringVariables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CustomBinarySerializer;

namespace SLReplay
{
[System.Serializable]
[CustomBinarySerializer.Serializable]
public class Interception : ReplayAction
{
	public Interception()
		: base(ReplayActionType.Interception)
	{
	}

	public Interception(ushort frameIndex)
		: base(ReplayActionType.Interception, frameIndex)
	{
	}

	public Interception(ushort frameIndex, uint interceptorID, sbyte progressionInYard)
		: this(frameIndex)
	{
		PlayerID = interceptorID;
		// sbyte keeps the distance within -128..127, so it fits the single byte that is written.
		ProgressionInYard = progressionInYard;
	}

	public uint PlayerID
	{
		get;
		private set;
	}

	public sbyte ProgressionInYard
	{
		get;
		private set;
	}

	public override string ToString()
	{
		return ToString(PlayerID.ToString());
	}

	public string ToString(string playerName)
	{
		// Appends the raw template and then the number; for example, a distance of -5 ends the
		// text with "for $Progression-5".
		return playerName + GetFormatedStringId() + ProgressionInYard;
	}

	public override Dictionary<string, ulong> GetPlayersId()
	{
		return new Dictionary<string, ulong>()
		{
			{"$Player", PlayerID},
		};
	}

	public override string GetFormatedStringId()
	{
		return "Interception by $Player for $Progression";
	}

	public override Dictionary<string, string> GetStringVariables()
	{
		return new Dictionary<string, string>()
		{
			{"$Progression", ProgressionInYard.ToString()},
		};
	}

	public override void WriteDataTo(BinaryWriter _Writer)
	{
		base.WriteDataTo(_Writer);

		_Writer.Write(PlayerID);
		_Writer.Write(ProgressionInYard);
	}

	public override void SetDataFrom(BinaryReader _Reader)
	{
		Type = ReplayAction.GetTypeFrom(_Reader);
		SetDataExceptTypeExceptBase(_Reader);
	}

	public override void SetDataExceptTypeExceptBase(BinaryReader _Reader)
	{
		base.SetDataExceptTypeExceptBase(_Reader);

		// Reads follow WriteDataTo's order: ID, then signed distance.
		PlayerID = _Reader.ReadUInt32();
		ProgressionInYard = _Reader.ReadSByte();
	}
}
}

/*
 * Represents a fumble by one player in a replay and serializes it as the base action data followed
 * by the 32-bit player ID. SetDataFrom reads the type tag and then delegates. The replay factory,
 * having already read the tag, calls SetDataExceptTypeExceptBase directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CustomBinarySerializer;

namespace SLReplay
{
[System.Serializable]
[CustomBinarySerializer.Serializable]
public class Fumble : ReplayAction
{
	public Fumble()
		: base(ReplayActionType.Fumble)
	{
	}

	public Fumble(ushort frameIndex)
		: base(ReplayActionType.Fumble, frameIndex)
	{
	}

	public Fumble(ushort frameIndex, uint playerID)
		: this(frameIndex)
	{
		PlayerID = playerID;
	}

	public uint PlayerID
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
		// Adds the template as is, so $Player stays unreplaced in this output.
		return playerName + GetFormatedStringId();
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
		return "Fumble by $Player";
	}

	public override Dictionary<string, string> GetStringVariables()
	{
		// The template has no non-player placeholders, hence an empty map.
		Dictionary<string, string> output = new Dictionary<string, string>()
		{
		};
		return output;
	}

	public override void WriteDataTo(BinaryWriter _Writer)
	{
		base.WriteDataTo(_Writer);

		_Writer.Write(PlayerID);
	}

	public override void SetDataFrom(BinaryReader _Reader)
	{
		Type = ReplayAction.GetTypeFrom(_Reader);
		SetDataExceptTypeExceptBase(_Reader);
	}

	public override void SetDataExceptTypeExceptBase(BinaryReader _Reader)
	{
		base.SetDataExceptTypeExceptBase(_Reader);
		PlayerID = _Reader.ReadUInt32();
	}
}
}

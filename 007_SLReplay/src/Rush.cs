/*
 * Represents a run by one player with a signed yard gain, serialized as base data, a 32-bit rusher
 * ID and a signed byte. GetFormatedStringId and its two dictionaries supply a $Rusher and
 * $Progression template for substitution. ToString(string) builds the sentence directly from a
 * given name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CustomBinarySerializer;

namespace SLReplay
{
[System.Serializable]
[CustomBinarySerializer.Serializable]
public class Rush : ReplayAction
{
	public Rush()
		: base(ReplayActionType.Rush)
	{
	}

	public Rush(ushort frameIndex)
		: base(ReplayActionType.Rush, frameIndex)
	{
	}

	public Rush(ushort frameIndex, uint rusherID, sbyte progressionInYard)
		: this(frameIndex)
	{
		RusherID = rusherID;
		ProgressionInYard = progressionInYard;
	}

	public uint RusherID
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
		return ToString(RusherID.ToString());
	}

	public string ToString(string rusherName)
	{
		// For example, name "22" and progression -3 give "22 rush for -3".
		return rusherName + " rush for " + ProgressionInYard;
	}

	public override Dictionary<string, ulong> GetPlayersId()
	{
		return new Dictionary<string, ulong>()
		{
			{"$Rusher", RusherID},
		};
	}

	public override string GetFormatedStringId()
	{
		return "$Rusher rush for $Progression";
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

		_Writer.Write(RusherID);
		// Written as one signed byte, so gains are limited to -128..127 yards.
		_Writer.Write(ProgressionInYard);
	}

	public override void SetDataFrom(BinaryReader _Reader)
	{
		// Reads the tag here; the factory path skips this and calls SetDataExceptTypeExceptBase.
		Type = ReplayAction.GetTypeFrom(_Reader);
		SetDataExceptTypeExceptBase(_Reader);
	}

	public override void SetDataExceptTypeExceptBase(BinaryReader _Reader)
	{
		base.SetDataExceptTypeExceptBase(_Reader);

		RusherID = _Reader.ReadUInt32();
		ProgressionInYard = _Reader.ReadSByte();
	}
}
}

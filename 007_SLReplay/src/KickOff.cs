/*
 * Represents a kickoff by one kicker with a signed distance in yards, stored as base data, a
 * 32-bit kicker ID and a signed byte. ToString(string) builds a finished sentence instead of
 * appending the template. GetFormatedStringId gives the $Kicker and $Progression version for
 * substitution.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CustomBinarySerializer;

namespace SLReplay
{
[System.Serializable]
[CustomBinarySerializer.Serializable]
public class KickOff : ReplayAction
{
	public KickOff()
		: base(ReplayActionType.KickOff)
	{
	}

	public KickOff(ushort frameIndex)
		: base(ReplayActionType.KickOff, frameIndex)
	{
	}

	public KickOff(ushort frameIndex, uint tacklerID, sbyte progressionInYard)
		: this(frameIndex)
	{
		// The tacklerID argument is stored as KickerID.
		KickerID = tacklerID;
		ProgressionInYard = progressionInYard;
	}

	public uint KickerID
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
		return ToString(KickerID.ToString());
	}

	public string ToString(string kickerName)
	{
		// For example, name "7" and distance 45 give "7 kicked for 45".
		return kickerName + " kicked for " + ProgressionInYard;
	}

	public override Dictionary<string, ulong> GetPlayersId()
	{
		return new Dictionary<string, ulong>()
		{
			{"$Kicker", KickerID},
		};
	}

	public override string GetFormatedStringId()
	{
		return "$Kicker kicked for $Progression";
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

		_Writer.Write(KickerID);
		// Written as one signed byte, matching ReadSByte on the way back.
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

		KickerID = _Reader.ReadUInt32();
		ProgressionInYard = _Reader.ReadSByte();
	}
}
}

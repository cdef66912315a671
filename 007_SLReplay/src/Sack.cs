/*
 * Represents a sack involving two players, the sacker and the targeted player, plus an unsigned
 * yard loss. GetPlayersId exposes both IDs under $Sacker and $Target for the template, and the
 * loss fills $Progression. The wire layout is base data, sacker ID, target ID, then one byte of
 * loss.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CustomBinarySerializer;

namespace SLReplay
{
[System.Serializable]
[CustomBinarySerializer.Serializable]
public class Sack : ReplayAction
{
	public Sack()
		: base(ReplayActionType.Sack)
	{
	}

	public Sack(ushort frameIndex)
		: base(ReplayActionType.Sack, frameIndex)
	{
	}

	/// <summary>
	/// The tacklerID argument becomes SackerID; the argument order is sacker, target, loss.
	/// </summary>
	public Sack(ushort frameIndex, uint tacklerID, uint targetID, byte looseInYard)
		: this(frameIndex)
	{
		SackerID = tacklerID;
		TargetID = targetID;

		LooseInYard = looseInYard;
	}

	public uint SackerID
	{
		get;
		private set;
	}

	public uint TargetID
	{
		get;
		private set;
	}

	public byte LooseInYard
	{
		get;
		private set;
	}

	public override string ToString()
	{
		// Passes the target first, matching the parameter order of ToString(string, string).
		return ToString(TargetID.ToString(), SackerID.ToString());
	}

	public string ToString(string targetName, string tacklerName)
	{
		return targetName + " successfully sacked by " + tacklerName + " for a loose of " + LooseInYard;
	}

	public override Dictionary<string, ulong> GetPlayersId()
	{
		return new Dictionary<string, ulong>()
		{
			{"$Sacker", SackerID},
			{"$Target", TargetID},
		};
	}

	public override string GetFormatedStringId()
	{
		return "$Target successfully sacked by $Sacker. Loose of $Progression";
	}

	public override Dictionary<string, string> GetStringVariables()
	{
		return new Dictionary<string, string>()
		{
			{"$Progression", LooseInYard.ToString()},
		};
	}

	public override void WriteDataTo(BinaryWriter _Writer)
	{
		base.WriteDataTo(_Writer);

		_Writer.Write(SackerID);
		_Writer.Write(TargetID);

		_Writer.Write(LooseInYard);
	}

	public override void SetDataFrom(BinaryReader _Reader)
	{
		Type = ReplayAction.GetTypeFrom(_Reader);
		SetDataExceptTypeExceptBase(_Reader);
	}

	public override void SetDataExceptTypeExceptBase(BinaryReader _Reader)
	{
		base.SetDataExceptTypeExceptBase(_Reader);

		// Sacker is read before target; swapping these would exchange the two players.
		SackerID = _Reader.ReadUInt32();
		TargetID = _Reader.ReadUInt32();

		// A byte, so the loss ranges from 0 to 255 and is never negative.
		LooseInYard = _Reader.ReadByte();
	}
}
}

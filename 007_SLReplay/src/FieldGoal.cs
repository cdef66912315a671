/*
 * Represents a field goal attempt by one kicker at a distance in yards, with a success flag that
 * stays writable after construction. Both ToString and GetFormatedStringId pick their wording from
 * that flag. On the wire the base data is followed by the kicker ID, the flag and a one-byte
 * distance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CustomBinarySerializer;

namespace SLReplay
{
[System.Serializable]
[CustomBinarySerializer.Serializable]
public class FieldGoal : ReplayAction
{
	public FieldGoal()
		: base(ReplayActionType.FieldGoal)
	{
	}

	public FieldGoal(ushort frameIndex)
		: base(ReplayActionType.FieldGoal, frameIndex)
	{
	}

	public FieldGoal(ushort frameIndex, uint kickerID, byte distance)
		: this(frameIndex)
	{
		KickerID = kickerID;
		// An attempt always starts as failed; the public setter on IsSucessFull lets the outcome
		// be recorded later.
		IsSucessFull = false;
		DistanceInYard = distance;
	}

	public uint KickerID
	{
		get;
		private set;
	}

	public bool IsSucessFull
	{
		get;
		set;
	}

	/// <summary>
	/// A byte, so distances range from 0 to 255 yards.
	/// </summary>
	public byte DistanceInYard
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
		if(IsSucessFull)
			return string.Format("{0} successfully try a field goal at {1} y.", kickerName, DistanceInYard);
		else
			return string.Format("{0} failed a field goal at {1} y.", kickerName, DistanceInYard);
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
		if (IsSucessFull)
			return "$Distance y Field goal by $Kicker.";
		else
			return "$Distance y Field goal attempt by $Kicker.";
	}

	public override Dictionary<string, string> GetStringVariables()
	{
		return new Dictionary<string, string>()
		{
			{"$Distance", DistanceInYard.ToString()}
		};
	}

	public override void WriteDataTo(BinaryWriter _Writer)
	{
		base.WriteDataTo(_Writer);

		_Writer.Write(KickerID);
		_Writer.Write(IsSucessFull);
		// SetDataExceptTypeExceptBase must read in this same order: ID, flag, distance.
		_Writer.Write(DistanceInYard);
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
		IsSucessFull = _Reader.ReadBoolean();
		DistanceInYard = _Reader.ReadByte();
	}
}
}

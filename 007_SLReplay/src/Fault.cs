/*
 * Represents a foul in a replay, with its kind and a signed yard penalty and no player attached.
 * The foul kind goes out through GetLocalizedStringId as an enum name, and the penalty goes
 * through GetStringVariables as a number, filling the template's two placeholders. On the wire the
 * base data is followed by one byte for the foul kind and one signed byte for the penalty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CustomBinarySerializer;

namespace SLReplay
{
[System.Serializable]
[CustomBinarySerializer.Serializable]
public class Fault : ReplayAction
{
	/// <summary>
	/// Values are stored as one byte on the wire, so reordering members changes what existing
	/// replays decode to.
	/// </summary>
	public enum FoulType
	{
		None = 0,
		Holding,
		DelayOfGame,
		OffsideOffense,
		OffsideDefense,
		PersonalOffense,
		PersonalDefense,
		IllegalUseOfHands,
	}

	public Fault()
		: base(ReplayActionType.Fault)
	{
	}

	public Fault(ushort frameIndex)
		: base(ReplayActionType.Fault, frameIndex)
	{
	}

	public Fault(ushort frameIndex, FoulType type, sbyte penalityInYard)
		: this(frameIndex)
	{
		TypeFoul = type;
		// sbyte limits the penalty to -128..127 yards.
		PenalityInYard = penalityInYard;
	}

	public FoulType TypeFoul
	{
		get;
		private set;
	}

	public sbyte PenalityInYard
	{
		get;
		private set;
	}

	public override string ToString()
	{
		// Joins the enum name, the raw template and the number with no separators; for example,
		// Holding with a penalty of 10 gives "HoldingFault : $FaultType. Penalty of $Penalty10".
		return TypeFoul.ToString() + GetFormatedStringId() + PenalityInYard;
	}

	public override Dictionary<string, ulong> GetPlayersId()
	{
		Dictionary<string, ulong> output = new Dictionary<string, ulong>()
		{
		};
		return output;
	}

	public override string GetFormatedStringId()
	{
		return "Fault : $FaultType. Penalty of $Penalty";
	}

	public override Dictionary<string, string> GetStringVariables()
	{
		return new Dictionary<string, string>()
		{
			{"$Penalty", PenalityInYard.ToString()}
		};
	}

	public override Dictionary<string, string> GetLocalizedStringId()
	{
		return new Dictionary<string, string>()
		{
			{"$FaultType", TypeFoul.ToString()}
		};
	}

	public override void WriteDataTo(BinaryWriter _Writer)
	{
		base.WriteDataTo(_Writer);

		_Writer.Write((byte)TypeFoul);
		_Writer.Write((sbyte)PenalityInYard);
	}

	public override void SetDataFrom(BinaryReader _Reader)
	{
		Type = ReplayAction.GetTypeFrom(_Reader);
		SetDataExceptTypeExceptBase(_Reader);
	}

	public override void SetDataExceptTypeExceptBase(BinaryReader _Reader)
	{
		base.SetDataExceptTypeExceptBase(_Reader);

		TypeFoul = (FoulType)_Reader.ReadByte();
		PenalityInYard = _Reader.ReadSByte();
	}
}
}

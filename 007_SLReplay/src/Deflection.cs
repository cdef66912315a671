/*
 * Represents a deflection event in a replay that names one player by ID, and serializes it to a
 * binary stream. WriteDataTo appends the 32-bit player ID after the base action data.
 * SetDataExceptTypeExceptBase reads it back in the same order, so the two methods must change
 * together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CustomBinarySerializer;

namespace SLReplay
{
[System.Serializable]
[CustomBinarySerializer.Serializable]
public class Deflection : ReplayAction
{
	public Deflection()
		: base(ReplayActionType.Deflection)
	{
	}

	public Deflection(ushort frameIndex)
		: base(ReplayActionType.Deflection, frameIndex)
	{
	}

	public Deflection(ushort frameIndex, uint interceptorID)
		: this(frameIndex)
	{
		PlayerID = interceptorID;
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
		// Appends the raw template, placeholders included, straight after the name.
		return playerName + GetFormatedStringId();
	}

	public override Dictionary<string, ulong> GetPlayersId()
	{
		// The key matches the $Player placeholder in GetFormatedStringId.
		return new Dictionary<string, ulong>()
		{
			{"$Player", PlayerID},
		};
	}

	public override string GetFormatedStringId()
	{
		return "Deflection by $Player";
	}

	public override Dictionary<string, string> GetStringVariables()
	{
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
		// Consumes the type tag itself; the replay factory reads the tag first and then calls
		// SetDataExceptTypeExceptBase directly.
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

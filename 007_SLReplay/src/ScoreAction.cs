/*
 * Represents a scoring play by one player, storing the kind of score as an enum and deriving its
 * point value from that kind. The enum name fills $ScoreType through GetLocalizedStringId and the
 * player fills $Player, so a caller can build a localized sentence. On the wire the base data is
 * followed by the player ID and one byte for the score kind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CustomBinarySerializer;

namespace SLReplay
{
[System.Serializable]
[CustomBinarySerializer.Serializable]
public class ScoreAction : ReplayAction
{
	/// <summary>
	/// Stored as one byte, so the numeric order of the members is part of the file format.
	/// </summary>
	public enum ScoreType
	{
		TouchDown = 0,
		TwoPoint,
		Safety,
		FieldGoal,
		ExtraPoint
	}

	public ScoreAction()
		: base(ReplayActionType.ScoreAction)
	{
	}

	public ScoreAction(ushort frameIndex)
		: base(ReplayActionType.ScoreAction, frameIndex)
	{
	}

	public ScoreAction(ushort frameIndex, uint playerID, ScoreType type)
		: this(frameIndex)
	{
		PlayerID = playerID;
		TypeScore = type;
	}

	public uint PlayerID
	{
		get;
		private set;
	}

	public ScoreType TypeScore
	{
		get;
		private set;
	}

	public ushort ScoreValue
	{
		get
		{
			// Points per kind; for example, FieldGoal returns 3, and any byte value outside the
			// enum that is read from a stream falls to default and scores 0.
			switch (TypeScore)
			{
				case ScoreType.TouchDown:
					return 6;
				case ScoreType.TwoPoint:
					return 2;
				case ScoreType.Safety:
					return 2;
				case ScoreType.FieldGoal:
					return 3;
				case ScoreType.ExtraPoint:
					return 1;
				default:
					return 0;
			}
		}

			}

	public override string ToString()
	{
		return ToString(PlayerID.ToString());
	}

	public string ToString(string playerName)
	{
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
		return "$ScoreType by $Player";
	}

	public override Dictionary<string, string> GetStringVariables()
	{
		Dictionary<string, string> output = new Dictionary<string, string>()
		{
		};
		return output;
	}

	public override Dictionary<string, string> GetLocalizedStringId()
	{
		return new Dictionary<string, string>()
		{
			{"$ScoreType", TypeScore.ToString()},
		};
	}

	public override void WriteDataTo(BinaryWriter _Writer)
	{
		base.WriteDataTo(_Writer);

		_Writer.Write(PlayerID);
		_Writer.Write((byte)TypeScore);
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
		TypeScore = (ScoreType)_Reader.ReadByte();
	}
}
}

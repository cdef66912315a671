/*
 * Represents a touchback, an action with no players or variables of its own. Its serialized form
 * is exactly the base action data, and its text is the fixed "TOUCHBACK" identifier with nothing
 * to substitute.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CustomBinarySerializer;

namespace SLReplay
{
[System.Serializable]
[CustomBinarySerializer.Serializable]
public class TouchBack : ReplayAction
{
	public TouchBack()
		: base(ReplayActionType.TouchBack)
	{
	}

	public TouchBack(ushort frameIndex)
		: base(ReplayActionType.TouchBack, frameIndex)
	{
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
		return "TOUCHBACK";
	}

	public override Dictionary<string, string> GetStringVariables()
	{
		return new Dictionary<string, string>()
		{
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
		// Nothing beyond the base data is written, so SetDataExceptTypeExceptBase reads nothing
		// more.
		base.WriteDataTo(_Writer);
	}

	public override void SetDataFrom(BinaryReader _Reader)
	{
		Type = ReplayAction.GetTypeFrom(_Reader);
		SetDataExceptTypeExceptBase(_Reader);
	}

	public override void SetDataExceptTypeExceptBase(BinaryReader _Reader)
	{
		base.SetDataExceptTypeExceptBase(_Reader);
	}
}
}

/*
 * Rebuilds a replay action from a binary stream. It reads the type tag, creates an empty instance
 * of the matching class, and lets that instance read the rest of its data. Because the tag is
 * already consumed here, it calls SetDataExceptTypeExceptBase rather than SetDataFrom.
 */
using System.IO;

namespace SLReplay
{
public class ReplayEventFacory
{
	public static ReplayAction GetReplayFrom(BinaryReader _Reader)
	{
		ReplayActionType type = ReplayAction.GetTypeFrom(_Reader);
		ReplayAction output = null;

		switch (type)
		{
		case ReplayActionType.Undefined:
			// An Undefined tag yields a plain base action.
			output = new ReplayAction();
			break;
		case ReplayActionType.Pass:
			output = new Pass();
			break;
		case ReplayActionType.PassFailed:
			output = new PassFailed();
			break;
		case ReplayActionType.Reception:
			output = new Reception();
			break;
		case ReplayActionType.Tackle:
			output = new Tackle();
			break;
		case ReplayActionType.Sack:
			output = new Sack();
			break;
		case ReplayActionType.KickOff:
			output = new KickOff();
			break;
		case ReplayActionType.Rush:
			output = new Rush();
			break;
		case ReplayActionType.Interception:
			output = new Interception();
			break;
		case ReplayActionType.Deflection:
			output = new Deflection();
			break;
		case ReplayActionType.Fumble:
			output = new Fumble();
			break;
		case ReplayActionType.FumbleForced:
			output = new FumbleForced();
			break;
		case ReplayActionType.ScoreAction:
			output = new ScoreAction();
			break;
		case ReplayActionType.Fault:
			output = new Fault();
			break;
		case ReplayActionType.FieldGoal:
			output = new FieldGoal();
			break;
		case ReplayActionType.TimeOut:
			output = new TimeOut();
			break;
        case ReplayActionType.TouchBack:
            output = new TouchBack();
            break;
		
		}
		// The parameterless constructors have already set the type, so only the base fields and
		// the subclass fields remain to read.
		output.SetDataExceptTypeExceptBase(_Reader);

		return output;
	}
}
}

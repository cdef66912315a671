/*
 * Kinds of action a replay can record. Undefined is zero, so a default value of this type reads as
 * Undefined.
 */
namespace SLReplay
{
    public enum ReplayActionType
    {
        Undefined = 0,
        Pass,
        PassFailed,
        Reception,
        Tackle,
        Sack,
        KickOff,
        Rush,
        Interception,
        Deflection,
        Fumble,
        FumbleForced,
        ScoreAction,
        Fault,
        FieldGoal,
        TimeOut,
        TouchBack,
    };
}

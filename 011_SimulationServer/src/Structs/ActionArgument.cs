/*
 * Holds one playbook action argument as raw text plus a type tag, and turns that text into typed
 * values on demand. Each typed property checks ArgumentType first: a getter for another type
 * returns a neutral default (zero, false, null, the origin or an Undefined member), and a setter
 * for another type does nothing. Getters parse on every read, so bad text throws from int.Parse,
 * bool.Parse, float.Parse or Enum.Parse when it is read. The enum, number, flag, position and job
 * setters write text in the form their getters read back.
 */
using Server.Sql;
using SimulationServer.Enums;
using SimulationServer.Sql;
using System;
using System.Globalization;
using System.Windows.Media.Media3D;

namespace SimulationServer.Structs
{
    [Serializable]
    public class ActionArgument
    {
        /// <summary>
        /// Only the constructor and the typed setters change the text, and a setter writes it only
        /// when ArgumentType matches.
        /// </summary>
        public string RawArgument { get; private set; }
        /// <summary>
        /// Settable at any time: changing it does not rewrite RawArgument, so the same text is then
        /// read under the new type, and X and Y keep their constructor values.
        /// </summary>
        public Playbook_Actions_Arg ArgumentType { get; set; }

        #region Action_Explicit_Argument_Type

        /// <summary>
        /// Expects text like (x,y) in invariant culture, and Z is always 0. For (12.5,-3) the comma
        /// is at index 5 and the bracket at index 8, so x comes from Substring(1,4) = 12.5 and y
        /// from Substring(6,2) = -3.
        /// </summary>
        public Point3D Position
        {
            get
            {
                if (ArgumentType != Playbook_Actions_Arg.POSITION)
                    return new Point3D();
                int idx1 = RawArgument.IndexOf(',');
                int idx2 = RawArgument.IndexOf(')');
                return new Point3D(float.Parse(RawArgument.Substring(1, idx1 - 1), CultureInfo.InvariantCulture.NumberFormat),
                                   float.Parse(RawArgument.Substring(idx1 + 1, idx2 - idx1 - 1), CultureInfo.InvariantCulture.NumberFormat), 0);
            }
            set
            {
                // Writes with the invariant culture, so the text reads back through the getter.
                if (ArgumentType == Playbook_Actions_Arg.POSITION)
                    RawArgument = "(" + value.X.ToString(CultureInfo.InvariantCulture) + "," + value.Y.ToString(CultureInfo.InvariantCulture) + ")";
            }
        }
        /// <summary>
        /// Copies of Position's coordinates, taken in the constructor for POSITION arguments only
        /// and 0 otherwise; the Position setter leaves them unchanged.
        /// </summary>
        public double X { get; set; }
        public double Y { get; set; }

        /// <summary>
        /// Builds the same (x,y) text the Position setter writes, without needing an instance. Z is
        /// dropped, so the point (1.5, 2, 7) becomes (1.5,2).
        /// </summary>
        public static string GetString(Point3D point)
        {
            return "(" + point.X.ToString(CultureInfo.InvariantCulture) + "," + point.Y.ToString(CultureInfo.InvariantCulture) + ")";

        }

        /// <summary>
        /// Shared by the ROUTE_TE, ROUTE_WR and ROUTE_HB types. The getter reads the text as an
        /// integer route id and wraps it with a fixed name, group and size; any other type gets
        /// null.
        /// </summary>
        public Route_Type Route
        {
            get
            {
                if (ArgumentType != Playbook_Actions_Arg.ROUTE_TE && ArgumentType != Playbook_Actions_Arg.ROUTE_WR && ArgumentType != Playbook_Actions_Arg.ROUTE_HB)
                    return null;
                return new Route_Type(int.Parse(RawArgument), "Unknown", Player_Type_Group.WR, Route_Size.SHORT);
            }
            set
            {
                if (ArgumentType == Playbook_Actions_Arg.ROUTE_TE || ArgumentType == Playbook_Actions_Arg.ROUTE_WR || ArgumentType == Playbook_Actions_Arg.ROUTE_HB)
                    RawArgument = value.ToString();
            }
        }

        public Direction Direction
        {
            get
            {
                if (ArgumentType != Playbook_Actions_Arg.DIRECTION)
                    return Direction.Undefined;
                // ignoreCase is true, so text that differs only in case parses alike; Enum.Parse
                // also accepts numeric text and throws on a name it doesn't know.
                return (Direction)Enum.Parse(typeof(Direction), RawArgument, true);
            }
            set
            {
                if (ArgumentType == Playbook_Actions_Arg.DIRECTION)
                    RawArgument = value.ToString();
            }
        }

        public Parameter_Gap Gap
        {
            get
            {
                if (ArgumentType != Playbook_Actions_Arg.GAP)
                    return Parameter_Gap.Undefined;
                return (Parameter_Gap)Enum.Parse(typeof(Parameter_Gap), RawArgument, true);
            }
            set
            {
                if (ArgumentType == Playbook_Actions_Arg.GAP)
                    RawArgument = value.ToString();
            }
        }

        /// <summary>
        /// ZONE_COVER_NEAR and ZONE_COVER_DEEP share this reader. There is no setter, so the id
        /// comes only from the constructor text, and a returned 0 can't be told apart from a stored
        /// id of 0.
        /// </summary>
        public int ZoneId
        {
            get
            {
                if (ArgumentType != Playbook_Actions_Arg.ZONE_COVER_NEAR && ArgumentType != Playbook_Actions_Arg.ZONE_COVER_DEEP)
                    return 0;
                return int.Parse(RawArgument);
            }
        }

        /// <summary>
        /// MotionId and ShiftId follow the ZoneId pattern: read-only, integer text, and 0 for any
        /// other type.
        /// </summary>
        public int MotionId
        {
            get
            {
                if (ArgumentType != Playbook_Actions_Arg.MOTION)
                    return 0;
                return int.Parse(RawArgument);
            }
        }

        public int ShiftId
        {
            get
            {
                if (ArgumentType != Playbook_Actions_Arg.SHIFT)
                    return 0;
                return int.Parse(RawArgument);
            }
        }

        /// <summary>
        /// Time and FootStep both round-trip as plain integer text; RouteAction chooses TIME or
        /// STEP for the argument it builds.
        /// </summary>
        public int Time
        {
            get
            {
                if (ArgumentType != Playbook_Actions_Arg.TIME)
                    return 0;
                return int.Parse(RawArgument);
            }
            set
            {
                if (ArgumentType == Playbook_Actions_Arg.TIME)
                    RawArgument = value.ToString();
            }
        }

        public int FootStep
        {
            get
            {
                if (ArgumentType != Playbook_Actions_Arg.STEP)
                    return 0;
                return int.Parse(RawArgument);
            }
            set
            {
                if (ArgumentType == Playbook_Actions_Arg.STEP)
                    RawArgument = value.ToString();
            }
        }

        public bool DoFake
        {
            get
            {
                if (ArgumentType != Playbook_Actions_Arg.DO_FAKE)
                    return false;
                // bool.Parse accepts true or false in any case, with surrounding white space; any
                // other text throws.
                return bool.Parse(RawArgument);
            }
            set
            {
                if (ArgumentType == Playbook_Actions_Arg.DO_FAKE)
                    RawArgument = value ? "true" : "false";
            }
        }

        /// <summary>
        /// Reads the (Type,number) text that PlayerAction builds from formation items. For (WR,1)
        /// the comma is at index 3 and the bracket at index 5, so Substring(1,2) = WR is parsed
        /// ignoring case, and Substring(4,1) = 1 becomes the number.
        /// </summary>
        public PlayerJob Job
        {
            get //ex : "(Wr,1)"
            {
                // An argument that is not JOB yields the default Player_Type with number 0.
                if (ArgumentType != Playbook_Actions_Arg.JOB)
                    return new PlayerJob(default(Player_Type), 0);
                int separator_index = RawArgument.IndexOf(',');
                int end_parenthesis_index = RawArgument.IndexOf(')');
                return new PlayerJob((Player_Type)Enum.Parse(typeof(Player_Type), RawArgument.Substring(1, separator_index - 1), true),
                    int.Parse(RawArgument.Substring(separator_index + 1, end_parenthesis_index - separator_index - 1)));
            }
            set
            {
                if (ArgumentType == Playbook_Actions_Arg.JOB)
                    RawArgument = "(" + value.type + "," + value.number + ")";
            }
        }

        public Player_Type PlayerType
        {
            get
            {
                if (ArgumentType != Playbook_Actions_Arg.PLAYER_TYPE)
                    return default(Player_Type);
                // Reads a number or an enum name with case ignored, so a value set here can be
                // read back.
                return (Player_Type)Enum.Parse(typeof(Player_Type), RawArgument, true);
            }
            set
            {
                if (ArgumentType == Playbook_Actions_Arg.PLAYER_TYPE)
                    RawArgument = value.ToString();
            }
        }

        public Parameter_Pursuit PursuitType
        {
            get
            {
                if (ArgumentType != Playbook_Actions_Arg.PURSUIT)
                    return Parameter_Pursuit.Undefined;
                // Unlike the other enum readers, this one passes no ignoreCase flag, so the text
                // must match a member name's case exactly; there is also no setter.
                return (Parameter_Pursuit)Enum.Parse(typeof(Parameter_Pursuit), RawArgument);
            }
        }

        public PushDirection PushDirection
        {
            get
            {
                if (ArgumentType != Playbook_Actions_Arg.PUSH)
                    return PushDirection.Undefined;
                return (PushDirection)Enum.Parse(typeof(PushDirection), RawArgument, true);
            }
            set
            {
                if (ArgumentType == Playbook_Actions_Arg.PUSH)
                    RawArgument = value.ToString();
            }
        }

        public PassProtection PassProtection
        {
            get
            {
                if (ArgumentType != Playbook_Actions_Arg.PASS_PROTECT)
                    return PassProtection.Undefined;
                return (PassProtection)Enum.Parse(typeof(PassProtection), RawArgument, true);
            }
            set
            {
                if (ArgumentType == Playbook_Actions_Arg.PASS_PROTECT)
                    RawArgument = value.ToString();
            }
        }

        public Parameter_ManCover ManCover
        {
            get
            {
                if (ArgumentType != Playbook_Actions_Arg.MAN_COVER)
                    return Parameter_ManCover.Undefined;
                return (Parameter_ManCover)Enum.Parse(typeof(Parameter_ManCover), RawArgument, true);
            }
            set
            {
                if (ArgumentType == Playbook_Actions_Arg.MAN_COVER)
                    RawArgument = value.ToString();
            }
        }

        public Parameter_Gap_Pair GapPair
        {
            get
            {
                if (ArgumentType != Playbook_Actions_Arg.GAP_PAIR)
                    return Parameter_Gap_Pair.Undefined;
                return (Parameter_Gap_Pair)Enum.Parse(typeof(Parameter_Gap_Pair), RawArgument, true);
            }
            set
            {
                if (ArgumentType == Playbook_Actions_Arg.GAP_PAIR)
                    RawArgument = value.ToString();
            }
        }

        public Parameter_Corridor Corridor
        {
            get
            {
                if (ArgumentType != Playbook_Actions_Arg.CORRIDOR)
                    return Parameter_Corridor.Undefined;
                return (Parameter_Corridor)Enum.Parse(typeof(Parameter_Corridor), RawArgument, true);
            }
            set
            {
                if (ArgumentType == Playbook_Actions_Arg.CORRIDOR)
                    RawArgument = value.ToString();
            }
        }

        public Parameter_SpecialTeam_Direction SpecialTeamDirection
        {
            get
            {
                if (ArgumentType != Playbook_Actions_Arg.SPECIALTEAM_DIRECTION)
                    return Parameter_SpecialTeam_Direction.Undefined;
                return (Parameter_SpecialTeam_Direction)Enum.Parse(typeof(Parameter_SpecialTeam_Direction), RawArgument, true);
            }
            set
            {
                if (ArgumentType == Playbook_Actions_Arg.SPECIALTEAM_DIRECTION)
                    RawArgument = value.ToString();
            }
        }

        #endregion //Action_Explicit_Argument_Type

        /// <summary>
        /// ArgumentType must be set before Position is read, because the getter returns the origin
        /// for any other type. POSITION text is parsed here, so malformed text throws from the
        /// constructor rather than later.
        /// </summary>
        public ActionArgument(string rawArg, Playbook_Actions_Arg type)
        {
            RawArgument = rawArg;
            ArgumentType = type;
            if (ArgumentType == Playbook_Actions_Arg.POSITION)
            {
                this.X = Position.X;
                this.Y = Position.Y;
            }
        }
    }
}

/*
 * Keeps two kinds of match records: MatchLogger holds a bounded, numbered list of MatchEvent
 * entries for replays, and Logger is a visitor that snapshots the ball and each player's position
 * and vectors for one frame. MatchLogger numbers each event from the Order of the last stored
 * event, so numbering keeps rising after old entries are dropped. Logger needs Init before Clear
 * or any Visit, and Visit(Team) must run before that team's player data is visited, because it
 * points the shared accessor dictionaries at the local or visitor tables. Team index 1 selects the
 * visitor tables and any other index selects the local ones.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Media.Media3D;
using System.IO;
using FSM_BALL = SimulationServer.Simulation.BallFSM;
using FSM_PLAYER_B = SimulationServer.Simulation.PlayerBodyFSM;
using SimulationServer.Structs;

namespace SimulationServer.Simulation
{
    /// <summary>
    /// Events added through any AddEvent overload are shared by both lists, so clearing NewLogs
    /// after a live update leaves the full history in Logs.
    /// </summary>
    public class MatchLogger
    {
        public List<MatchEvent> Logs { get; private set; } // All logs of the match (PostMatch Replay)
        public List<MatchEvent> NewLogs { get; private set; } // Logs since the last update (Live Replay)

        public MatchLogger()
        {
            Logs = new List<MatchEvent>();
            NewLogs = new List<MatchEvent>();
        }

        /// <summary>
        /// Empties both lists but keeps the list objects, so references to Logs and NewLogs stay
        /// valid.
        /// </summary>
        public void Release()
        {
            NewLogs.Clear();
            Logs.Clear();
        }

        /// <summary>
        /// Each list is trimmed only once it exceeds 300, before the add, so it holds at most 301
        /// entries: at 301 the oldest is removed and the new one added, back to 301. Order is the
        /// last entry's Order plus one (0 for an empty list), so it is a running counter, not an
        /// index into Logs.
        /// </summary>
        public void AddEvent(TimeSpan time, string sender, string text)
        {
            if (Logs.Count > 300)
            {
                Logs.RemoveAt(0);
            }
            if (NewLogs.Count > 300)
            {
                NewLogs.RemoveAt(0);
            }
            Logs.Add(new MatchEvent(time, Logs.Count > 0 ? Logs[Logs.Count - 1].Order + 1 : 0, sender, text));
            // Runs after the Logs add, so the last Logs entry is the event just created and both
            // copies carry the same Order.
            NewLogs.Add(new MatchEvent(time, Logs[Logs.Count - 1].Order, sender, text));
            SimulationServer.FootUSDebug.DebugLog.Text(text);
        }
        /// <summary>
        /// Same numbering and trimming as above; the chosen MatchEvent constructor marks the event
        /// as StateChange.
        /// </summary>
        public void AddEvent(TimeSpan time, string sender, string state, string text)
        {
            if (Logs.Count > 300)
            {
                Logs.RemoveAt(0);
            }
            if (NewLogs.Count > 300)
            {
                NewLogs.RemoveAt(0);
            }
            Logs.Add(new MatchEvent(time, Logs.Count > 0 ? Logs[Logs.Count - 1].Order + 1 : 0, sender, state, text));
            NewLogs.Add(new MatchEvent(time, Logs[Logs.Count - 1].Order, sender, state, text));
            SimulationServer.FootUSDebug.DebugLog.Text(text);
        }

        /// <summary>
        /// Same numbering and trimming; the caller picks the event type instead of the default
        /// Comment.
        /// </summary>
        public void AddEvent(TimeSpan time, string sender, string text, MatchEvent.EventType type)
        {
            if (Logs.Count > 300)
            {
                Logs.RemoveAt(0);
            }
            if (NewLogs.Count > 300)
            {
                NewLogs.RemoveAt(0);
            }
            Logs.Add(new MatchEvent(time, Logs.Count > 0 ? Logs[Logs.Count - 1].Order + 1 : 0, sender, text, type));
            NewLogs.Add(new MatchEvent(time, Logs[Logs.Count - 1].Order, sender, text, type));
            SimulationServer.FootUSDebug.DebugLog.Text(text);
        }

        /// <summary>
        /// Keeps the event's own Order instead of renumbering it, does not echo the text to the
        /// debug log, and adds the same instance to both lists.
        /// </summary>
        public void AddEvent(MatchEvent matchEvent)
        {
            if (Logs.Count > 300)
            {
                Logs.RemoveAt(0);
            }
            if (NewLogs.Count > 300)
            {
                NewLogs.RemoveAt(0);
            }
            Logs.Add(matchEvent);
            NewLogs.Add(matchEvent);
        }

        /// <summary>
        /// Appends the events in list order through AddEvent(MatchEvent), then empties the caller's
        /// list, so each event is taken in only once.
        /// </summary>
        public void UpdateFromNewLogs(List<MatchEvent> list)
        {
            foreach (MatchEvent evt in list)
            {
                AddEvent(evt);
            }

            list.Clear();
        }
    }

    /// <summary>
    /// Immutable record of one log line; the property setters are private, so the values are fixed
    /// when it is built.
    /// </summary>
    public class MatchEvent
    {
        public TimeSpan Time { get; private set; }
        public int Order { get; private set; }
        public string Sender { get; private set; }
        public string State { get; private set; }
        public string Text { get; private set; }
        public EventType Type { get; private set; }

        public MatchEvent(TimeSpan time, int order, string sender, string text)
        {
            Time = time;
            Order = order;
            Sender = sender;
            State = string.Empty;
            Text = text;
            Type = EventType.Comment;
        }

        /// <summary>
        /// Runs the four-argument constructor first, so State stays empty and only Type is
        /// overridden.
        /// </summary>
        public MatchEvent(TimeSpan time, int order, string sender, string text, EventType type) : this(time, order, sender, text)
        {
            Type = type;
        }

        /// <summary>
        /// Chained constructor sets the Comment defaults first, then replaces State and forces Type
        /// to StateChange.
        /// </summary>
        public MatchEvent(TimeSpan time, int order, string sender, string state, string text) : this(time, order, sender, text)
        {
            State = state;
            Type = EventType.StateChange;
        }

        public override string ToString()
        {
            // Tab-separated time, sender and text; State and Type are left out.
            return Time.ToString() + '\t' + Sender + '\t' + Text;
        }

        public enum EventType { Comment, StateChange, Statistic }
    }

    /// <summary>
    /// Represents the data structure for debug logging.
    /// </summary>
    public class Logger : IVisitor
    {
        public Dictionary<PlayerJob, Point3D> PlayerJobDictionaryLocal; // Dectionnary of the player of the local Team
        public Dictionary<PlayerJob, Point3D> PlayerJobDictionaryVisitor; // Dictionnary of the player of the visitor Team
        public Dictionary<PlayerJob, Point3D> PlayerJobDictionary; // An accessor on the right dictionnary of the right team

        // Save the 2nd and 3rd Vector of the player for the debug (Look At and Targer Direction)
        public Dictionary<PlayerJob, List<Vector3D>> PlayerJobDictionaryLocalDirection; // Vector3D: 1st = Dir, 2nd = LookAt, 3rd = TargetDir 
        public Dictionary<PlayerJob, List<Vector3D>> PlayerJobDictionaryVisitorDirection;// Vector3D: 1st = Dir, 2nd = LookAt, 3rd = TargetDir 
        public Dictionary<PlayerJob, List<Vector3D>> PlayerJobDictionaryDirection; // An accessor on the right dictionnary of the right team

        public Point3D BallPosition; // Ball Position in the frame
        public FSM_BALL.StateID BallCurrentState; // Ball current State in the frame

        public List<string> Logs { get; private set; } // Logs for the full match
        private Match _match;
        /// <summary>
        /// Static and shared by every Logger; replaced each time any instance runs Init.
        /// </summary>
        private static Logger _log;

        /// <summary> For the construction in text file </summary>
        public string path = (@".\Log.txt"); // Path to save the logs

        /// <summary>
        /// Logs starts with one header entry holding today's date.
        /// </summary>
        public Logger(Match match)
        {
            _match = match;
            Logs = new List<string>();
            Logs.Add("Log : " + System.DateTime.Today.ToString() + "\n");
        }

        /// <summary>
        /// Initialize the List and the Logger
        /// </summary>
        public void Init()
        {
            // Both accessor dictionaries are null until Visit(Team) picks a side, so a player
            // visit made before a team visit throws NullReferenceException.
            PlayerJobDictionaryLocal = new Dictionary<PlayerJob, Point3D>();
            PlayerJobDictionaryVisitor = new Dictionary<PlayerJob, Point3D>();
            PlayerJobDictionaryLocalDirection = new Dictionary<PlayerJob, List<Vector3D>>();
            PlayerJobDictionaryVisitorDirection = new Dictionary<PlayerJob, List<Vector3D>>();
            PlayerJobDictionaryDirection = null;
            PlayerJobDictionary = null;
            // Creates a new Logger, which also gets its own dated header entry.
            _log = new Logger(_match);
        }

        public void Release()
        {
            _log += "</Match>\n";
        }

        /// <summary>
        /// Clear of all variable for the new frame
        /// </summary>
        public void Clear()
        {
            // Inner direction lists are cleared before their dictionary is cleared; each frame
            // then starts with empty tables and the ball state back at OnFloor.
            PlayerJobDictionaryLocal.Clear();
            PlayerJobDictionaryVisitor.Clear();
            foreach (PlayerJob pj in PlayerJobDictionaryLocalDirection.Keys)
            {
                PlayerJobDictionaryLocalDirection[pj].Clear();
            }
            PlayerJobDictionaryLocalDirection.Clear();
            foreach (PlayerJob pj in PlayerJobDictionaryVisitorDirection.Keys)
            {
                PlayerJobDictionaryVisitorDirection[pj].Clear();
            }
            PlayerJobDictionaryVisitorDirection.Clear();
            PlayerJobDictionaryDirection = null;
            PlayerJobDictionary = null;
            BallCurrentState = FSM_BALL.StateID.OnFloor;
        }

        private static void AddText(FileStream fs, string value)
        {
            byte[] info = new UTF8Encoding(true).GetBytes(value);
            fs.Write(info, 0, info.Length);
        }

        public static Logger operator +(Logger logger, string text)
        {
            return logger;
        }


        #region IVisitor Members
        // Visiting for a team
        public void Visit(Team team)
        {
            // Team Index 1 is the visitor side; every other index, including 0, uses the local
            // tables.
            if (team.Index == 1)
            {
                PlayerJobDictionary = PlayerJobDictionaryVisitor;
                PlayerJobDictionaryDirection = PlayerJobDictionaryVisitorDirection;
            }
            else
            {
                PlayerJobDictionary = PlayerJobDictionaryLocal;
                PlayerJobDictionaryDirection = PlayerJobDictionaryLocalDirection;
            }
            _log += "\t<Team ID=" + team + ">\n";
            // Body data is visited before logic data, and only body data fills the position and
            // direction tables.
            foreach (PlayerBodyFSMData playerData in team.PlayerBodyDatas)
                playerData.Accept(this);
            foreach (PlayerLogicFSMData playerData in team.PlayerLogicDatas)
                playerData.Accept(this);
            _log += "\t</Team>\n";
        }

        // Visiting for the ball
        public void Visit(BallData data)
        {
            BallPosition = data.Position;
            // The raw state id is cast to the ball FSM's StateID for later reads by the debug
            // display.
            BallCurrentState = (FSM_BALL.StateID)data.CurrentStateID;
            _log += "\t<Ball position='(" + data.Position + " " + BallCurrentState + ")'/>\n";
        }

        // Visiting for the playerData
        public void Visit(PlayerLogicFSMData data)
        {

            // Player logic have no position, no need to add in the dictionnary of position
        }

        public void Visit(PlayerBodyFSMData data)
        {
            // The body FSM's numeric state id decides whether direction vectors are stored for
            // this player.
            PlayerBodyFSM.StateID state = (PlayerBodyFSM.StateID)data.CurrentStateID;
            switch (state)
            {
                    // During Placement, freezed position, no need to display them. Always to the same position
                case FSM_PLAYER_B.StateID.Placement:
                    // In Placement only the position is stored or overwritten; no direction entry
                    // is created or updated.
                    if (!PlayerJobDictionary.ContainsKey(data.Player.Job))
                    {
                        PlayerJobDictionary.Add(data.Player.Job, data.Position);
                    }
                    else
                    {
                        PlayerJobDictionary[data.Player.Job] = data.Position;
                    }
                    _log += "\t\t<Player job=" + data.Player.Job + (data.Player.Job.ToString().Length >= 4 ? " " : "\t ") + "position='(" + data.Position + ")'/>\n";
                    break;
                default:
                    if (!PlayerJobDictionary.ContainsKey(data.Player.Job))
                    {
                        PlayerJobDictionary.Add(data.Player.Job, data.Position);
                    }
                    else
                    {
                        PlayerJobDictionary[data.Player.Job] = data.Position;
                    }
                    if (!PlayerJobDictionaryDirection.ContainsKey(data.Player.Job))
                    {
                        // protect against crash while activating debug and cycling between half times (two loops)
                        if (PlayerJobDictionaryDirection.Count >= 11)
                        {
                            PlayerJobDictionaryDirection.Clear();
                        }
                        PlayerJobDictionaryDirection.Add(data.Player.Job, new List<Vector3D>());
                    }
                    // The list is emptied and refilled on every visit, so index 0 is Direction, 1
                    // is LookAt and 2 is TargetDirection for the current frame only.
                    PlayerJobDictionaryDirection[data.Player.Job].Clear();
                    PlayerJobDictionaryDirection[data.Player.Job].Add(data.Direction);
                    PlayerJobDictionaryDirection[data.Player.Job].Add(data.LookAt);
                    PlayerJobDictionaryDirection[data.Player.Job].Add(data.TargetDirection);
                    _log += "\t\t<Player job=" + data.Player.Job + (data.Player.Job.ToString().Length >= 4 ? "\t " : " ") + "position='(" + data.Position + ")'/>\n";

                    break;
            }
        }

        #endregion
    }
}

/*
 * Keeps one team's 3D players keyed by replay player ID, building each with a jersey number looked
 * up in the player join table. Init must come first: its first call with a non-null replay fills
 * Content and sets the init flag, and later calls go through Update. Update adds players that
 * appear only in the replay's player states, then shows those present in the replay (reset to the
 * given state) and hides the rest. FindAndSaveKicker scans the state lists for the first kick,
 * punt or field goal so the caller can aim the camera at the kicker.
 */
using System.Collections.Generic;
using System.Linq;
using Client.PageControls.Replay;
using Client.SpriteAnimation;
using static Client.SpriteAnimation.Anim;
using SLReplay;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Join;

namespace Client
{
    public class CyaPrefabTeam
    {
        public PlayerTeam m_teamType;    
        private Cya3DBall m_ball;

        /// <summary>
        /// Keys are the int replay player IDs, the same values passed to each Cya3DPlayer.
        /// </summary>
        public Dictionary<int, Cya3DPlayer> Content { get; private set; }
        /// <summary>
        /// Set once Init has built the roster; Release clears it so the next Init rebuilds players
        /// instead of only updating them.
        /// </summary>
        bool _init;

        public CyaPrefabTeam(PlayerTeam teamType)
        {
            m_teamType = teamType;
            Content = new Dictionary<int, Cya3DPlayer>();
        }

        public void Release()
        {
            Content.Clear();
            _init = false;
        }

        /// <summary>
        /// The uint index is cast to int to match the keys, so a value above int.MaxValue wraps to
        /// a negative key and finds nothing.
        /// </summary>
        public bool TryGetPlayer(uint playerIndex, out Cya3DPlayer outSpritePlayer)
        {
            return Content.TryGetValue((int)playerIndex, out outSpritePlayer);
        }

        public void Init(TeamReplay tReplay, State startingState, Cya3DBall ball, SqlDictionaryPlayerJoin PlayerTeam)
        {
            m_ball = ball;

            if (tReplay != null && _init == false)
            {
                //init
                foreach (int id in tReplay.PlayerIDs)
                {
                    // Jersey text used when no join table is given or no row matches this ID.
                    string number = "01";
                    
                    if (PlayerTeam != null)
                        foreach (SqlPlayerJoin player in PlayerTeam.DataList)
                        {
                            // The join row Id is compared as a long against the int replay ID; the
                            // first matching row wins.
                            if ((long)player.Id == id)
                            {
                                // A null Number falls back to 1, and the "00" format pads to two
                                // digits, so 7 becomes "07" and 12 stays "12".
                                number = (player.Number ?? 01).ToString("00");
                                break;
                            }
                        }
                   
                    Cya3DPlayer cyaPlayer = new Cya3DPlayer(m_teamType, m_ball, id, number)
                    {
                        Name = "Id" + id,
                        State = startingState
                    };

                    // Dictionary.Add throws if PlayerIDs lists the same ID twice.
                    Content.Add(id, cyaPlayer);
                }
                _init = true;
            }
            else if(_init)
            {
                // Already built: reuse existing players and only add, show or hide per this
                // replay; a null replay makes Update do nothing.
                Update(tReplay, startingState, PlayerTeam);
            }
        }

        public void Update(TeamReplay tReplay, State startingState, SqlDictionaryPlayerJoin PlayerTeam)
        {
            if( tReplay != null && _init == true)
            {
                //create new players if needed
                foreach (int id in tReplay.PlayersReplay.Keys)
                {
                    // Rebuilt for every key, so the existence check scans all current players,
                    // including any added earlier in this loop.
                    List<Cya3DPlayer> players = Content.Values.ToList();
                    if(!players.Exists(m => m.m_playerID == id))
                    {
                        string number = "01";
                    
                        if (PlayerTeam != null)
                            foreach (SqlPlayerJoin player in PlayerTeam.DataList)
                            {
                                if ((long)player.Id == id)
                                {
                                    number = (player.Number ?? 01).ToString("00");
                                    break;
                                }
                            }
                   
                        Cya3DPlayer cyaPlayer =
                            new Cya3DPlayer(m_teamType, m_ball, id, number)
                            {
                                Name = "Id" + id,
                                State = startingState
                            };

                        Content.Add(id, cyaPlayer);
                    }
                }

                //hide & show players
                foreach (var player in Content.Values)
                {
                    // Players absent from this replay stay in Content but are hidden; present ones
                    // are shown and forced back to the starting state.
                    if (tReplay.PlayersReplay.Keys.Contains(player.m_playerID))
                    {
                        player.Show();
                        player.ForceChangeState(startingState);
                    }
                    else
                        player.Hide();
                }
            }
        }

        /// <summary>
        /// Checks players in key order and returns the first matching state's index within that
        /// player's state list; both outputs are -1 when no kick-type state exists.
        /// </summary>
        public void FindAndSaveKicker(TeamReplay tReplay, out int frameIndex, out int playerID)
        {
            foreach (var pIDreplay in tReplay.PlayersReplay.Keys)
            {
                List<PlayerStateKey> stateKeys = tReplay.PlayersReplay[pIDreplay].StateList;

                for (int iFrameState = 0; iFrameState < stateKeys.Count; iFrameState++)
                {
                    FSMStateID StateValue = (FSMStateID)stateKeys[iFrameState].EnumValue;
                    if (StateValue == Client.SpriteAnimation.FSMStateID.Kick
                        || StateValue == Client.SpriteAnimation.FSMStateID.Punt
                        || StateValue == Client.SpriteAnimation.FSMStateID.FieldGoal)
                    {
                        frameIndex = iFrameState;
                        playerID = pIDreplay;
                        return;
                    }
                }
            }

            frameIndex = -1;
            playerID = -1;
        }
    }
}

/*
 * Hosts the 3D replay view: it starts the PrinoBex engine through two dispatcher hops, loads the
 * stadium world and camera, and drives both teams' players, the ball and the camera from a
 * GameReplay frame by frame. A replay given before the engine is ready is kept and applied in the
 * init callback, which then draws the start frame and freezes animations. SetTeamsReplay rebuilds
 * per-team players and, for kick-off plays, schedules the camera to follow the kicker until the
 * kick. Animate wraps each frame between the engine's UpdateBegin and UpdateEnd, and player
 * updates run only while the state is Running.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using Client.DataView;
using Client.SpriteAnimation;
using PrinoBex;
using SLReplay;
using GarleRen;
using Server.Sql.Object;
using Client.PageControls.Replay;
using Client.Utils;

namespace Client
{
    public partial class ThreeDField : UserControl
    {    
        /// <summary>
        /// Each change is forwarded to the ThreeDFieldView resource, so a team ID set on the
        /// control reaches the data view.
        /// </summary>
        public static readonly DependencyProperty IdTeamLocalProperty =  DependencyProperty.Register("IdTeamLocal", typeof(UInt64),  typeof(ThreeDField),
        new PropertyMetadata(0UL,    new PropertyChangedCallback(OnIdTeamLocalChanged))); 
        public UInt64 IdTeamLocal
        {
            get { return (UInt64)GetValue(IdTeamLocalProperty); }
            set { SetValue(IdTeamLocalProperty, value); }
        }
        private static void OnIdTeamLocalChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ThreeDField field = o as ThreeDField;
            if (field != null)
                field.View.IdTeamLocal = (UInt64)e.NewValue;
        }


        /// <summary>
        /// Frame drawn right after the engine starts; while following a player, frames at or below
        /// it snap the camera look-at.
        /// </summary>
        private const int m_indexFrameToStart = 1;
        /// <summary>
        /// Field of view reapplied on every camera target update.
        /// </summary>
        private const float m_CameraNormalFOV = 40;
        private const float m_CameraEndFov = 35;

        public MainEngineSession MainSession;
        public ScrollViewer ThreeDScrollViewer { get { return this._scrolView; } }
        /// <summary>
        /// Looked up in the resources on each access; null if the resource is missing or of another
        /// type.
        /// </summary>
        public ThreeDFieldView View       { get { return this.Resources["ThreeDFieldViewDataSource"] as ThreeDFieldView; }  }
        public double StepInSeconds       { get; set; }
        public SpriteField SpriteField    { get { return _SpriteField; } }
        private SpriteLineMan IsoLineMan  { get; set; }
        private SpriteLineMan IsoLineManYardsToGo { get; set; }
        private SpriteDivineLight IsoDivineLight { get; set; }
        private SpriteBallShade IsoBallShade { get; set; }
        private SpriteBall IsoBall { get; set; }
        private CyaPrefabTeam _SpriteTeamA { get; set; }
        private CyaPrefabTeam _SpriteTeamB { get; set; }
        private Cya3DBall _ball { get; set; }
        /// <summary>
        /// Engine while initialising; promoted to _cyaEngine only when its callback reports no
        /// error, so a null _cyaEngine means not ready and Animate does nothing.
        /// </summary>
        private PrinoBex.Engine _cyaEngineTmp;
        private PrinoBex.Engine _cyaEngine;
        private object _world;
        private object _camera;
        private bool _bTeamsAreInitialized { get; set; }
        /// <summary>
        /// Camera follow orders keyed by the frame they start at; filled by SetTeamsReplay and read
        /// in AnimateBallAndOthers.
        /// </summary>
        private Dictionary<int, CameraFollowOrder> m_cameraOrderAtFrame = new Dictionary<int, CameraFollowOrder>();
        private CameraFollowOrder m_currentFollowingOrder;

        public EngineState _engineState;

        private Server.Sql.Object.SqlDictionaryPlayerJoin m_SqlPlayerTeam0;
        private Server.Sql.Object.SqlDictionaryPlayerJoin m_SqlPlayerTeam1;
        /// <summary>
        /// Last replay given to SetTeamsReplay, kept so the engine callback can apply it; Release
        /// clears it.
        /// </summary>
        private GameReplay m_gameReplayToInitWithEngine;

        public ThreeDField()
        {
            InitializeComponent();
            IsoLineMan = new SpriteLineMan();
            IsoLineManYardsToGo = new SpriteLineMan();
            IsoBall = new SpriteBall();
            IsoBallShade    = new SpriteBallShade();
            IsoDivineLight  = new SpriteDivineLight();
            _SpriteTeamA = new CyaPrefabTeam(PlayerTeam.TeamA);
            _SpriteTeamB = new CyaPrefabTeam(PlayerTeam.TeamB);
            _bTeamsAreInitialized = false;
        }

        public void LoadEngine()
        {
            // Skipped while the engine runs; after an error or Release a new load starts again.
            if (_engineState != EngineState.Running)
            {
                this.Dispatcher.BeginInvoke(new Action(() => { this.OnLoaded(); }), System.Windows.Threading.DispatcherPriority.Loaded);
            }
        }

        private void OnLoaded()
        {
            // Initialisation is queued twice at Loaded priority, the second time on the forms
            // host's dispatcher when the host exists.
            var dispatcher = _windowsFormsHost == null ? this.Dispatcher : _windowsFormsHost.Dispatcher;
            dispatcher.BeginInvoke(new Action(() => { this.OnLoadedAll(); }), System.Windows.Threading.DispatcherPriority.Loaded);
        }

        private void OnLoadedAll()
        {
            InitEngine();
        }

        public void InitEngine()
        {
            var txtCont = new GarleRen.TextBoxContainer(new System.Windows.Controls.TextBox()
            {
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White)
            });

            {
                bool OverrideSettingsXml = true;
                // Clearing the live engine first makes Animate a no-op until the new init
                // succeeds.
                _cyaEngine = null;
                _cyaEngineTmp = PrinoBex.Factory.GetInstance();
                // A null factory result leaves both engine fields null and no callback runs, so
                // the state stays as it was.
                if (_cyaEngineTmp != null)
                    _cyaEngineTmp.Init(_windowsFormsHost, OnCyaEngineInitialized, OverrideSettingsXml, txtCont);
            }
        }

        public void OnCyaEngineInitialized(InitResult error)
        {
            if (error == InitResult.NO_ERROR)
            {
                _cyaEngine = _cyaEngineTmp;
                _cyaEngineTmp = null;

                if (m_gameReplayToInitWithEngine != null)
                {
                    // Forced because the state is not Running yet at this point.
                    SetTeamsReplay(m_gameReplayToInitWithEngine, true);                   
                }

                _world = _cyaEngine.LoadWorld("3D/Stadium/Stadium_000.world");
                _camera = _cyaEngine.GetCamera(_world);

                // Reset aim at the origin; SetCameraTarget maps it to a look-at of (-5, 0, 0).
                SetCameraTarget(new Point3D() { X = 0.0, Y = 0.0, Z = 0.0 }, true);

                // Must be set before Animate, since AnimateTeam skips players unless Running; the
                // start frame is then drawn with dt 0 and all player animations frozen.
                _engineState = EngineState.Running;
                if (m_gameReplayToInitWithEngine != null)
                {
                    Animate(m_gameReplayToInitWithEngine, m_indexFrameToStart, 0.0f);
                    StopAnimations();
                }
            }
            else
            {
                _engineState = EngineState.LastLaunchError;
                GarleRen.ErrorHandler.DisplayErrorBox(string.Format("Init engine has launched an error : {0}", error.ToString()));
            }
        }

        public void Release()
        {
            _SpriteTeamA.Release();
            _SpriteTeamB.Release();
            _ball = null;
            _engineState = EngineState.NotRunning;
            m_gameReplayToInitWithEngine = null;
        }

        /// <summary>
        /// True only if the ID is in team A's dictionary; hidden players still count.
        /// </summary>
        public bool IsTeamA(uint playerID)
        {
            Cya3DPlayer outSpritePlayer = null;
            return _SpriteTeamA.TryGetPlayer(playerID, out outSpritePlayer);
        }

        public void Animate(GameReplay play, int iFrameIndex, float dt)
        {
            if (_cyaEngine != null)
            {
                _cyaEngine.UpdateBegin();
                AnimateTeams(play, iFrameIndex, dt);
                AnimateBallAndOthers(play, _ball, iFrameIndex, iFrameIndex == 0, dt);
                // The engine gets a fixed 0.04 step, independent of dt.
                _cyaEngine.UpdateEnd(0.04f);
            }
        }

        public void AnimateTeams(GameReplay play, int iFrameIndex, float dt)
        {
            // Needs at least two team replays; each team is updated with the other as opponent.
            TeamReplay teamReplayA = play.TeamsReplay[0];
            TeamReplay teamReplayB = play.TeamsReplay[1];

            AnimateTeam(play, teamReplayA, _SpriteTeamA, iFrameIndex, teamReplayB, _SpriteTeamB, dt);
            AnimateTeam(play, teamReplayB, _SpriteTeamB, iFrameIndex, teamReplayA, _SpriteTeamA, dt);
        }

        private void AnimateTeam(GameReplay play, TeamReplay tReplay, CyaPrefabTeam team, int frameIndex, TeamReplay opponentReplay, CyaPrefabTeam opponentTeam, float dt)
        {
            if (_engineState != EngineState.Running)
                return;

            foreach (var i in team.Content.Keys)
            {
                Cya3DPlayer cya3DPlayer = team.Content[i];
                cya3DPlayer.Update(play, tReplay, opponentReplay, opponentTeam.Content, frameIndex, dt);
            }
        }

        public void AnimateEndOfGame(GameReplay play, float elapsedMili)
        {
            TeamReplay teamReplayA = play.TeamsReplay[0];
            TeamReplay teamReplayB = play.TeamsReplay[1];

            // Players run their end animation only while elapsedMili is at most 0.5; after that
            // every player animation is frozen.
            if (elapsedMili <= 0.5)
            {
                AnimateTeamEndOfGame(play, teamReplayA, _SpriteTeamA, 0, teamReplayB, _SpriteTeamB);
                AnimateTeamEndOfGame(play, teamReplayB, _SpriteTeamB, 0, teamReplayA, _SpriteTeamA);
            }
            else
            {
                StopAnimations();
            }

            AnimateCameraEndOfGame(elapsedMili);
        }

        /// <summary>
        /// Calls UpdateEnd on each player of the team, only while the engine is Running.
        /// </summary>
        private void AnimateTeamEndOfGame(GameReplay play, TeamReplay tReplay, CyaPrefabTeam team, int frameIndex, TeamReplay opponentReplay, CyaPrefabTeam opponentTeam)
        {
            if (_engineState != EngineState.Running)
                return;

            foreach (var i in team.Content.Keys)
            {
                Cya3DPlayer cya3DPlayer = team.Content[i];
                cya3DPlayer.UpdateEnd();
            }
        }

        private void AnimateCameraEndOfGame(float elapsedMilli)
        {
        }

        /// <summary>
        /// Target x is halved and shifted by -5, y scaled by 0.8, z flattened to 0, and the camera
        /// sits 20 back in x and 10 up in z: for pos (10, 5, 3) the target is (0, 4, 0) and the
        /// camera (-20, 4, 10). Without reset only the position moves and the earlier look-at is
        /// kept.
        /// </summary>
        private void SetCameraTarget(Point3D pos, bool reset = false)
        {
            Vec3 target = new Vec3();
            target.x = (float)pos.X*0.5f- 5.0f;
            target.y = (float)pos.Y*0.8f;
            target.z = (float)pos.Z*0.0f;

            Vec3 camDir = new Vec3();
            camDir.x = -20.0f;
            camDir.y = 0.0f;
            camDir.z = 10.0f;

            Vec3 camPos = new Vec3();
            camPos.x = target.x + camDir.x;
            camPos.y = target.y + camDir.y;
            camPos.z = target.z + camDir.z;

            _cyaEngine.SetPosition(_camera, camPos.x, camPos.y, camPos.z);
            if (reset)
            {
                _cyaEngine.SetLookAt(_camera, target.x, target.y, target.z, 0.0f, 0.0f, 1.0f, 0.0f);
            }

            var normalFov = m_CameraNormalFOV;
            _cyaEngine.SetCameraFov(_camera, normalFov);
        }

        private void AnimateBallAndOthers(GameReplay play, Cya3DBall ball, int frameIndex, bool updateLineMan, float dt)
        {
            bool bHardSet = false;
            // An order scheduled at this frame replaces the current one; frames without an entry
            // keep the active order.
            if (m_cameraOrderAtFrame.ContainsKey(frameIndex))
            {
                m_currentFollowingOrder = m_cameraOrderAtFrame[frameIndex];
            }

            Point3D ballpos;
            if (m_currentFollowingOrder != null)
            {
                // following a player
                ballpos = _cyaEngine.GetPosition(m_currentFollowingOrder.pTarget);
                // While following, the ball is placed at the followed prefab's position instead of
                // its replay track.
                _ball.SetPosition((float)ballpos.X, (float)ballpos.Y, (float)ballpos.Z);

                // The order ends once frameIndex - iFromFrame reaches iFrameDuration, and that
                // frame still uses the followed position: with a kick at state index 12, the order
                // from frame 1 ends at frame 13.
                if (frameIndex - m_currentFollowingOrder.iFromFrame >= m_currentFollowingOrder.iFrameDuration)
                {
                    m_currentFollowingOrder = null;
                }

                if (frameIndex <= m_indexFrameToStart)
                {
                    // Early frames snap the look-at so the view jumps to the kicker rather than
                    // keeping the reset aim.
                    bHardSet = true;
                }
            }
            else
            {
                // following the ball
                //move ball
                ball.Update(play, play.BallReplay, frameIndex, dt);
                // Animate passes _ball itself, so this reads the position just updated.
                ballpos = _ball.position;
            }

            SetCameraTarget(ballpos, bHardSet);
        }

        public bool AreTeamsDictionnariesIntialised()
        {
            return _bTeamsAreInitialized;
        }

        public void InitTeamsColors(Color teamLocalColorShirtAndSox, Color teamLocalColorPants, Color teamAwayColorShirtAndSox, Color teamAwayColorPants)
        {
            Cya3DPlayer.InitColors(teamLocalColorShirtAndSox, teamLocalColorPants, teamAwayColorShirtAndSox, teamAwayColorPants);

            // The flag read by AreTeamsDictionnariesIntialised is set by this colour call, not by
            // building the team dictionaries.
            _bTeamsAreInitialized = true;
        }

        public void ChangeTeamsColors(Color teamLocalColorShirtAndSox, Color teamLocalColorPants, Color teamAwayColorShirtAndSox, Color teamAwayColorPants)
        {

            Cya3DPlayer.ChangeColors(teamLocalColorShirtAndSox, teamLocalColorPants, teamAwayColorShirtAndSox, teamAwayColorPants);
        }

        /// <summary>
        /// Must come before SetTeamsReplay for jersey numbers to apply; players built without a
        /// roster get "01".
        /// </summary>
        public void SetSqlTeamsPlayers(Server.Sql.Object.SqlDictionaryPlayerJoin SqlPlayerTeam0, Server.Sql.Object.SqlDictionaryPlayerJoin SqlPlayerTeam1)
        {
            m_SqlPlayerTeam0 = SqlPlayerTeam0;
            m_SqlPlayerTeam1 = SqlPlayerTeam1;
        }

        public void SetTeamsReplay(GameReplay gameReplay, bool forceIfEngineNotRunning = false)
        {
            // Stored even when returning early so the engine callback can apply it later.
            m_gameReplayToInitWithEngine = gameReplay;
            if (_engineState != EngineState.Running && !forceIfEngineNotRunning)
                return;

            // Follow orders from an earlier replay are discarded.
            m_cameraOrderAtFrame.Clear();
            m_currentFollowingOrder = null;

            // Reused across replays; Release nulls it, so the next replay builds a new ball that
            // the freshly built players receive.
            if(_ball == null)
                _ball = new Cya3DBall();

            for (int i = 0; i < gameReplay.TeamsReplay.Count; ++i)
            {
                int iFrameInKickerKicks = -1;
                int KickerPlayerID = -1;

                var replay = gameReplay.TeamsReplay[i];
                CyaPrefabTeam spriteTeam;
                SqlDictionaryPlayerJoin playerTeam;
                // Index 0 maps to team A with the first roster; every other index maps to team B.
                if (i == 0)
                {
                    spriteTeam = _SpriteTeamA;
                    playerTeam = m_SqlPlayerTeam0;
                }
                else
                {
                    spriteTeam = _SpriteTeamB;
                    playerTeam = m_SqlPlayerTeam1;
                }
                spriteTeam.Init(gameReplay.TeamsReplay[i], SpriteAnimation.Anim.State.Run, _ball, playerTeam);

                // Only replays whose GameType is exactly "Kick off" get a camera follow.
                if (replay.GameType == "Kick off")
                {
                    spriteTeam.FindAndSaveKicker(replay, out iFrameInKickerKicks, out KickerPlayerID);
                    if (iFrameInKickerKicks >= 0 && KickerPlayerID >= 0)
                    {

                        // Orders at frames 0 and 1 both target the kicker for as many frames as
                        // the kick's state index; a second team with a kicker would repeat keys 0
                        // and 1, and Add throws.
                        m_cameraOrderAtFrame.Add(0, new CameraFollowOrder() { pTarget = spriteTeam.Content[KickerPlayerID].m_cyaPrefab, iFromFrame = 0, iFrameDuration = iFrameInKickerKicks });
                        m_cameraOrderAtFrame.Add(1, new CameraFollowOrder() { pTarget = spriteTeam.Content[KickerPlayerID].m_cyaPrefab, iFromFrame = 1, iFrameDuration = iFrameInKickerKicks });
                    }
                }
            }
        }

        /// <summary>
        /// Sets animation speed 0 on every player prefab of both teams, hidden ones included; needs
        /// _cyaEngine to be set.
        /// </summary>
        public void StopAnimations()
        {
            foreach (var cya3dPlayer in _SpriteTeamA.Content.Values)
            {
                _cyaEngine.SetAnimSpeed(cya3dPlayer.m_cyaPrefab, 0.0f);
            }
            foreach (var cya3dPlayer in _SpriteTeamB.Content.Values)
            {
                _cyaEngine.SetAnimSpeed(cya3dPlayer.m_cyaPrefab, 0.0f);
            }
        }
    }
}

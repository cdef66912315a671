/*
 * Round-trips replays and match summaries through their byte form and checks what reading them
 * back restores. BuildMatch makes one play in which the ball and two players move along straight
 * lines over four frames, then adds one action of every type, so the tests can compare exact bytes
 * and values worked out from the frames. The decompression test removes middle frames before
 * writing and expects ReplayDeCompressor to rebuild them on the straight line between the kept
 * frames. The QuarterScoringStat tests call WriteDataTo and SetDataFrom directly, including on a
 * stream in the layout without the score time, and the last test cuts a stream short to see how
 * each read path fails.
 */
using System;
using System.IO;
using System.Linq;
using SLReplay;
using Xunit;

namespace SLReplay.Tests
{
    public class ReplayTests
    {
        // One play: two players (one per team) and the ball moving in straight lines over four
        // frames, then one action of each kind ReplayEventFacory reads.
        private static MatchReplay BuildMatch()
        {
            MatchReplay match = new MatchReplay(7, 100, 200) { TeamName0 = "Home", TeamName1 = "Away", StepInSeconds = 0.1 };
            match.AddGameReplay(1000f, 2, 3, 8, "Home", 1);
            GameReplay game = match.LastReplay;
            for (int i = 0; i < 4; i++)
            {
                // Ball frame i sits at X = 2i, Y = -i, Z = 0.5i and is held by player 11, so frame
                // 3 has Z 1.5 and a dropped frame 2 must come back at X 4, Z 1.
                game.AddBallKeyframe(new BallKeyFrame(i * 2f, -i, 0.5f * i, 11));
                // Player 11 runs along X = 2i with state 1 on frames 0 and 1 and state 2 on frames
                // 2 and 3, which gives the state list 1, 1, 2, 2 that the decompression test
                // expects.
                game.AddPlayerKeyframe(0, 11, new PlayerKeyFrame(i * 2f, 1f), new ReplayFrameInfo((byte)(i < 2 ? 1 : 2), 40, 80, 3, 0));
                // Player 22 blocks on all four frames with the same info, and its last value 11
                // reads back as OpponentPlayerId; the round-trip test expects these four frames to
                // be held as a single state.
                game.AddPlayerKeyframe(1, 22, new PlayerKeyFrame(10f - i, 4f), new ReplayFrameInfo(PlayerStateKey.BlockValue, 200, 10, 5, 11));
            }
            game.TeamsReplay[0].FormationName = "I-Form";
            game.TeamsReplay[0].GameName = "Slant";
            game.TeamsReplay[0].GameType = "Pass";
            // The round-trip test expects the action types to read back as 0 through TouchBack in
            // exactly this order, with this plain action first, so inserting or reordering these
            // adds breaks that check.
            game.Actions.Add(new ReplayAction());
            game.AddPass(11, 12, 15);
            game.AddPassFailed(11, PassFailed.FailureType.Forced);
            game.AddReception(12, 7);
            game.AddTackle(22, 12, -2);
            game.AddSack(22, 11, 6);
            game.AddKickOff(11, 60);
            game.AddRush(11, 4);
            game.AddInterception(22, 20);
            game.AddDeflection(22);
            game.AddFumble(11);
            game.AddFumbleForced(22);
            // This field goal by player 11 of team 0 is what makes GetTeamScore(0) return 3.
            game.AddScoreAction(11, ScoreAction.ScoreType.FieldGoal);
            game.AddFoul(Fault.FoulType.Holding, -10);
            game.AddFieldGoal(11, 42);
            game.AddTimeOut("Away");
            game.AddTouchback();
            game.DurationInSeconds = 12.5f;
            match.DurationInSeconds = 3600;
            return match;
        }

        [Fact]
        public void MatchReplay_WrittenAndReadBack_IsEqual()
        {
            MatchReplay match = BuildMatch();
            byte[] bytes = match.ToByteArray();

            MatchReplay back = SerializedObject.GetFromByteArray<MatchReplay>(bytes);

            // Writing the read copy again must give identical bytes, so every field has to be read
            // in the same order and form it was written.
            Assert.Equal(bytes, back.ToByteArray());
            Assert.Equal("Away", back.TeamName1);
            GameReplay game = back.LastReplay;
            Assert.Equal(Enumerable.Range(0, (int)ReplayActionType.TouchBack + 1), game.Actions.GetContainer().Select(a => (int)a.Type));
            Assert.Equal(match.LastReplay.Actions.ToString(), game.Actions.ToString());
            Assert.Equal(3, game.GetTeamScore(0));
            Assert.Equal(1.5f, game.BallReplay.KeyFrames[3].Z);
            Assert.Equal("I-Form", game.AttackFormation);
            // Team 1's formation name was never set and reads back as an empty string, not null.
            Assert.Equal(string.Empty, game.TeamsReplay[1].FormationName);
            PlayerStateKey block = game.TeamsReplay[1].PlayersReplay[22].StateList.Single();
            Assert.Equal(11UL, block.OptionalInfo.OpponentPlayerId);
        }

        [Fact]
        public void DeCompressor_RefillsDroppedFrames()
        {
            MatchReplay match = BuildMatch();
            GameReplay game = match.LastReplay;
            // Drop the two middle frames, as the compressor does for a straight run.
            game.BallReplay.KeyFrames.RemoveRange(1, 2);
            game.TeamsReplay[0].PlayersReplay[11].KeyFrames.RemoveRange(1, 2);
            // The frames are dropped before writing, so the replay read back holds only frames 0
            // and 3 for the ball and runner.
            MatchReplay back = SerializedObject.GetFromByteArray<MatchReplay>(match.ToByteArray());

            // Works on the replay in place: the checks below read the same object.
            new ReplayDeCompressor().UnCompressMatchReplay(back);

            GameReplay played = back.LastReplay;
            // Indexes 0 to 3 again mean that frames 1 and 2 were put back between the kept frames
            // 0 and 3.
            Assert.Equal(new[] { 0, 1, 2, 3 }, played.BallReplay.KeyFrames.Select(k => k.Index));
            // Frame 2 lies two thirds of the way from frame 0 to frame 3: X goes from 0 to 6,
            // giving 4, and Z from 0 to 1.5, giving 1; the precision of 2 allows for float
            // rounding.
            Assert.Equal(4f, played.BallReplay.KeyFrames[2].X, 2);
            Assert.Equal(1f, played.BallReplay.KeyFrames[2].Z, 2);
            // The holder's id is carried onto the rebuilt frame.
            Assert.Equal(11UL, played.BallReplay.KeyFrames[2].IdPlayer);
            PlayerReplay runner = played.TeamsReplay[0].PlayersReplay[11];
            Assert.Equal(2f, runner.KeyFrames[1].X, 2);
            // The state list again holds one entry per frame.
            Assert.Equal(new byte[] { 1, 1, 2, 2 }, runner.StateList.Select(s => s.EnumValue));
            // Player 22 kept all four position frames and gets one look-at entry for each.
            Assert.Equal(4, played.TeamsReplay[1].PlayersReplay[22].LookAtList.Count);
        }

        [Fact]
        public void AddingTheNextPlay_GivesThePreviousPlayItsLength()
        {
            MatchReplay match = new MatchReplay(7, 100, 200);
            match.AddGameReplay(1000f, 2, 3, 8, "Home", 1);
            GameReplay first = match.LastReplay;

            match.AddGameReplay(1025.5f, 2, 4, 3, "Home", 1);

            // The earlier play's length is the gap between the two start times: 1025.5 - 1000 =
            // 25.5 seconds.
            Assert.Equal(25.5f, first.DurationInSeconds);
        }

        [Fact]
        public void MatchSummary_WrittenAndReadBack_IsEqual()
        {
            MatchSummary summary = new MatchSummary();
            summary.GeneralStats.LocalStats.Add(new StatLine(true, "Yards", "320"));
            // InitForDesign fills the list with four categories, which the read-back count checks.
            summary.TeamStats.LocalStatList.InitForDesign();
            QuarterScoringStat score = new QuarterScoringStat { IdTeam = 100, TeamName = "Home", ScoreType = "TD", Description = "run", Quarter = 2 };
            score.ComplementaryStatList.Add(new ComplementaryAction("QB", "Pass", "12"));
            summary.QuarterScoringStat.Add(score);
            byte[] bytes = summary.ToByteArray();

            MatchSummary back = SerializedObject.GetFromByteArray<MatchSummary>(bytes);

            Assert.Equal(bytes, back.ToByteArray());
            Assert.Equal("320", back.GeneralStats.LocalStats[0].Value);
            Assert.Equal(4, back.TeamStats.LocalStatList.StatCategoryList.Count);
            Assert.Equal("12", back.QuarterScoringStat[0].ComplementaryStatList[0].Value);
        }

        [Fact]
        public void QuarterScoringStat_WrittenAndReadBack_KeepsItsScoreTime()
        {
            QuarterScoringStat score = new QuarterScoringStat { IdTeam = 100, TeamName = "Home", ScoreType = "TD", Description = "12:34", Quarter = 2, Second = 754 };
            score.ComplementaryStatList.Add(new ComplementaryAction("QB", "Pass", "12"));
            MemoryStream stream = new MemoryStream();
            score.WriteDataTo(new BinaryWriter(stream));

            stream.Position = 0;
            QuarterScoringStat back = new QuarterScoringStat();
            back.SetDataFrom(new BinaryReader(stream));

            // Second is a nullable ushort and comes back exactly.
            Assert.Equal((ushort?)754, back.Second);
            Assert.Equal(2, back.Quarter);
            Assert.Equal("12", back.ComplementaryStatList[0].Value);

            // A stat written before the score time was kept: quarter, then the list.
            stream = new MemoryStream();
            BinaryWriter before = new BinaryWriter(stream);
            // Layout without the score time: team id, team name, score type, description, quarter
            // byte, then an Int32 zero where the action list follows.
            before.Write((ulong)100); before.Write("Home"); before.Write("TD"); before.Write("12:34"); before.Write((byte)2); before.Write(0);
            stream.Position = 0;
            // This reads into the same object that just held Second 754, so the null checked below
            // shows that the read resets it.
            back.SetDataFrom(new BinaryReader(stream));

            Assert.Null(back.Second);
            Assert.Equal(2, back.Quarter);
            // The whole stream is used and nothing more, so the reader did not try to read a score
            // time.
            Assert.Equal(stream.Length, stream.Position);
        }

        [Fact]
        public void QuarterScoringStat_ShownThenReadAgain_ShowsTheReadActions()
        {
            QuarterScoringStat score = new QuarterScoringStat { TeamName = "Home", ScoreType = "TD", Description = "run", Quarter = 2 };
            score.ComplementaryStatList.Add(new ComplementaryAction("QB", "Pass", "12"));
            MemoryStream stream = new MemoryStream();
            score.WriteDataTo(new BinaryWriter(stream));
            QuarterScoringStat shown = new QuarterScoringStat();
            shown.ComplementaryStatList.Add(new ComplementaryAction("K", "Kick", "40"));
            Assert.Contains("Kick", shown.ToString());

            stream.Position = 0;
            // The Kick entry already in the list must be replaced by the read actions rather than
            // kept, or the two ToString results would differ.
            shown.SetDataFrom(new BinaryReader(stream));

            Assert.Equal(score.ToString(), shown.ToString());
        }

        [Fact]
        public void TruncatedStream_ThrowsFromBytes_AndGivesNullFromFile()
        {
            byte[] bytes = BuildMatch().ToByteArray();
            // Dropping the last 5 bytes makes any read of the full match run past the end.
            byte[] cut = bytes.Take(bytes.Length - 5).ToArray();

            // Reading from bytes lets the end-of-stream exception through.
            Assert.Throws<EndOfStreamException>(() => SerializedObject.GetFromByteArray<MatchReplay>(cut));

            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, cut);
                // Reading from a file catches the same failure and gives null.
                Assert.Null(SerializedObject.GetFromFile<MatchReplay>(path));
            }
            finally
            {
                // The temp file is removed whether or not the asserts pass.
                File.Delete(path);
            }
        }
    }
}

/*
 * Shrinks a match replay by dropping key frames whose positions can be rebuilt by straight-line
 * interpolation between kept frames. It walks each game, each team's players and the ball, and
 * runs a greedy pass on every key frame list. The first and last frames are kept, and
 * ComputeInterpolate is called repeatedly, each call naming one more frame to keep, until the
 * summed squared error is within a limit. The kept frames then replace the list on the replay
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Media3D;
using SLReplay;

namespace SimulationServer.Replay
{
    /// <summary>
    /// Working entry paired with one source key frame: Interpolate false means the frame is kept at
    /// Position, true means it will be dropped and Position only holds its interpolated estimate.
    /// </summary>
    public class KeyFrameCompress
    {
        public bool Interpolate;
        public Point3D Position;

        public KeyFrameCompress()
        {
            Interpolate = true;
        }

        public KeyFrameCompress(Point3D pos)
        {
            Interpolate = false;
            Position = pos;
        }

        public KeyFrameCompress(double x, double y, double z)
        {
            Interpolate = false;
            Position = new Point3D(x, y, z);
        }
    }

    public class ReplayCompressor
    {
        /// <summary>
        /// Squared twice where it is used, so the error limit is 0.01 times the summed squared step
        /// lengths of the path.
        /// </summary>
        private const double DELTA_COMPRESS_RATIO = 0.1;

        private enum CompressType
        {
            Compress
        }

        public void CompressMatchReplay(MatchReplay matchReplay)
        {
            BrowseMatchReplay(matchReplay, CompressType.Compress);
        }


		private void BrowseMatchReplay(MatchReplay matchReplay, CompressType compressType)
		{
			foreach (GameReplay gameReplay in matchReplay.GamesReplay)
			{
				CompressGameReplay(gameReplay, compressType);
			}
		}

		private void CompressGameReplay(GameReplay gameReplay, CompressType compressType)
		{
			foreach (TeamReplay team in gameReplay.TeamsReplay.Values)
			{
                CompressTeamReplay(team, compressType);
            }

            CompressBallReplay(gameReplay.BallReplay);
		}

		private void CompressTeamReplay(TeamReplay teamReplay, CompressType compressType)
		{
			foreach (PlayerReplay playerReplay in teamReplay.PlayersReplay.Values)
			{
              
                switch (compressType)
                {
                    case CompressType.Compress:
                        {
                            // KeyFrames is read into a local and written back because a property
                            // cannot be passed by ref, and CompressReplay swaps in a new list.
                            List<PlayerKeyFrame> listPlayerKeyFrame = playerReplay.KeyFrames;
                            CompressReplay<PlayerKeyFrame>(ref listPlayerKeyFrame);
                            playerReplay.KeyFrames = listPlayerKeyFrame;
                            break;
                        }                   
                }
            }
		}

		private void CompressBallReplay(BallReplay ballReplay)
		{
            List<BallKeyFrame> listBallKeyFrame = ballReplay.KeyFrames;
            CompressReplay<BallKeyFrame>(ref listBallKeyFrame);
            ballReplay.KeyFrames = listBallKeyFrame;
		}

        /// <summary>
        /// Expects at least one key frame, since keyFrames[0] is read before any check. With a
        /// single frame it is both first and last, so it is kept and nothing is removed.
        /// </summary>
        private void CompressReplay<T>(ref List<T> keyFrames)
            where T : ObjectKeyFrame
        {
            List<KeyFrameCompress>  listKeyFrameCompress = new List<KeyFrameCompress>(keyFrames.Count); 
            double totalLengthSquared = 0;
            Point3D lastPos = new Point3D(0, 0, 0);
            Point3D curPos = new Point3D(0, 0, 0);
            T firstKeyFrame = keyFrames[0];
            lastPos.X = firstKeyFrame.X;
            lastPos.Y = firstKeyFrame.Y;
            lastPos.Z = firstKeyFrame.Z;

            for (int i = 0; i < keyFrames.Count; i++)
            {
                T keyframe = keyFrames[i];

                curPos.X = keyframe.X;
                curPos.Y = keyframe.Y;
                curPos.Z = keyframe.Z;

                // On the first pass lastPos equals the first frame, so the sum starts at 0; for
                // later steps of length 1 and 2 it becomes 1 + 4 = 5, giving a limit of 0.05.
                Vector3D lengthTmp = lastPos - curPos;
                totalLengthSquared += lengthTmp.LengthSquared;
                if (i == 0 || i == keyFrames.Count - 1)
                {
                    listKeyFrameCompress.Add(new KeyFrameCompress(curPos));
                }
                else
                {
                    listKeyFrameCompress.Add(new KeyFrameCompress());
                }

                lastPos = curPos;
            }


            bool end = false;
            int nbKeyFrame = 2;
            // Each pass turns one interpolated entry into a kept one, so the loop ends at the
            // latest when every frame is kept and no segment is left to measure.
            while (end == false)
            {
                int ret = ComputeInterpolate<T>(keyFrames, listKeyFrameCompress, DELTA_COMPRESS_RATIO * DELTA_COMPRESS_RATIO * totalLengthSquared);
                if (ret < 0)
                {
                    end = true;
                }
                else
                {
                    T keyframe = keyFrames[ret];

                    listKeyFrameCompress[ret] = new KeyFrameCompress(keyframe.X, keyframe.Y, keyframe.Z);

                    ++nbKeyFrame;              
                }                
            }

            // nbKeyFrame counts the first and last frames plus each frame fixed in the loop, and
            // is only used as the initial capacity.
            List<T> listKeyFrame = new List<T>(nbKeyFrame);
            for (int i = 0; i < keyFrames.Count; i++)
            {
                if ((listKeyFrameCompress[i].Interpolate) == false)
                {
                    listKeyFrame.Add(keyFrames[i]);
                }
            }

            keyFrames = listKeyFrame;
        }

        /// <summary>
        /// Returns the index of a frame to keep, or -1 once the interpolation error is within
        /// deltaLimit. A segment runs from one kept entry to the next kept one. The running error
        /// and the worst frame are carried across segments, so the result is the worst frame seen
        /// up to the segment where the running total first passes the limit.
        /// </summary>
        private int ComputeInterpolate<T>(List<T> listSource, List<KeyFrameCompress> listCompress, double deltaLimit)
            where T : ObjectKeyFrame
        {
            // we add all KF to listCompress
            // we compute the interpolation for different parts
            // we try to find the worst KF that should no be use
            // if the error detected is too high we create the right key frame and we update listCompress
            // browse again until 1) too many errors, 2) error value is lower than delta
            int ret = -1;
            double globalDelta = 0;
            double keyframeWithBiggerMinPos = -0.000001;   // KF so close should not change create error, force the movement zero detection
            int keyframeWithBiggerIndex = -1;
            Point3D interpolatePos = new Point3D(0, 0, 0);

            for (int i = 0; i < listCompress.Count; i++)
            {
                KeyFrameCompress keyKFFirst = listCompress[i];
                KeyFrameCompress keyKFLast = null;

                // A segment start needs at least two entries after it; the last entry is always
                // kept, so the inner scan stops on a kept entry.
                if ((keyKFFirst.Interpolate == false) && (i < listCompress.Count - 2))
                {
                    int j = i + 1;
                    for (; j < listCompress.Count; j++)
                    {
                        keyKFLast = listCompress[j];
                        if (keyKFLast.Interpolate == false)
                        {
                            break;
                        }
                    }

                    if (j > i + 1)
                    {
                        // all KF from i to j are to be interpolated
                        // from 0.0 to 1.0
                        double nbKeyFrame = j - i;
                        double lerp = 0.0;
                        // For i = 0 and j = 4 the factor is 0.25, so frames 1, 2 and 3 get
                        // fractions 0.25, 0.5 and 0.75 between the two kept positions.
                        double factor = 1.0 / nbKeyFrame;
                        for (int k = i + 1; k < j; k++)
                        {
                            lerp += factor;
                            listCompress[k].Position = GeometryToolServer.Lerp(keyKFFirst.Position, keyKFLast.Position, lerp);

                            T keyFrameSource = listSource[k];
                            interpolatePos.X = keyFrameSource.X;
                            interpolatePos.Y = keyFrameSource.Y;
                            interpolatePos.Z = keyFrameSource.Z;
                            double deltaPos = (interpolatePos - listCompress[k].Position).LengthSquared;
                            if (deltaPos > keyframeWithBiggerMinPos)
                            {
                                keyframeWithBiggerMinPos = deltaPos;
                                keyframeWithBiggerIndex = k;
                            }
                            globalDelta += deltaPos;
                        }
                        if (globalDelta > deltaLimit)
                        {                        
                            return keyframeWithBiggerIndex;
                        }
                    }
                }
            }

            if (globalDelta > deltaLimit)
            {
                return keyframeWithBiggerIndex;
            }

            return -1;
        }
    }
}

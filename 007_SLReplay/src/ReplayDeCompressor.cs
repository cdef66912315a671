 /*
  * Expands an already loaded match replay in place. In every game, the key frame lists of each
  * player and of the ball get their missing frames filled by linear interpolation between stored
  * key frames. Each player's state, direction and look-at lists are then expanded to the same
  * frame count. CompressType has a single member, so every walk uncompresses. The fill compares
  * list positions with the stored Index, so list position equals Index afterwards when the first
  * key frame has Index 0.
  */
 using System;
using System.Linq;
using System.Windows;

namespace SLReplay
{
    /// <summary>
    /// Classe permettant de décompresser les replay contenus dans un MatchReplay (sur un objet déjà initialisé) 
    /// </summary>    
    public class ReplayDeCompressor
    {
        private enum CompressType
        {
            UnCompress,       
        }

        #region Methods

        public void UnCompressMatchReplay(MatchReplay matchReplay)
        {
            BrowseMatchReplay(matchReplay, CompressType.UnCompress);
        }

        private void BrowseMatchReplay(MatchReplay matchReplay, CompressType compressType)
        {
            // Gameplay
            foreach (GameReplay game in matchReplay.GamesReplay)
                CompressGameReplay(game, compressType);
        }

        /// <summary>
        /// Players are filled team by team, then the ball, each list on its own.
        /// </summary>
        private void CompressGameReplay(GameReplay gameReplay, CompressType compressType)
        {
            // Players
            foreach (TeamReplay team in gameReplay.TeamsReplay.Values)
                CompressTeamReplay(team, compressType);

            // Balls           
            UnCompressBallReplay(gameReplay.BallReplay);
        }

        private void CompressTeamReplay(TeamReplay teamReplay, CompressType compressType)
        {
            // Players
            foreach (PlayerReplay player in teamReplay.PlayersReplay.Values)
            {
                switch (compressType)
                {
                    case CompressType.UnCompress:
                        UnCompressPlayerReplay(player);
                        break;
                }
            }
        }

        private void UnCompressBallReplay(BallReplay ballReplay)
        {
            int iLastKeyFrameIndex = 0;
            int iCurrentKeyFrameIndex = 1;

            // Position 0 is read unconditionally, so an empty ball key frame list throws here.
            BallKeyFrame lastKeyFrame = ballReplay.KeyFrames[iLastKeyFrameIndex];
            Point3 lastPos = new Point3();
            Point3 currentPos = new Point3();

            while (iCurrentKeyFrameIndex < ballReplay.KeyFrames.Count)
            {
                BallKeyFrame currentKeyFrame = ballReplay.KeyFrames[iCurrentKeyFrameIndex];

                // A stored Index greater than the list position means frames are missing before
                // it. Otherwise the frame is already in place and becomes the start of the next
                // gap.
                if (currentKeyFrame.Index > iCurrentKeyFrameIndex)
                {
                    // On retrouve le nombre total de frames a ajouter                            
                    float fTotalDiff = currentKeyFrame.Index - lastKeyFrame.Index;

                    // On calcule Delta t
                    float fInvTotalDiff = 1.0f / fTotalDiff;

                    // The endpoints are copied once per gap, and fAlpha restarts at 0 for each
                    // gap.
                    lastPos.X = lastKeyFrame.X;
                    lastPos.Y = lastKeyFrame.Y;
                    lastPos.Z = lastKeyFrame.Z;
                    currentPos.X = currentKeyFrame.X;
                    currentPos.Y = currentKeyFrame.Y;
                    currentPos.Z = currentKeyFrame.Z;

                    float fAlpha = 0.0f;
            
                    // On ajoute toutes les frames manquantes par interpolation linéaire
                    while (iCurrentKeyFrameIndex < currentKeyFrame.Index)
                    {
                        // Example: key frames at Index 0 (0,0,0) and Index 4 (8,4,2) give a step
                        // of 0.25. Frames 1, 2 and 3 are inserted at (2,1,0.5), (4,2,1) and
                        // (6,3,1.5). The loop stops before alpha reaches 1, so the end key frame
                        // is not duplicated.
                        fAlpha += fInvTotalDiff;
                        Point3 newPos = GeometryTool.Lerp3D(lastPos, currentPos, fAlpha);

                        BallKeyFrame newKeyFrame = new BallKeyFrame();
                        newKeyFrame.Index = iCurrentKeyFrameIndex;
                        newKeyFrame.X = newPos.X;
                        newKeyFrame.Y = newPos.Y;
                        newKeyFrame.Z = newPos.Z;
                        // On recopie le detenteur de balle de la frame precedente
                        newKeyFrame.IdPlayer = lastKeyFrame.IdPlayer;
                        // Inserting at the current position pushes the end key frame forward.
                        // After the loop it sits at the position equal to its Index, and the outer
                        // loop takes the else branch for it.
                        ballReplay.KeyFrames.Insert(iCurrentKeyFrameIndex, newKeyFrame);                        
                        iCurrentKeyFrameIndex++;
                    }
                }
                else
                {
                    lastKeyFrame = currentKeyFrame;
                    iLastKeyFrameIndex = iCurrentKeyFrameIndex;
                    iCurrentKeyFrameIndex++;
                }
            }
        }
        private void UnCompressPlayerReplay(PlayerReplay playerReplay)
        {
            // On déploie les KeyFrames
            int iLastKeyFrameIndex = 0;
            int iCurrentKeyFrameIndex = 1;

            PlayerKeyFrame lastKeyFrame = playerReplay.KeyFrames[iLastKeyFrameIndex];
            Point lastPos = new Point(0, 0);
            Point currentPos = new Point(0, 0);

            while (iCurrentKeyFrameIndex < playerReplay.KeyFrames.Count)
            {
                PlayerKeyFrame currentKeyFrame = playerReplay.KeyFrames[iCurrentKeyFrameIndex];

                // Same gap fill as for the ball, but in 2D with doubles; the results are cast back
                // to float.
                if (currentKeyFrame.Index > iCurrentKeyFrameIndex)
                {                    
                    // On retrouve le nombre total de frames a ajouter                            
                    double fTotalDiff = currentKeyFrame.Index - lastKeyFrame.Index;

                    // On calcule Delta t
                    double fInvTotalDiff = 1.0f / fTotalDiff;

                    lastPos.X = lastKeyFrame.X;
                    lastPos.Y = lastKeyFrame.Y;
                    currentPos.X = currentKeyFrame.X;
                    currentPos.Y = currentKeyFrame.Y;

                    double fAlpha = 0.0f;

                    // On ajoute toutes les frames manquantes par interpolation linéaire
                    while (iCurrentKeyFrameIndex < currentKeyFrame.Index)
                    {
                        fAlpha += fInvTotalDiff;
                        Point newPos = GeometryTool.Lerp(lastPos, currentPos, fAlpha);

                        PlayerKeyFrame newKeyFrame = new PlayerKeyFrame();
                        newKeyFrame.Index = iCurrentKeyFrameIndex;
                        newKeyFrame.X = (float)newPos.X;
                        newKeyFrame.Y = (float)newPos.Y;
                        playerReplay.KeyFrames.Insert(iCurrentKeyFrameIndex, newKeyFrame);
                        iCurrentKeyFrameIndex++;
                    }
                }
                else
                {
                    lastKeyFrame = currentKeyFrame;
                    iLastKeyFrameIndex = iCurrentKeyFrameIndex;
                    iCurrentKeyFrameIndex++;
                }
            }

            // On ajoute les frames du state
            playerReplay.StateList.Uncompress(playerReplay.KeyFrames.Count);
            // Like StateList above, each list is expanded to the filled key frame count, so one
            // entry exists per frame. This must run after the position fill, which sets that
            // count.
            playerReplay.DirectionList.Uncompress(playerReplay.KeyFrames.Count);
            playerReplay.LookAtList.Uncompress(playerReplay.KeyFrames.Count);
        }

        #endregion // Methods
    }
}

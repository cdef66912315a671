/*
 * Writes the argument files FgGenerate.exe reads, runs it, then serves the rendered files back to
 * callers and removes them. Init must run first because it resets the list of five hair overlay
 * pairs that CreateListArgsFile writes. The Args file holds shared render settings and head model
 * files, ArgsList holds each face's .fg and .jpg paths with an overlay index, and RunFaceGen
 * passes both to the executable. The remaining members are image helpers for resizing, colour-key
 * compositing and deleting files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace FaceGenDLL.Src.Impl
{
    class PictureBatch
    {

        /// <summary>
        /// Paths of one hair style's two overlay images; empty until ParseHairStylesFileNames fills
        /// them.
        /// </summary>
        public class OVIOVA
        {
            public String m_OVIFile;
            public String m_OVAFile;
            public OVIOVA()
            {
                m_OVIFile = "";
                m_OVAFile = "";
            }
        }

        /// <summary>
        /// Shared overlay list; each Init builds a new list, so a second Init replaces it rather
        /// than appending.
        /// </summary>
        static List<PictureBatch.OVIOVA> ms_OVIOVAList;


        /// <summary>
        /// Builds the Args text: the si.ctl path, the generated faces folder, the width and the
        /// details folder, then one line per model part. Head and both eyes list five files (.tri,
        /// .egm, .bmp, .egt, .fim); teeth and tongue list three.
        /// </summary>
        static String GetArgs( String fgLocation , String directory , int width , int height )
        {
            string[] Args = new string[4] { Utilities.ms_faceGenLocation + "\\si.ctl" + '\n' , Utilities.ms_fgsLocation + '\n', width.ToString() + '\n', Utilities.ms_detailsLocation + '\n' };
            string baseArgs = StringFromStringArray.makeString(Args);
            
            // Various Models body paths
            bool HasEgtFim = true;
            bool DoesNotHaveEgtFim = false;
            string head      = getSamModelName(Models.ms_head, HasEgtFim ) + '\n';
            string eyeR      = getSamModelName(Models.ms_eyeR, HasEgtFim ) + '\n';
            string eyeL      = getSamModelName(Models.ms_eyeL, HasEgtFim ) + '\n';
            string teethLower= getSamModelName(Models.ms_teethLower, DoesNotHaveEgtFim ) + '\n';
            string teethUpper= getSamModelName(Models.ms_teethUpper, DoesNotHaveEgtFim ) + '\n';
            string tongue    = getSamModelName(Models.ms_tongue, DoesNotHaveEgtFim ) + '\n';

            return baseArgs + head + eyeR + eyeL + teethLower + teethUpper + tongue;
        }

        public static void Init()
        {
            ms_OVIOVAList = new List<OVIOVA>();
            ParseHairStylesFileNames();
        }

        /// <summary>
        /// Writes the GetArgs text as the single entry of the Args file in the FaceGen folder, the
        /// first path RunFaceGen passes.
        /// </summary>
        public static void CreateFaceGenArgumentsFile( String outDirectory , int Width , int Height , int NumberOfFaces )
        {
            string[] args = new string[1] { GetArgs( Utilities.ms_faceGenLocation , outDirectory , Width , Height ) };
            string fileName = Utilities.ms_faceGenLocation + "\\Args";

            StringArrayToFile.writeFile( fileName , args );

        }

        /// <summary>
        /// Two colours match when red and blue each differ by less than 5; e.g. against the key
        /// 250,0,250 a pixel 247,x,253 matches whatever its green is.
        /// </summary>
        bool areNear( Color A , Color B )
        {
            return Math.Abs( A.R - B.R ) < 5 && Math.Abs( A.B - B.B ) < 5;
        }

        /// <summary>
        /// Deletes the file if present and only logs errors, so cleanup paths can call it freely.
        /// </summary>
        public static void removeImage( String fullFileName )
        {
            try
            {
                if( File.Exists( fullFileName ) )
                {
                    File.Delete( fullFileName );
                }
            }
            catch( Exception r )
            {
                Console.WriteLine( r.ToString() );
            }
        }

        /// <summary>
        /// Removes a face's folder under the generated faces root; Directory.Delete without
        /// recursion throws when the folder still holds files, so callers delete its files first.
        /// </summary>
        public static void cleanWork( String directoryName )
        {
            String workDir = Utilities.ms_fgsLocation + "\\" + directoryName;
            
            if( Directory.Exists( workDir ) )
            {
                Directory.Delete( workDir );
            }
        }


        /// <summary>
        /// Scales to fit inside the requested size while keeping the aspect ratio: the smaller
        /// ratio wins, so 256x128 into 128x128 uses 0.5 and gives 128x64. The caller owns the
        /// returned bitmap.
        /// </summary>
        public static Image resizeImage( Image imgToResize , Size size )
        {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;

            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;
            
            nPercentW = ( (float)size.Width / (float)sourceWidth );
            nPercentH = ( (float)size.Height / (float)sourceHeight );
            
            if( nPercentH < nPercentW )
            {
                nPercent = nPercentH;
            }
            else
            {
                nPercent = nPercentW;
            }

            int destWidth = (int)( sourceWidth * nPercent );
            int destHeight = (int)( sourceHeight * nPercent );

            Bitmap b = new Bitmap( destWidth , destHeight );
            Graphics g = Graphics.FromImage( b );
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;

            g.DrawImage( imgToResize , 0 , 0 , destWidth , destHeight );
            g.Dispose();
            return b;
        }

        /// <summary>
        /// Returns the file's bytes, or null when it is missing or unreadable; the finally block
        /// deletes the file in every case, so each result can be read only once.
        /// </summary>
        public static byte[] GetAndRemoveFile( String directoryName , String jpgFile )
        {
            byte[] bytes = null;
            
            String FullPath = Utilities.ms_fgsLocation + "\\" + directoryName + "\\" + jpgFile;
            try
            {
                if( File.Exists( FullPath ) )
                {
                    bytes = File.ReadAllBytes( FullPath );
                }
            }
            catch( Exception p )
            {
                removeImage( FullPath );
                Console.WriteLine( p.ToString() );
            }
            finally
            {
                removeImage( FullPath );
            }
            return bytes;
        }

        /// <summary>
        /// Replaces pixels near the key colour 250,0,250 with the matching pixels of Team.jpg and
        /// saves the result as test.jpg in the FaceGen folder. The loops run over the background's
        /// size, so the rendered image must be at least that large or GetPixel throws, which is
        /// logged.
        /// </summary>
        public void cropImage( String directoryName , String jpgFile )
        {
            String FullPath = Utilities.ms_fgsLocation + "\\" + directoryName + "\\" + jpgFile;

            try
            {
                Bitmap realInGameImage = (Bitmap)Image.FromFile( FullPath );
                Bitmap background = (Bitmap)Image.FromFile( Utilities.ms_faceGenLocation + "\\Team.jpg" );
                for( int i = 0 ; i < background.Width ; i++ )
                {
                    for( int j = 0 ; j < background.Height ; j++ )
                    {
                        Color c = Color.FromArgb( 255 , 250 , 0 , 250 );
                        Color d = realInGameImage.GetPixel( i , j );

                        if( areNear( d , c ) )
                        {
                            realInGameImage.SetPixel( i , j , background.GetPixel( i , j ) );
                        }
                    }
                }

                realInGameImage.Save( Utilities.ms_faceGenLocation + "\\test.jpg" , System.Drawing.Imaging.ImageFormat.Jpeg );
                background.Dispose();
                realInGameImage.Dispose();
            }

            catch( Exception e )
            {
                Console.WriteLine( e.ToString() );
            }
        }

        /// <summary>
        /// Runs FgGenerate.exe hidden, from the FaceGen folder, with the Args and ArgsList paths
        /// quoted, and waits for it to exit; a missing FaceGen folder skips the run.
        /// </summary>
        public static void RunFaceGen()
        {
            string fgExePath = Utilities.ms_faceGenLocation + "\\FgGenerate.exe";
            if( Directory.Exists( Utilities.ms_faceGenLocation ) )
            {
                try
                {

                    Process proc = new Process();
                    proc.StartInfo.WorkingDirectory = Utilities.ms_faceGenLocation;
                    proc.StartInfo.FileName = fgExePath;
                    proc.StartInfo.Arguments = "\"" + Utilities.ms_faceGenLocation + "\\Args\" \"" + Utilities.ms_faceGenLocation + "\\ArgsList\"";
                    proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    proc.StartInfo.CreateNoWindow = true;
                    proc.Start();
                    proc.WaitForExit();
                    proc.Close();
                }
                catch( Exception r )
                {
                    Console.WriteLine( r.ToString() );
                }
            }
        }

        private static String getOverlayArg( String overlayFileName )
        {
            return Utilities.ms_modelsLocation + "\\" + overlayFileName;
        }

        /// <summary>
        /// Lists a model part's file paths in the models folder, each entry but the last carrying
        /// its own trailing comma; parts flagged with .egt and .fim get five files, the rest three.
        /// </summary>
        private static String getSamModelName( String baseName , bool hasEgtFim )
        {
            if( hasEgtFim )
            {
                string[] names = new string[5] {
                Utilities.ms_modelsLocation + "\\" + baseName + ".tri," ,
                Utilities.ms_modelsLocation + "\\" + baseName + ".egm," ,
                Utilities.ms_modelsLocation + "\\" + baseName + ".bmp," ,
                Utilities.ms_modelsLocation + "\\" + baseName + ".egt," ,
                Utilities.ms_modelsLocation + "\\" + baseName + ".fim"
                                        };
                return StringFromStringArray.makeString( names );

            }

            string[] newNames = new string[3] { Utilities.ms_modelsLocation + "\\" + baseName + ".tri," ,
                                        Utilities.ms_modelsLocation + "\\" + baseName + ".egm," ,
                                        Utilities.ms_modelsLocation + "\\" + baseName + ".bmp" 
            };
            return StringFromStringArray.makeString( newNames );
        }

        ~PictureBatch()
        {

        }

        /// <summary>
        /// Fills the five entries with OVI_Hair_00 to OVI_Hair_04 and their OVA pairs; the count of
        /// five must match the modulo in CreateListArgsFile.
        /// </summary>
        private static void ParseHairStylesFileNames()
        {
            ms_OVIOVAList.Add( new OVIOVA() );
            ms_OVIOVAList.Add( new OVIOVA() );
            ms_OVIOVAList.Add( new OVIOVA() );
            ms_OVIOVAList.Add( new OVIOVA() );
            ms_OVIOVAList.Add( new OVIOVA() );


            OVIOVA oviOva = ms_OVIOVAList[0];
            oviOva.m_OVIFile = Utilities.ms_modelsLocation + "\\OVI_Hair_00.jpg";
            oviOva.m_OVAFile = Utilities.ms_modelsLocation + "\\OVA_Hair_00.jpg";

            oviOva = ms_OVIOVAList[1];
            oviOva.m_OVIFile = Utilities.ms_modelsLocation + "\\OVI_Hair_01.jpg";
            oviOva.m_OVAFile = Utilities.ms_modelsLocation + "\\OVA_Hair_01.jpg";

            oviOva = ms_OVIOVAList[2];
            oviOva.m_OVIFile = Utilities.ms_modelsLocation + "\\OVI_Hair_02.jpg";
            oviOva.m_OVAFile = Utilities.ms_modelsLocation + "\\OVA_Hair_02.jpg";

            oviOva = ms_OVIOVAList[3];
            oviOva.m_OVIFile = Utilities.ms_modelsLocation + "\\OVI_Hair_03.jpg";
            oviOva.m_OVAFile = Utilities.ms_modelsLocation + "\\OVA_Hair_03.jpg";

            oviOva = ms_OVIOVAList[4];
            oviOva.m_OVIFile = Utilities.ms_modelsLocation + "\\OVI_Hair_04.jpg";
            oviOva.m_OVAFile = Utilities.ms_modelsLocation + "\\OVA_Hair_04.jpg";

        }

        /// <summary>
        /// Writes ArgsList: the face count, the overlay count, each overlay's OVI and OVA paths,
        /// then three lines per face giving its .fg path, its .jpg output path and an overlay
        /// index.
        /// </summary>
        public static void CreateListArgsFile( List<PlayerFace> faces )
        {
            int faceCount = faces.Count;
            
            string args = faceCount.ToString() + '\n';

            args += ms_OVIOVAList.Count.ToString() + '\n';
            foreach( PictureBatch.OVIOVA oviOva in ms_OVIOVAList )
            {
                args += oviOva.m_OVIFile + '\n';
                args += oviOva.m_OVAFile + '\n';
            }

            int index = 0;
            foreach( PlayerFace face in faces )
            {
                // The index advances before use, so faces get overlays 1, 2, 3, 4, 0, 1 and so on,
                // staying inside the five pairs.
                index = ( index + 1 ) % 5;
				args += Utilities.ms_fgsLocation + "\\" + face.m_directoryName + "\\" + face.m_fgFileName + '\n';
                args += Utilities.ms_fgsLocation + "\\" + face.m_directoryName + "\\" + face.m_imageFileName + '\n';
                args += index.ToString() + '\n';
			}

            string fileName = Utilities.ms_faceGenLocation + "\\ArgsList";
			string[] arrayArgs = new string[1]{ args };
			StringArrayToFile.writeFile( fileName , arrayArgs );
        }

    }
}

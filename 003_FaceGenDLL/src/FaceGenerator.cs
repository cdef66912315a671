/*
 * Drives face generation in two passes over a list of numeric player ids. GenerateFaces prepares
 * each id's folder and .fg model and writes the argument files the FaceGen executables read. It
 * then runs FgControls.exe to apply random control settings, and FgGenerate.exe to render the
 * images. GetFaces later collects each rendered .jpg and its .fg as bytes and deletes them from
 * disk. Both passes start with PlayerFace.Init and PictureBatch.Init, which fill the static path,
 * control and overlay tables that the rest of the code reads, and errors are logged to the console
 * rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing.Imaging;

using FaceGenDLL.Src;
using FaceGenDLL.Src.Impl;



namespace FaceGenDLL
{
    /// <summary>
    /// One face returned by GetFaces: the rendered image bytes, the .fg model bytes (null if that
    /// file was missing) and the id parsed from the requested number.
    /// </summary>
    public class FaceGeneratorOutput
    {
        public byte[] m_image;
        public byte[] m_fg;
        public ulong m_idPlayer;
    }
 
    public class FaceGeneratorInput
    {
        public byte[] m_fg;
    }

    public class FaceGenerator
    {
        public static void GenerateFaces( String DataDirPath , List<int> Ids )
        {
            GenerateFaces( DataDirPath , 128 , 128 , Ids );
        }

        /// <summary>
        /// Deletes every generated face folder; Init runs first so the folder location is known.
        /// </summary>
        public static void CleanDir( String DataDirPath )
        {
            PlayerFace.Init( DataDirPath );
            PlayerFace.CleanDir();
        }

        private void CreateOldBackground()
        {
        }

        /// <summary>
        /// Reads back results from an earlier GenerateFaces run. Ids with no rendered .jpg are
        /// skipped, so the list can be shorter than Ids or empty. Any exception outside the cleanup
        /// step, such as a negative id failing ulong.Parse, is logged and the whole call returns
        /// null.
        /// </summary>
        public static List<FaceGeneratorOutput> GetFaces( String DataDirPath , List<int> Ids )
        {
            try
            {
                // Init managed structures
                PlayerFace.Init( DataDirPath );
                PictureBatch.Init();
                List<FaceGeneratorOutput> OutputFinal = new List<FaceGeneratorOutput>();
                int idx = 0;
                PlayerFace pf = new PlayerFace();
                foreach( int id in Ids )
                {
                    // Load Entity
                    pf.LoadWithId( id.ToString() );

                    // Get . jpg if exists
                    byte[] tmp_im = PictureBatch.GetAndRemoveFile( pf.m_directoryName , pf.m_imageFileName );
                    if( tmp_im != null )
                    {
                        OutputFinal.Add( new FaceGeneratorOutput() );
                        FaceGeneratorOutput fgOut = OutputFinal[idx];
                        fgOut.m_image = tmp_im;
                        // GetAndRemoveFile deletes each file after reading it, so a second
                        // GetFaces call for the same id finds nothing.
                        fgOut.m_fg = PictureBatch.GetAndRemoveFile( pf.m_directoryName , pf.m_fgFileName );
                        fgOut.m_idPlayer = pf.m_idPlayer;
                        // cleanWork deletes the folder without recursion, so it succeeds only once
                        // the folder is empty; the two files were just removed, and a failure here
                        // is only logged so the face is still returned.
                        try
                        {
                            // Clean all the working area
                            PictureBatch.cleanWork( pf.m_directoryName );
                        }
                        catch( Exception e )
                        {
                            Console.WriteLine( e.ToString() );
                        }
                        idx++;
                    }
                }
                return OutputFinal;
            }
            catch( Exception e )
            {
                Console.WriteLine( e.ToString() );
                return null;
            }
        }

        private static void GenerateFaces(
            String DataDirPath , int Width , int Height , List<int> Ids )
        {

            if( !Directory.Exists( DataDirPath ) )
            {
                Console.WriteLine( "FaceGen : invalid directory " );
                return;
            }
            try
            {
                // Init managed structures
                int totalImageWidth = 128;
                int totalImageHeight = 128;
                // PlayerFace.Init must come first because it sets the path roots and builds the
                // control tables that the header count and generateFace read; PictureBatch.Init
                // then fills the overlay list that CreateListArgsFile writes.
                PlayerFace.Init( DataDirPath );
                PictureBatch.Init();
                PictureBatch.CreateFaceGenArgumentsFile( DataDirPath , totalImageWidth , totalImageHeight , Ids.Count );

                List<PlayerFace> PlayersFace = new List<PlayerFace>( Ids.Count );
                // Header content is the face count, the si.ctl path and the number of control
                // entries per face, 23 with the current tables, which matches the entries each
                // generateFace call writes.
                string[] baseControlsArgsTable = new string[1] { ControlsBatch.GetBaseControlsArgs( Ids.Count ) + PlayerFace.GetNumberOfEffectiveControls() };

                // Write Header file
                string baseControlsHeaderFileName = Utilities.ms_faceGenLocation + "\\ArgsControlsHeader";
                StringArrayToFile.writeFile( baseControlsHeaderFileName , baseControlsArgsTable );

                // Write Batch File
                string[] OutputTexts = new string[Ids.Count];
                int idx = 0;
                foreach( int Id in Ids )
                {
                    PlayersFace.Add( new PlayerFace() );
                    PlayerFace face = PlayersFace[idx];
                    // Creates the id's folder and copies a random base .fg into it when the folder
                    // is new; generateFace then returns that .fg path followed by its control
                    // entries, in the same order as Ids.
                    face.CreateWithId( Id.ToString() );

                    OutputTexts[idx] = "";
                    face.generateFace( out OutputTexts[idx] );

                    idx++;
                }
                string batchFileName = Utilities.ms_faceGenLocation + "\\ArgsControlsBatch";
                StringArrayToFile.writeFile( batchFileName , OutputTexts );

                // Run FgControls exe file to set controls
                ControlsBatch.LaunchControlsBatch( baseControlsHeaderFileName , batchFileName );

                // Create the first "Arg file" launch the GenerateFaceGen Batch
                PictureBatch.CreateListArgsFile( PlayersFace );
                // FgControls.exe has already been waited for, so the .fg files are edited before
                // FgGenerate.exe renders them from the Args and ArgsList files.
                PictureBatch.RunFaceGen();
            }
            catch( Exception e )
            {
                Console.WriteLine( e.ToString() );
            }
        }
    }
}

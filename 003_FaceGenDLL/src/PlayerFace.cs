/*
 * Describes one generated face by its folder and file names under the generated faces root, and
 * prepares that folder and its .fg model before rendering. Init is the shared setup every entry
 * point calls first. CreateWithId or LoadWithIDAndFgFile put a .fg on disk, generateFace turns the
 * control tables into the text block FgControls.exe applies, and LoadWithId only rebuilds names so
 * rendered files can be found again. The remaining members are small helpers for checks, cleanup
 * and a resized background.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

using FaceGenDLL.Src.Impl;
using Client.SpriteAnimation;

namespace FaceGenDLL.Src
{
    [Serializable]
    public class PlayerKey
    { 
        public String m_id;
        public PlayerKey( String id )
        {
            m_id = id;
        }
    }


    [Serializable]
    public class PlayerFace
    {
        public String m_directoryName;                      // Relative path
        public String m_fgFileName;
        public String m_imageFileName;

        /// <summary>
        /// Set only by LoadWithId, from the id string.
        /// </summary>
        public ulong m_idPlayer;

        public PlayerFace()
        {
            m_directoryName = "DefaultPlayer";
            m_fgFileName = "DefaultPlayer.fg";
            m_imageFileName = "DefaultPlayer.jpg";

        }

        private void copy( PlayerFace pf )
        {
            m_directoryName = pf.m_directoryName;     // Relative path
            m_fgFileName = pf.m_fgFileName;
            m_imageFileName = pf.m_imageFileName;
        }

        private struct Skin
        {
            public const int Black = 0;
            public const int White = 1;
        }

        public static void printIfNull( object output , string text )
        {
            if( output == null )
            {
                Console.WriteLine( text );
            }
        }


        /// <summary>
        /// Logs, without throwing, when an output is missing or lacks its image or .fg bytes; a
        /// null output gets only the first message.
        /// </summary>
        public static void testOutputValidity( FaceGeneratorOutput output )
        {
            if( output == null )
            {
                Console.WriteLine( "FaceGen : Invalid call to GenerateFace or ModifiyFace.  " );
                return;
            }
            if( output.m_fg == null || output.m_image == null )
            {
                Console.WriteLine( "FaceGen : Invalid .fg or image file returned " );
            }
        }


        /// <summary>
        /// Utilities.init runs first because ControlsBatch.Init builds its path from
        /// Utilities.ms_faceGenLocation; FaceGenControl.init builds the tables that the control
        /// counts read.
        /// </summary>
        public static void Init( String localPath )
        {
            String relFaceDir = "GeneratedFaces";
            Utilities.init( localPath , relFaceDir );
            Models.init();
            FaceGenControl.init();
            ControlsBatch.Init();

        }

        /// <summary>
        /// Deletes the files, then each folder under the generated faces root, skipping a folder
        /// named .svn, for which Path.GetExtension returns ".svn"; a folder holding subfolders
        /// makes Directory.Delete throw, uncaught here.
        /// </summary>
        public static void CleanDir()
        {
            string[] dirs = Directory.GetDirectories( Utilities.ms_fgsLocation );
            foreach( string dir in dirs )
            {
                string dirName = Path.GetExtension( dir );
                if (dirName!=".svn")
                {
                	string[] files = Directory.GetFiles( dir );
                	foreach( string file in files )
                	{
                	    File.Delete( file );
                	}
                	Directory.Delete( dir );
                }
            }

        }

        /// <summary>
        /// path is joined to the file names without a separator, so it must end in one; reads
        /// Team.jpg there and writes the fitted copy as Temporary.jpg.
        /// </summary>
        public static void WriteResizedBackgroundImage( String path , int Width , int Height )
        {
            String filename = "Team.jpg";
            Bitmap bmTeam = (Bitmap)Image.FromFile( path + filename );
            Size newSize = new Size( Width , Height );
            Image ImageResized = PictureBatch.resizeImage( bmTeam , newSize );
            ImageResized.Save( path + "Temporary" + ".jpg" );
            ImageResized.Dispose();
            bmTeam.Dispose();

        }

        /// <summary>
        /// Sets names only, touching no files; ulong.Parse throws for a negative or non-numeric id.
        /// </summary>
        public void LoadWithId( String id )
        {

            m_directoryName = id;
            m_fgFileName = id + ".fg";
            m_imageFileName = id + ".jpg";
            m_idPlayer = ulong.Parse( id );
        }

        public void CreateWithId( String id )
        {
            m_directoryName = id;
            m_fgFileName = id + ".fg";
            m_imageFileName = id + ".jpg";
            CreateFgFileAndDirectory( m_directoryName , m_fgFileName );
        }

        /// <summary>
        /// A non-empty fgFile is written as the face's .fg, overwriting any existing one; an empty
        /// array falls back to a random base model.
        /// </summary>
        public void LoadWithIDAndFgFile( String id , byte[] fgFile )
        {
            m_directoryName = id;
            m_fgFileName = id + ".fg";
            m_imageFileName = id + ".jpg";

            if( fgFile.Length > 0 )
            {
                String DirectoryPath = Utilities.ms_fgsLocation + "\\" + m_directoryName;
                if( !Directory.Exists( DirectoryPath ) )
                    Directory.CreateDirectory( DirectoryPath );
                File.WriteAllBytes( DirectoryPath + "\\" + m_fgFileName , fgFile );
            }
            else
            {
                CreateFgFileAndDirectory( m_directoryName , m_fgFileName );
            }
        }


        /// <summary>
        /// Does nothing when the folder already exists, so an existing face keeps its model. The
        /// folder is created before a base is picked, so if the pick throws or the copy fails the
        /// folder stays and later calls skip this block.
        /// </summary>
        private void CreateFgFileAndDirectory( String directoryName , String fgFileName )
        {
            String directoryNamePath = Utilities.ms_fgsLocation + "\\" + directoryName;
            if( !Directory.Exists( directoryNamePath ) )
            {
                Directory.CreateDirectory( directoryNamePath );
                float idxSkin = RandomNumber.GetValue( 0 , 1 );
                string skin = "White";
                if( idxSkin > 0.5f ) skin = "Black";
                float idxBase = RandomNumber.GetValue( 1 , 6 );
                // Truncates the draw and takes it modulo 6, so 6.x becomes 0 and is rejected along
                // with anything below 1; e.g. 3.7 with skin White selects BaseModels\White03.fg.
                int iIdxBase = (int)idxBase % 6;
                if (iIdxBase == 6 || iIdxBase < 1) 
                	throw new IndexOutOfRangeException();
                string baseFile = Utilities.ms_faceGenLocation + @"\BaseModels\" + skin + "0" + iIdxBase + ".fg";
                try
                {
                    bool overwrite = true;
                    File.Copy( baseFile , directoryNamePath + "\\" + fgFileName , overwrite );
                }
                catch( Exception e )
                {
                    Console.WriteLine( e.ToString() );
                }
            }
        }

        /// <summary>
        /// With 32 shape and 17 texture entries this is 16 + 8 - 1 = 23, the count of entries
        /// generateFace writes (16 shape, 4 random texture, 3 fixed).
        /// </summary>
        public static int GetNumberOfEffectiveControls()
        {
            return GetNumberOfShapeControls() + GetNumberOfTexControls() - 1;
        }

        public static int GetNumberOfShapeControls()
        {
            return FaceGenControl.m_shapeControls.Length / 2;
        }

        public static int GetNumberOfTexControls()
        {
            return FaceGenControl.m_texControls.Length / 2;
        }


        /// <summary>
        /// Builds the face's block for the controls batch: the full .fg path line, then one
        /// four-line entry per control, with table positions drawn by RandomNumber.GetValue and
        /// truncated to int.
        /// </summary>
        public void generateFace( out string fileText )
        {
            fileText = Utilities.ms_fgsLocation + "\\" + m_directoryName + "\\" + m_fgFileName + '\n';

            try
            {
                int[] shapeIndex = new int[GetNumberOfShapeControls()];
                ControlsBatch controls = new ControlsBatch();
                for( int i = 0 ; i < shapeIndex.Length ; i++ )
                {
                    int faceGenShapeIndex = (int)RandomNumber.GetValue( 0 , GetNumberOfShapeControls() );

                    fileText = fileText + controls.changeShapeParam( m_directoryName + "\\" + m_fgFileName ,
                                      FaceGenControl.getShapeIndex( faceGenShapeIndex ) ,
                                      FaceGenControl.getShapeValue( faceGenShapeIndex ) ,
                                      true );
                }

                // Half of the halved texture count: 8 / 2 gives 4 random texture entries.
                int[] textureIndex = new int[GetNumberOfTexControls() / 2];
                for( int i = 0 ; i < textureIndex.Length ; i++ )
                {
                    int faceGenTextureIndex = (int)RandomNumber.GetValue( 0 , GetNumberOfTexControls() );

                    fileText = fileText + controls.changeTexParam( m_directoryName + "\\" + m_fgFileName ,
                                       FaceGenControl.getTexIndex( faceGenTextureIndex ) ,
                                       FaceGenControl.getTexValue( faceGenTextureIndex ) ,
                                       true );

                }

                // Three fixed texture controls, ids 25 to 27, follow the random ones; scaled by
                // 0.75 they become -1.5, 1.5 and -0.75, and the last has no trailing newline.
                fileText = fileText + controls.changeTexParam( m_directoryName + "\\" + m_fgFileName , 25 , -2.0f , true );
                fileText = fileText + controls.changeTexParam( m_directoryName + "\\" + m_fgFileName , 26 , 2.0f , true );
                fileText = fileText + controls.changeTexParam( m_directoryName + "\\" + m_fgFileName , 27 , -1 , false );
            }

            catch( IndexOutOfRangeException r )
            {
                // Rethrows an index error as ArgumentException for parameter "index", keeping the
                // original as the inner exception.
                ArgumentException argR = new ArgumentException( "Index is out of range" , "index" , r );
                throw argR;
            }
        }

    }
}

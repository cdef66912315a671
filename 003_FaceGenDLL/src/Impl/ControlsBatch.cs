/*
 * Builds the text entries FgControls.exe reads to change a face's shape and texture controls, and
 * launches that tool on a header file and a batch file; Init must run before LaunchControlsBatch
 * so the executable path is set.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Globalization;


namespace FaceGenDLL.Src.Impl
{
    class ControlsBatch
    {
        static String ms_FgControlsFileName;

        public static void Init()
        {
            ms_FgControlsFileName = Utilities.ms_faceGenLocation + "\\" + "FgControls.exe";
        }

        /// <summary>
        /// Returns the first header lines, e.g. for 4 faces "4", a newline and the si.ctl path plus
        /// a newline; the caller appends the per-face control count.
        /// </summary>
        public static string GetBaseControlsArgs( int numberOfFgs)
        {
            return numberOfFgs.ToString() +"\n"+ Utilities.ms_faceGenLocation + "\\si.ctl" +"\n";
        
        }

        static String createFGControlsArgumentsLine( String fgLocation , String fgFile , String param , bool terminate )
        {
            if( terminate )
            {
                return param+"\n";
            }
            return param;
        }

        /// <summary>
        /// Quotes both paths so spaces survive and blocks until the tool exits; a missing FaceGen
        /// folder skips the run silently and launch failures are only logged.
        /// </summary>
        public static void LaunchControlsBatch( String headerFileName , String batchFileName )
        {
            if( Directory.Exists( Utilities.ms_faceGenLocation ) )
            {

                try
                {
                    Process proc = new Process();
                    proc.StartInfo.FileName = ms_FgControlsFileName;
                    proc.StartInfo.Arguments = "\"" + headerFileName + "\" \"" + batchFileName + "\"";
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

        /// <summary>
        /// Builds one four-line entry: control kind, "symm", control id and the value scaled by
        /// 0.35 (10 becomes 3.5), printed with the invariant culture so the decimal separator is
        /// always a dot.
        /// </summary>
        public String changeShapeParam( String fgFile , int index , float value , bool terminate )
        {
            float newValue = 0.35f * value;
            return createFGControlsArgumentsLine( Utilities.ms_faceGenLocation , fgFile , "shapeCtl" + "\nsymm\n" + index + "\n" + newValue.ToString( CultureInfo.InvariantCulture ) ,terminate );
        }

        public String changeTexParam( String fgFile , int index , float value )
        {
            return changeTexParam( fgFile , index , value,true );
        }

        public String changeTexParam( String fgFile , int index , float value , bool terminate )
        {
            // Texture values are scaled by 0.75, e.g. -2 becomes -1.5.
            float newValue = 0.75f * value;
            return createFGControlsArgumentsLine( Utilities.ms_faceGenLocation , fgFile , "textureCtl" + "\nsymm\n" + index + "\n" + newValue.ToString( CultureInfo.InvariantCulture ), terminate );
        }
    }
}

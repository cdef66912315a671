/*
 * Holds the fixed tables of FaceGen shape and texture controls and, for a table position, gives
 * the control's id and a random value. init must run before any getter; PlayerFace.Init calls it.
 * The getters map a position to the entry's m_id and to a value drawn by RandomNumber.GetValue
 * between the entry's m_min and m_max. PlayerFace sizes its loops from the table lengths, so
 * adding or removing entries changes how many controls each face gets.
 */
using System;
using Client.SpriteAnimation;


namespace FaceGenDLL.Src.Impl
{
    class FaceGenControl
    {
        /// <summary>
        /// Private, so only init creates entries; the float round trip leaves these integer bounds
        /// unchanged.
        /// </summary>
        FaceGenControl( int min , int max , int id , String name )
        {
            float fmin = (float)min;
            float fmax = (float)max;
            m_min = (int)fmin;
            m_max = (int)fmax;
            m_id = id;
            m_name = name;
        }

        public int m_min;                       // The minimum value.
        public int m_max;                       // The maximum value.
        public int m_id;                        // ID of the control.
        public string m_name;                   // Name of the control

        /// <summary>
        /// Static tables shared by all callers; null until init runs.
        /// </summary>
        public static FaceGenControl[] m_shapeControls;
        public static FaceGenControl[] m_texControls;

        enum Type
        {
            Shape,
            Texture
        }

        // Static methods
        public static void init()
        {

            // A table position differs from its m_id, because the ids skip values: position 3
            // holds control id 4. The 32 entries give GetNumberOfShapeControls a value of 16.
            FaceGenControl[] shapeControls = new FaceGenControl[32] {
                new FaceGenControl( 0, 10, 0, "Brow_Ridge"),
                new FaceGenControl( -10, 0, 1, "Brow_Ridge_Inner"),
                new FaceGenControl( 0, 10, 2, "Brow_Ridge_Outer"),
                new FaceGenControl( -8, 4, 4, "Cheekbone_Shallow"),
                new FaceGenControl( -8, 2, 5, "Cheekbon_Thin"),
                new FaceGenControl( -10, 4, 6, "Cheeks_Concave"),
                new FaceGenControl( -2, 8, 7, "Cheeks_Round"),
                new FaceGenControl( -4, 4, 8, "Chin_Forward"),
                new FaceGenControl( -4, 4, 9, "Chin_Pronounced"),
                new FaceGenControl( -4, 4, 10, "Chin_Retracted"),
                new FaceGenControl( -6, 6, 11, "Chin_Shallow"),
                new FaceGenControl( -8, 8, 12, "Chin_Small"),
                new FaceGenControl( -6, 2, 13, "Chin_Tall"),
                new FaceGenControl( -4, 4, 14, "Chin_Wide"),
                new FaceGenControl( -2, 6, 15, "Eye_Down"),
                new FaceGenControl( -2, 2, 16, "Eye_Small"),
                new FaceGenControl( -2, 2, 17, "Eye_Tilt"),
                new FaceGenControl( -2, 2, 18, "Eye_Appart"),
                new FaceGenControl( -2, 10, 19, "Face_Brow"),
                new FaceGenControl( -10, 0, 20, "Face_Forehead_Ratio"),
                new FaceGenControl( -4, 3, 21, "Face_Heavy_Light"),
                new FaceGenControl( -2, 10, 22, "Face_Round_Gaunt"),
                new FaceGenControl( -10, 5, 23, "Face_Tall_Short"),
                new FaceGenControl( -3, 3, 26, "Forehead_Small_Large"),
                new FaceGenControl( -4, 2, 29, "Head_Thin_Wide"),
                new FaceGenControl( -10, 10, 33, "Jaw_Line_Concave"),
                new FaceGenControl( -4, 4, 34, "Mouth_Drawn_Pursed"),
                new FaceGenControl( -4, 6, 46, "Nose_Bridge_Shallow_Deep"),
                new FaceGenControl( -2, 4, 47, "Nose_Bridge_Short_Long"),
                new FaceGenControl( -4, 4, 48, "Nose_Bridge_Up_Down"),
                new FaceGenControl( -4, 2, 49, "Nose_Bridge_Flat_Pointed"),
                new FaceGenControl( -4, 4, 58, "Nose_Bridge_Short_Long") };

            m_shapeControls = shapeControls;

            // 17 entries; PlayerFace halves the length to 8, and generateFace writes 4 random
            // texture controls drawn from it.
            FaceGenControl[] texControls = new FaceGenControl[17] {
                new FaceGenControl( -3, 0, 0, "Beard_Flushed_Pale"),
                new FaceGenControl( 1, 5, 1, "Beard_Light_Dark"),
                new FaceGenControl( 2, -9, 3, "Beard_Circle_Light_Dark"),
                new FaceGenControl( -4, 9, 4, "Beard_Goatee_Light_Dark"),
                new FaceGenControl( -3, 9, 5, "Beard_Moustache_Light_Dark"),
                new FaceGenControl( -6, 2, 9, "Eyebrows_Dark_Light"),
                new FaceGenControl( -2, 8, 10, "Eyebrows_Low_High"),
                new FaceGenControl( -6, 6, 11, "Eyebrows_Thick_Thin"),
                new FaceGenControl( 0, 9, 15, "Eyebrows_Upper_Dark_Light"),
                new FaceGenControl( 0, 2, 19, "Eye_Pale_Red"),
                new FaceGenControl( 1, 6, 20, "Eyeliner_Light_Dark"),
                new FaceGenControl( -2, 5, 21, "Eyeshadow_Light_Dark"),
                new FaceGenControl( 2, 6, 22, "Eye_Whites_Dim_Bright"),
                new FaceGenControl( 0, 7, 23, "Eyes_Dark_Brown_Light_Blue"),
                new FaceGenControl( -4, 4, 28, "Naso_Labial_Lines_Light_Dark"),
                new FaceGenControl( -2, 5, 31, "Skin_Flushed_Pale"),
                new FaceGenControl( -3, -1, 32, "Skin_Shade_Dark_Light") };

            m_texControls = texControls;

        }

        /// <summary>
        /// Returns the control id at a table position, e.g. shape position 3 gives 4; a position
        /// outside the table, or a table not yet built, is logged and yields -1.
        /// </summary>
        public static int getIndex( FaceGenControl[] controls , int index )
        {
            try
            {
                FaceGenControl ctl = controls[index];
                return ctl.m_id;
            }
            catch( Exception e )
            {
                Console.WriteLine( e.ToString() );
            }
            return -1;
        }

        /// <summary>
        /// Draws a value for the entry at the position from RandomNumber.GetValue with its m_min
        /// and m_max; ControlsBatch scales it before writing, and failures are logged and give 0.
        /// </summary>
        private static float getValue( FaceGenControl[] controls , int index )
        {
            try
            {
                FaceGenControl ctl = controls[index];
                return RandomNumber.GetValue( ctl.m_min , ctl.m_max );
            }
            catch( Exception e )
            {
                Console.WriteLine( e.ToString() );
            }
            return 0.0f;
        }

        /// <summary>
        /// Thin wrappers that select the shape or texture table.
        /// </summary>
        public static int getShapeIndex( int index ) { return getIndex( m_shapeControls , index ); }
        public static int getTexIndex( int index ) { return getIndex( m_texControls , index ); }
        public static float getShapeValue( int index ) { return getValue( m_shapeControls , index ); }
        public static float getTexValue( int index ) { return getValue( m_texControls , index ); }


    }
}

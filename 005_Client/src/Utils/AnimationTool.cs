/*
 * Helpers for visual states: two lookups that find a named state inside a named group of an
 * element, returning either the state itself or its storyboard, plus a KeySpline copier. Both
 * lookups scan groups and states in order and return the first match, or null when nothing
 * matches.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace Client.Utils
{
    public class AnimationTool
    {
        static public VisualState FindVisualStateGroup ( FrameworkElement parent, string groupName , string stateName )
        {
            foreach ( VisualStateGroup CurrentVisualStateGroup in 
                    (VisualStateManager.GetVisualStateGroups ( parent ) ) )
            {
                if ( CurrentVisualStateGroup.Name == groupName )
                {
                    foreach ( VisualState CurrentVisualState 
                            in CurrentVisualStateGroup.States )
                    {
                        if( CurrentVisualState.Name == stateName )
                        {
                            return CurrentVisualState;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Also returns null when the state is found but has no storyboard, so a null result does
        /// not mean the state is missing.
        /// </summary>
        static public Storyboard FindStoryboard ( FrameworkElement parent, string groupName , string stateName )
        {
            foreach ( VisualStateGroup CurrentVisualStateGroup in 
                    (VisualStateManager.GetVisualStateGroups ( parent ) ) )
            {
                if ( CurrentVisualStateGroup.Name == groupName )
                {
                    foreach ( VisualState CurrentVisualState 
                            in CurrentVisualStateGroup.States )
                    {
                        if( CurrentVisualState.Name == stateName )
                        {
                            return CurrentVisualState.Storyboard ;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a separate KeySpline with the same two control points; a null source throws.
        /// </summary>
        static public KeySpline CopieKeySpline(KeySpline source)
        {
            return new KeySpline ( )
            {
                ControlPoint1 = new Point ( source.ControlPoint1.X , source.ControlPoint1.Y ) ,
                ControlPoint2 = new Point ( source.ControlPoint2.X , source.ControlPoint2.Y ) 
            };
        }
    }
}

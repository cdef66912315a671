/*
 * Binding converter that turns a replay ActionList into one localized sentence. Convert localizes
 * each action with Localize and joins them with ", ", ending with "."; it returns an empty string
 * for null or any other type, and falls back to ToString while ReplayView has no player
 * dictionary. Localize adds player short profiles and localized sub-strings to the action's format
 * variables before formatting its string id. ConvertBack returns null, so the binding is one-way.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Globalization;
using SLReplay;
using Client.DataView;
using Server.Sql.Join;
using Server.Sql.Object;
using LocalizationLib;

namespace Client.Utils
{
    public class EventListConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert ( object value , Type targetType , object parameter , System.Globalization.CultureInfo culture )
        {
            if ( value == null )
            {
                return string.Empty ;
            }
                
            Type cur = value.GetType();
            // The type must match exactly, so a subclass of ActionList also gives an empty string.
            if ( cur != typeof ( ActionList ))
            { 
                return string.Empty;
            }

            if ( ReplayView.GetPlayerDic ( ) == null )
            {
                return value.ToString ( );
            }
            string T = string.Empty ;

            ActionList aValue = value as ActionList;
            // iCount is the 1-based position of the action; three actions give "A, B, C." and an
            // empty list gives an empty string.
            int iCount = 1;
            foreach ( ReplayAction rAction in aValue.GetContainer ( ) )
            {
                T += Localize ( rAction ); 
                if ( iCount < aValue.GetContainer ( ).Count )
                {
                    T += ", " ;
                }
                else
                {
                    T += "." ;
                }
                ++iCount;
            }

            return T ;
        }

        public static string Localize ( ReplayAction rAction )
        {
            Dictionary < ulong , SqlPlayerJoin > sqlPlayerDic = ReplayView.GetPlayerDic();
            string T = string.Empty ;

            if ( sqlPlayerDic == null )
            {
                return T ;
            }
            //Gets the variables to fill the Format String
            Dictionary < string , string > mapVariables = rAction.GetStringVariables();

            //Fill any of them
            if ( mapVariables != null )
            {
                //For the Player ID to their name
                foreach ( string sVariablesName in rAction.GetPlayersId().Keys )
                {
                    // A player id absent from the dictionary leaves its variable unfilled;
                    // Dictionary.Add throws if the name is already among the action's variables.
                    if ( sqlPlayerDic.ContainsKey ( rAction.GetPlayersId()[sVariablesName] ) )
                    {
                        mapVariables.Add(sVariablesName, sqlPlayerDic[rAction.GetPlayersId()[sVariablesName]].PlayerProfileShort);
                    }
                }
                if(rAction.GetLocalizedStringId() != null)
                {
                    foreach ( string sLocalizedId in rAction.GetLocalizedStringId().Keys)
                    {
                        mapVariables.Add(sLocalizedId , Localization.FormatString(rAction.GetLocalizedStringId()[sLocalizedId]));
                    }
                }
                T += LocalizationLib.Localization.FormatString ( rAction.GetFormatedStringId() , mapVariables );
            }
            else
            {
                T += rAction.ToString ( );
            }
			return T;
        }
            
        public object ConvertBack ( object value , Type targetType , object parameter , System.Globalization.CultureInfo culture )
        {
            return null;
        }

        #endregion
    }
}

/*
 * Represents one row of the team-to-game join: the game and formation values inherited from
 * SqlJoinGameInfo plus nullable team and game ids, each setter storing only a changed value and
 * passing the property name to RaisePropertyChanged.
 */
using System;
using Server.Sql.Join;

namespace Server.Sql.Join
{
    public class SqlFullTeamGame : SqlJoinGameInfo
    {
        private Nullable<UInt32> IdGameField;
        private Nullable<UInt32> IdTeamField;

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<System.UInt32> IdGame
        {
            get
            {
                return this.IdGameField;
            }
            set
            {
                // Nullable Equals treats two nulls as equal, so assigning null over null raises
                // nothing; a null id is later left out by SqlJoinTeamGame.GetFieldValue.
                if ((this.IdGameField.Equals(value) != true))
                {
                    this.IdGameField = value;
                    this.RaisePropertyChanged("IdGame");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<System.UInt32> IdTeam
        {
            get
            {
                return this.IdTeamField;
            }
            set
            {
                if ((this.IdTeamField.Equals(value) != true))
                {
                    this.IdTeamField = value;
                    this.RaisePropertyChanged("IdTeam");
                }
            }
        }
    }
}

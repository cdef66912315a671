/*
 * Abstract, serializable base for rows produced by the game join query, holding the game name,
 * formation name, game type, type group and formation id. SqlTableJoinGameInfo.BindRecord fills
 * these five in that order from the joined Game, Formation and Game_Type columns, after a subclass
 * such as SqlFullTeamGame has read its own table's columns. Each setter stores a value it judges
 * changed and passes the property's name to RaisePropertyChanged.
 */
using System;
using Server.Sql.Object;

namespace Server.Sql.Join
{
    [global::System.SerializableAttribute()]
    public abstract class SqlJoinGameInfo : SqlObject
    {
        private string NameField;
        private string FormationNameField;
        private TypeGame TypeGameField;
        private TypeGameGroup TypeGameGroupField;
        private int IdFormationField;

        /// <summary>
        /// Filled from Game.Name; none of the properties in this class carry a DataMember
        /// attribute, unlike those of SqlFullTeamGame.
        /// </summary>
        public string Name
        {
            get
            {
                return NameField;
            }
            set
            {
                if ((object.ReferenceEquals(NameField, value) != true))
                {
                    NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Filled from the Formation.CONSTANT column, not from a column called Name.
        /// </summary>
        public string FormationName
        {
            get
            {
                return FormationNameField;
            }
            set
            {
                if ((object.ReferenceEquals(FormationNameField, value) != true))
                {
                    FormationNameField = value;
                    this.RaisePropertyChanged("FormationName");
                }
            }
        }

        /// <summary>
        /// Filled from Game_Type.ID, read as an int and then cast to TypeGame.
        /// </summary>
        public TypeGame TypeGame
        {
            get
            {
                return TypeGameField;
            }
            set
            {
                if ((object.ReferenceEquals(TypeGameField, value) != true))
                {
                    TypeGameField = value;
                    this.RaisePropertyChanged("TypeGame");
                }
            }
        }

        /// <summary>
        /// Filled from Game_Type.idGame_Type_Group, read as an int and cast to TypeGameGroup.
        /// </summary>
        public TypeGameGroup TypeGameGroup
        {
            get
            {
                return TypeGameGroupField;
            }
            set
            {
                if ((object.ReferenceEquals(TypeGameGroupField, value) != true))
                {
                    TypeGameGroupField = value;
                    this.RaisePropertyChanged("TypeGameGroup");
                }
            }
        }

        /// <summary>
        /// Filled from Formation.ID; typed int, while the game and team ids on SqlFullTeamGame are
        /// UInt32.
        /// </summary>
        public int IdFormation
        {
            get
            {
                return IdFormationField;
            }
            set
            {
                if ((object.ReferenceEquals(IdFormationField, value) != true))
                {
                    IdFormationField = value;
                    this.RaisePropertyChanged("IdFormation");
                }
            }
        }
    }
}

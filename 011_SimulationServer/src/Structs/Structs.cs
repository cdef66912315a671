/*
 * Defines two serializable value holders that the server compares by key. PlayerJob is a struct
 * keyed by player type plus number, and it also carries a formation item id that equality ignores.
 * Route_Type is a class keyed only by its integer ID, with null-aware operators. In both types,
 * Equals and GetHashCode go through the == operator or the same key fields, so equal values hash
 * alike in dictionaries and sets.
 */
using System;

namespace SimulationServer.Structs
{
    #region PlayerJob;

    [Serializable]
    public struct PlayerJob
    {
        public Server.Sql.Player_Type type;
        public int number;
        public UInt32 IdFormationItem;

         /// <summary>
         /// Produces the type's name, then " n=", then the number; the empty private setter
         /// discards any assignment.
         /// </summary>
         public string ConvertToRawArgument
        {
            get { return type.ToString() + " n=" + number; }
            private set { }
        }

        public bool IsUndefined()
        {
            return type == Server.Sql.Player_Type.None;
        }

        public override string ToString()
        {
            // Joins the type name and number with no separator between them.
            return type.ToString() + number;
        }

        static public bool operator ==(PlayerJob playerJob1, PlayerJob playerJob2)
        {
            // IdFormationItem is left out, so two jobs that differ only in formation item compare
            // equal.
            return ((playerJob1.type == playerJob2.type) && (playerJob1.number == playerJob2.number));
        }

        static public bool operator !=(PlayerJob playerJob1, PlayerJob playerJob2)
        {
            return !(playerJob1 == playerJob2);
        }

        override public int GetHashCode()
        {
            // Uses the same two fields as ==, e.g. type value 2 with number 3 gives 23.
            return (int)type * 10 + number;
        }

        override public bool Equals(Object o)
        {
            return this == (PlayerJob)o;
        }

        public bool Equals(PlayerJob playerJob)
        {
            return this == playerJob;
        }

        public PlayerJob(PlayerJob job)
        {
            type = job.type;
            number = job.number;
            IdFormationItem = job.IdFormationItem;
        }

        public PlayerJob(Server.Sql.Player_Type type, int number)
        {
            this.type = type;
            this.number = number;
            IdFormationItem = 0;
        }

        public PlayerJob(Server.Sql.Player_Type type, int number,int IdFormationItem)
        {
            this.type = type;
            this.number = number;
            // In the default unchecked context a negative argument wraps, so -1 is stored as
            // 4294967295.
            this.IdFormationItem = (UInt32)IdFormationItem;
        }
    }
    #endregion

    [Serializable]
    public class Route_Type
    {
        public int ID;

        public string Description;

        public Enums.Player_Type_Group IDPlayerTypeGroup;

        public Enums.Route_Size RouteSizeID;

        public override string ToString()
        {
            return this.Description;
        }

        static public bool operator ==(Route_Type routeType1, Route_Type routeType2)
        {
            // Returns true when both sides are null or the same instance, before any field is
            // read.
            if (ReferenceEquals(routeType1, routeType2))
                return true;
            // Exactly one null side means unequal, which avoids dereferencing null.
            if (ReferenceEquals(routeType1, null) || ReferenceEquals(routeType2, null))
                return false;
            return ((routeType1.ID == routeType2.ID));
        }

        static public bool operator !=(Route_Type routeType1, Route_Type routeType2)
        {
            return !(routeType1 == routeType2);
        }

        override public int GetHashCode()
        {
            return this.ID;
        }

        override public bool Equals(Object o)
        {
            // A null argument casts to a null reference and so returns false through the operator.
            return this == (Route_Type)o;
        }

        public bool Equals(Route_Type routeType)
        {
            return this == routeType;
        }

        public void Init()
        {
            this.ID = 0;
            this.IDPlayerTypeGroup = Enums.Player_Type_Group.WR;
            // RouteSizeID is not set here and keeps its default value.
            this.Description = "Undefined";
        }

        public Route_Type()
        {
            Init();
        }

        /// <summary>
        /// Does not call Init, so every field comes from the arguments.
        /// </summary>
        public Route_Type(int ID, string description, SimulationServer.Enums.Player_Type_Group playerTypeGroup, SimulationServer.Enums.Route_Size routeSize)
        {
            this.ID = ID;
            this.Description = description;
            this.IDPlayerTypeGroup = playerTypeGroup;
            this.RouteSizeID = routeSize;
        }
    }
    
}

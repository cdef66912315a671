namespace Server.Sql.Specific
{
    using System;
    using System.Collections.Generic;
    using Server.Sql.Object;
    using Server.Sql;

    /// <summary>
    /// Un silverplayer correspond au minimum que l'on a besoin de connaitre pour parcourir vite un match grace aux silverActions.
    /// </summary>
    [Serializable]
    public class SilverPlayer
    {
        public FormationItemDB formationItemDB;
        public List<SilverAction> vectorAction; // Actions liés a un joueur.

        /// <summary>
        /// The action list always starts empty, and actions keep the order in which they were
        /// added.
        /// </summary>
        public SilverPlayer(FormationItemDB formationItemDB)
        {
            this.formationItemDB = formationItemDB;
            vectorAction = new List<SilverAction>();
        }

        public void AddSilverAction(SilverAction silverAction)
        {
            vectorAction.Add(silverAction);
        }
    }
}

/*
 * One playbook action assigned to a player: an action kind, two typed arguments, a step and an
 * order. It can be built from plain values, from plain values with a step and -1 for ID and order,
 * or from SQL rows. In the SQL form, JOB arguments are stored as formation item ids and are
 * rewritten into the (Type,number) text that ActionArgument.Job parses.
 */
using SimulationServer.Enums;
using SimulationServer.Sql;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SimulationServer.Structs
{
    [Serializable]
    public class PlayerAction
    {
        public int ID { get; set; }
        public PlaybookAction Action { get; set; }
        public ActionArgument Argument1 { get; private set; }
        public ActionArgument Argument2 { get; private set; }
        public Playbook_Actions_Step Step { get; set; }
        public int Order { get; set; }

        /// <summary>
        /// Leaves both arguments null; their setters are private, so only the other constructors
        /// fill them.
        /// </summary>
        public PlayerAction() { }

        public PlayerAction(int id, PlaybookAction action, string arg1, string arg2, Playbook_Actions_Arg type1, Playbook_Actions_Arg type2, int order)
        {
            this.ID = id;
            this.Action = action;
            this.Argument1 = new ActionArgument(arg1, type1);
            this.Argument2 = new ActionArgument(arg2, type2);
            // This form carries no step, so Step is set to Undefined.
            this.Step = Playbook_Actions_Step.Undefined;
            this.Order = order;
        }

        /// <summary>
        /// Only use for server-to-server request
        /// </summary>
        public PlayerAction(PlaybookAction action, string arg1, string arg2, Playbook_Actions_Arg type1, Playbook_Actions_Arg type2, Playbook_Actions_Step step)
        {
            this.ID = -1;
            this.Action = action;
            this.Argument1 = new ActionArgument(arg1, type1);
            this.Argument2 = new ActionArgument(arg2, type2);
            this.Step = step;
            this.Order = -1;
        }

        /// <summary>
        /// Create a PlayerAction based on SqlPlaybookAction and SqlGamePlayerAction
        /// </summary>
        public PlayerAction(SqlPlaybookAction action, SqlGamePlayerAction playerAction, List<SqlFormationItem> formationItemDic)
        {
            ID = (int)playerAction.Id;
            Order = playerAction.Order;
            Action = action.Action;
            Step = action.Step;

            // A JOB argument holds a formation item id as text, and it is matched against the
            // list. An item with PlayerType WR and Number 1 becomes the text (WR,1).
            if (action.Arg1 == Playbook_Actions_Arg.JOB)
            {
                // ulong.Parse runs inside the predicate once for each item tried, so text that is
                // not a ulong throws as soon as the list has an item. If nothing matches,
                // FirstOrDefault returns the default of the item type.
                SqlFormationItem item = formationItemDic.FirstOrDefault(itemClause => itemClause.Id == ulong.Parse(playerAction.Argument1));
                Argument1 = new ActionArgument("(" + item.PlayerType + "," + item.Number + ")", action.Arg1);
            }
            else
                Argument1 = new ActionArgument(playerAction.Argument1, action.Arg1);

            // The second argument is resolved the same way, separately from the first.
            if (action.Arg2 == Playbook_Actions_Arg.JOB)
            {
                SqlFormationItem item = formationItemDic.FirstOrDefault(itemClause => itemClause.Id == ulong.Parse(playerAction.Argument2));
                Argument2 = new ActionArgument("(" + item.PlayerType + "," + item.Number + ")", action.Arg2);
            }
            else
                Argument2 = new ActionArgument(playerAction.Argument2, action.Arg2);
        }
    }
}

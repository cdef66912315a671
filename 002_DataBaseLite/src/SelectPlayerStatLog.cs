using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using LocalizationLib;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using DataBaseLite.DBConfig;

namespace DataBaseLite
{
    /// <summary>
    /// Loads per-match player statistics that match the filter, on a pool thread, and raises
    /// Completed on the calling thread with one line per match (ByMatch).
    /// </summary>
    public class SelectPlayerStatLog
    {
        /// <summary>
        /// Выполняет операцию асинхронно.
        /// </summary>
        private AsyncOperation op;

        /// <summary>
        /// Событие, которое возникает после завершения выполнения операции.
        /// </summary>
        public event EventHandler<SelectPlayerStatLogCompletedEventArgs> Completed;

        /// <summary>
        /// Вызывает опреацию асинхронно.
        /// </summary>
        public void DoWork(SqlFilterStatAgrPlayerMatch filter, object userState, ulong idWorld)
        {
            // Created on the calling thread to capture its synchronization context. Each call
            // replaces op, so one instance handles one pending call at a time.
            op = AsyncOperationManager.CreateOperation(null);

            System.Threading.ThreadPool.QueueUserWorkItem(o =>
            {
                // The filter is read later on the pool thread, so it should stay unchanged until
                // Completed fires.
                PerformWork(filter, userState, idWorld);
            });
        }

        /// <summary>
        /// Метод выполняет всю черновую работу асинхронно.
        /// </summary>
        private void PerformWork(SqlFilterStatAgrPlayerMatch filter, object userState, ulong idWorld)
        {
            // The world database is chosen by the idWorld argument, not by the filter.
            var result = Server.Sql.SqlQuery.Select<SqlTableStatAgrPlayerMatch, Server.Sql.Object.SqlDictionaryStatAgrPlayerMatch>(filter,
                DBConfig.DBConfig.GetWorldParameter(idWorld));

            PostCompleted(ByMatch(result), userState);
        }

        /// <summary>
        /// StatAgregator writes a row for each stat group the player qualified in during a match:
        /// they make one line per match, in week order, named by its week, opponent, score and
        /// result, with the groups' stats as its description, read in the current language.
        /// </summary>
        public static List<StatEntry> ByMatch(SqlDictionaryStatAgrPlayerMatch rows)
        {
            return rows.Data.Values.GroupBy(row => row.IdStatMatch).OrderBy(match => match.First().Week).Select(match =>
            {
                SqlStatAgrPlayerMatch first = match.First();
                string result = first.ScoreLocal == first.ScoreVisitor ? "SCORE_EGALITY" : first.IsVictory == true ? "STAT_LOG_VICTORY" : "STAT_LOG_DEFEAT";
                Dictionary<string, string> values = new Dictionary<string, string> { { "$WEEK", first.Week.ToString() }, { "$OPPONENT", first.OpponentTeamName },
                    { "$SCORE", first.ScoreLocal + "-" + first.ScoreVisitor }, { "$RESULT", Localization.FormatString(result).Trim() } };
                return new StatEntry
                {
                    Name = Localization.FormatString("STAT_LOG_MATCH", values),
                    Description = string.Join(Environment.NewLine, match.Select(row => Localization.TraductString(row.StatGroupFormated).Trim() + ": "
                        + string.Join(", ", row.Stats.Select(stat => stat.Name + " " + stat.Value))))
                };
            }).ToList();
        }

        /// <summary>
        /// Вызывает событие завершения в нити пользовательского интерфейса.
        /// </summary>
        private void PostCompleted(List<StatEntry> result, object userState)
        {
            // The result travels as the post state and is cast back to its type. Posting ends the
            // operation, so it happens only once.
            op.PostOperationCompleted(o =>
                OnCompleted(new SelectPlayerStatLogCompletedEventArgs((List<StatEntry>)o, userState)), result);
        }

        /// <summary>
        /// Вызывает событие Completed.
        /// </summary>
        protected virtual void OnCompleted(SelectPlayerStatLogCompletedEventArgs e)
        {
            if (Completed != null)
                Completed(this, e);
        }
    }
}

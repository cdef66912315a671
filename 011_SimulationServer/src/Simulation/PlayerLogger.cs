/*
 * Keeps a per-player history of evaluation results for a resolution. ResolutionLogger.Add files
 * each result under its PlayerJob with the newest first, and also queues it in NewLogs.
 * UpdateFromNewLogs replays another logger's queued pairs into this one.
 */
using System.Collections.Generic;
using SimulationServer.Structs;
using SimulationServer.Editor;

namespace SimulationServer.Simulation
{
    /// <summary>
    /// Ordered history for one player, where index 0 holds the most recent result because Add
    /// inserts at the front.
    /// </summary>
    public class PlayerLog
    {
        public List<EvaluationResult> EvaluationResults { get; private set; }

        public PlayerLog()
        {
            EvaluationResults = new List<EvaluationResult>();
        }

        public override string ToString()
        {
            string buffer = string.Empty;
            foreach (EvaluationResult evaluationResult in EvaluationResults)
            {
                buffer += evaluationResult.ToString();
            }

            return buffer;
        }

        public void Release()
        {
            EvaluationResults.Clear();
        }
    }

    public class ResolutionLogger
    {
        public Dictionary<PlayerJob, PlayerLog> Logs { get; private set; }
        public List<KeyValuePair<PlayerJob, EvaluationResult>> NewLogs { get; private set; }

        public ResolutionLogger()
        {
            Logs = new Dictionary<PlayerJob, PlayerLog>();
            NewLogs = new List<KeyValuePair<PlayerJob, EvaluationResult>>();
        }

        public void Add(PlayerJob playerJob, EvaluationResult result)
        {
            if (!Logs.ContainsKey(playerJob))
            {
                Logs.Add(playerJob, new PlayerLog());
            }
            // Order is set before the CutValue check, so a dropped result still gets a number.
            // With two stored results it gets 3, and the next stored result also gets 3.
            result.Order = Logs[playerJob].EvaluationResults.Count + 1;
            // CutValue results are neither stored nor queued in NewLogs.
            if (result.Formula != Enums.Formulas.CutValue)
            {
                Logs[playerJob].EvaluationResults.Insert(0, result);
                NewLogs.Add(new KeyValuePair<PlayerJob, EvaluationResult>(playerJob, result));
            }
        }

        public override string ToString()
        {
            string buffer = string.Empty;
            foreach (KeyValuePair<PlayerJob, PlayerLog> log in Logs)
            {
                buffer += "Player " + log.Key.ToString();
                buffer += log.Value.ToString();
            }

            return buffer;

        }

        /// <summary>
        /// Returns null for a player that has never had a result added.
        /// </summary>
        public PlayerLog GetLog(PlayerJob playerJob)
        {
            return Logs.ContainsKey(playerJob) ? Logs[playerJob] : null;
        }

        /// <summary>
        /// Each pair goes through Add, so its Order is recomputed against this logger's history and
        /// it is queued again in this logger's NewLogs. The caller's list is emptied afterwards.
        /// </summary>
        public void UpdateFromNewLogs(List<KeyValuePair<PlayerJob, EvaluationResult>> list)
        {
            foreach (KeyValuePair<PlayerJob, EvaluationResult> result in list)
            {
                Add(result.Key, result.Value);
            }

            list.Clear();
        }

        /// <summary>
        /// Only the histories are emptied; NewLogs keeps its entries.
        /// </summary>
        public void Release()
        {
            foreach (PlayerLog log in Logs.Values)
            {
                log.Release();
            }
            Logs.Clear();
        }
    }
}

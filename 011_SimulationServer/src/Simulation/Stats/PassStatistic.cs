using System.Collections.Generic;
using Server.Sql;
using SimulationServer.Utils;

namespace SimulationServer.Simulation.Stats
{
    /// <summary>
    /// A pass thrown by PlayerID. A completion gives the pass progression at the catch; the
    /// receiver's run after the catch is added to it later for the total.
    /// </summary>
    public class PassStatistic : ProgressionStatistic
    {
        public bool IsForced { get; private set; }
        public ulong ReceverID { get; private set; }
        public bool IsIntercepted { get; private set; }
        public bool IsFumbled { get; private set; }
        public bool IsDeflected { get; private set; }
        public bool IsTouchdown { get; private set; }
        public float ReceiverProgressionInMeters { get; private set; }
        /// <summary>
        /// Both parts are summed in meters and converted once. A 10 m pass with 5 m after the catch
        /// converts 15 m.
        /// </summary>
        public float TotalProgressionInYards { get { return Tools.MeterToYard(ProgressionInMeters + ReceiverProgressionInMeters); } }

        private uint _touchdownSecond;

        public PassStatistic(Player sender, float yStartingDeep, uint startSecond, bool passForced)
            : base(sender, yStartingDeep, startSecond)
        {
            IsForced = passForced;
        }

        /// <summary>
        /// The receiver is recorded only on this path. Interceptions and fumbles leave ReceverID
        /// unset.
        /// </summary>
        public void Close(Player receiver, float progressionInMeters)
        {
            ReceverID = receiver.Id;
            Close(progressionInMeters);
        }

        /// <summary>
        /// The ground lost replaces any progression, then DefaultClose ends the pass.
        /// </summary>
        public void CloseByInterception(float looseInMeters)
        {
            IsIntercepted = true;
            ProgressionInMeters = looseInMeters;
            DefaultClose();
        }

        /// <summary>
        /// As with an interception, the lost distance replaces the progression before DefaultClose.
        /// </summary>
        public void CloseByFumble(float looseInMeters)
        {
            IsFumbled = true;
            ProgressionInMeters = looseInMeters;
            DefaultClose();
        }

        public void AddDeflection()
        {
            IsDeflected = true;
        }

        public void AddReceiverProgression(float progressionInMeters)
        {
            ReceiverProgressionInMeters += progressionInMeters;
        }

        /// <summary>
        /// The scoring second is kept apart so that PASSING_TD is stamped with it rather than with
        /// the throw's StartSecond.
        /// </summary>
        public void AddTouchdown(uint second)
        {
            IsTouchdown = true;
            _touchdownSecond = second;
        }

        public override string ToString()
        {
            return string.Format("Pass : [{0} to {1}], {2}", PlayerID, ReceverID, IsSuccessFull ? "Completed" : "Failed");
        }

        /// <summary>
        /// Every pass counts one attempt. A completion adds two rows: the yards at the catch, and
        /// the total including the run after it.
        /// </summary>
        public override List<PlayerStat> FormatForDB()
        {
            var stats = new List<PlayerStat> { new PlayerStat(TypeStat.PASSING_ATT, 1, StartSecond) };
            if (IsSuccessFull)
            {
                stats.Add(new PlayerStat(TypeStat.PASSING_COM, ProgressionInYards, StartSecond));
                stats.Add(new PlayerStat(TypeStat.PASSING_COM_TOT, TotalProgressionInYards, StartSecond));
            }
            if (IsIntercepted)
                stats.Add(new PlayerStat(TypeStat.PASSING_INTERCEPTED, 1, StartSecond));
            if (IsFumbled)
                stats.Add(new PlayerStat(TypeStat.PASSING_FUMBLE, 1, StartSecond));
            if (IsTouchdown)
                stats.Add(new PlayerStat(TypeStat.PASSING_TD, 1, _touchdownSecond));
            return stats;
        }
    }
}

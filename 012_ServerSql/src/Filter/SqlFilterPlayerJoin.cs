/*
 * Builds the WHERE text for player queries that join injury, suspension, player-type, short-list,
 * scout, transfer, contract, league and draft tables. GetFilter starts from the base player filter
 * and appends an " AND ..." clause for each main criterion that holds a value, so unset fields add
 * nothing. The paired Diff fields turn an equality test into a not-equal test. Callers set the
 * public fields and then call GetFilter, and the SELECT that receives the text must join every
 * table that a set criterion names.
 */
namespace Server.Sql.Filter {
    using System;
    
    
    /// <summary>Union filter Player Join</summary>
    public sealed class SqlFilterPlayerJoin : SqlFilterPlayer {
        
        #region Attribute
        /// <summary>
        /// works only with TableInjury Joind (option for get injury not null)
        /// </summary>
        public bool? InjuryNotNull;
        public bool? SuspensionNotNull;
        
        public TypePlayerGroup? TypePlayerGroup;
        public TypePlayerGroup? TypePlayerGroupOR;
        public ulong? ShortListIdTeam;
        public ulong? ScoutIdTeam;
        /// <summary>
        /// Only HasValue is read, so any value, true or false, switches the scout team test to
        /// "null or different team"; the same holds for PlayerTeamIdDiff, PlayerTypeLeagueIsDiff
        /// and ScoutedDiff.
        /// </summary>
        public bool? ScoutIdTeamDiff;
        public bool? IsTransfer;
        public ushort? Scouted;
        public bool? ScoutedDiff;
        public ushort StatSaison;
        public uint? EndSeason;
        public ulong? PlayerTeamId;
        public ulong? PlayerTypeLeague;
        public ulong? PlayerTypeLeagueIsDiff;
        public bool? PlayerTeamIdDiff;
        #endregion
        public uint? IdTeamDraftList;
        public SqlFilterPlayerJoin()
            : base() {
            // Every criterion starts unset, so a fresh filter adds nothing to the base filter.
            this.InjuryNotNull=null;
            this.SuspensionNotNull=null;
            
            this.TypePlayerGroup=null;
            this.TypePlayerGroupOR=null;
            this.ShortListIdTeam=null;
            this.ScoutIdTeam=null;
            this.IsTransfer=null;
            this.StatSaison=0;
            this.EndSeason=null;
            this.IdTeamDraftList = null;
        }
        /// <summary>Show the Filter on a Set of SqlObject</summary>
        public override string GetFilter() {
            string Filter = base.GetFilter();
            if (InjuryNotNull.HasValue) {
                // True gives "is not null" and false gives "is  null", so false keeps rows whose
                // TypeInjury is null.
                Filter += " AND TablePlayerInjury.TypeInjury is " + (InjuryNotNull.Value ? "not null" : " null");
            }
            if (SuspensionNotNull.HasValue) {
                Filter += " AND TablePlayerSuspension.Duration is " + (SuspensionNotNull.Value ? "not null" : " null");
            }
            if (this.TypePlayerGroup.HasValue) {
                // The group test is wrapped in parentheses so an added OR stays inside this AND;
                // for example, groups 3 and 5 give AND (Player_Type.IdPlayer_Type_Group = 3 OR
                // Player_Type.IdPlayer_Type_Group = 5).
                Filter += " AND (Player_Type.IdPlayer_Type_Group = " + ((byte)this.TypePlayerGroup.Value) + " ";
                // The second group is skipped when it equals the enum's default (zero) value.
                if (TypePlayerGroupOR.HasValue && TypePlayerGroupOR.Value != default(TypePlayerGroup)) {
                    Filter += " OR Player_Type.IdPlayer_Type_Group = " + ((byte)TypePlayerGroupOR.Value) + " ";
                }
                Filter += ") ";
            }
            if (ShortListIdTeam.HasValue) {
                Filter += " AND TableTeamShortList.IdTeam = " + ShortListIdTeam;
            }
            if (ScoutIdTeam.HasValue) {
                if (ScoutIdTeamDiff.HasValue == false) {
                    Filter += " AND TableTeamScout.IdTeam = " + ScoutIdTeam + " ";
                } else {
                    // The not-equal form also keeps rows with no scout team, because in SQL a
                    // plain != drops rows whose IdTeam is NULL.
                    Filter += " AND (TableTeamScout.IdTeam is null OR TableTeamScout.IdTeam != " + ScoutIdTeam + ") ";
                }
            }
            if (this.PlayerTeamId.HasValue) {
                if (this.PlayerTeamIdDiff.HasValue == false) {
                    Filter += " AND TablePlayer.IdTeam = " + this.PlayerTeamId + " ";
                } else {
                    Filter += " AND (TablePlayer.IdTeam is null OR TablePlayer.IdTeam != " + this.PlayerTeamId + ") ";
                }
            }
            if (this.IsTransfer.HasValue) {
                // The inner HasValue test always passes here, so the clause is IsOffer = 1 for
                // true and 0 for false.
                Filter += " AND (TableTransfert.IsOffer = " + ((this.IsTransfer.HasValue && this.IsTransfer.Value) ? "1" : "0") + ")";
            }
            if (this.EndSeason.HasValue) {
                Filter += " AND TableContract.EndSeason = " + this.EndSeason + " ";
            }
            if (this.IdTeamDraftList.HasValue) {
                Filter += " AND InfoDraftTeamPlayer.IdTeam = " + this.IdTeamDraftList;
            }
            if (this.PlayerTypeLeague.HasValue) {
                if (this.PlayerTypeLeagueIsDiff.HasValue == false) {
                    Filter += " AND TablePlayer.TypeLeague = " + this.PlayerTypeLeague + " ";
                } else {
                    Filter += " AND (TablePlayer.TypeLeague is null OR TablePlayer.TypeLeague != " + this.PlayerTypeLeague + ") ";
                }
            }
            if (this.Scouted != null) {
                if (ScoutedDiff.HasValue == false) {
                    Filter += " AND TableTeamScout.Scouted = " + Scouted + " ";
                } else {
                    // Unlike the other not-equal branches, this one has no IS NULL alternative, so
                    // rows with a null Scouted are excluded.
                    Filter += " AND TableTeamScout.Scouted != " + Scouted + " ";
                }
            }
            return Filter;
        }
    }
}

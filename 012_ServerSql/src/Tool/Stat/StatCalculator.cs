/*
 * Turns a flat collection of recorded game actions into football statistics for players and teams.
 * Each item carries a StatTypeIA category and a numeric ValueIA. GetList filters the collection by
 * category, and GetCount, GetSum and GetMax reduce that filtered list, each caching its result per
 * TypeStat in a private dictionary. Many named properties for passing, receiving, rushing,
 * blocking, punting, kicking, defense, field-goal distance bands and team totals are built from
 * those helpers and the rounding division helpers. Display lists of PropertieDescriptor
 * label/value pairs are then assembled from the properties by stat group or by player type.
 * Results are computed on first read and kept for the life of the instance, so changes to the
 * collection after that first read are not reflected.
 */
namespace Server.Sql.Tool.Stat {
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Build one instance for each set of actions to summarize, such as one player, one team or
	/// several teams together. The only members read from the items are StatTypeIA and ValueIA,
	/// which the constraint on T supplies.
	/// </summary>
	public class StatCalculator<T> where T : IStatType {
		/// <summary>
		/// Number of leading OffTeamStat entries that OffTeamStatPerMatch rounds to whole numbers;
		/// entries from this index on keep one decimal.
		/// </summary>
		private const int _statWithNoDecimalCount = 4;
		/// <summary>
		/// Backing store for Stat_Design. Because it is a static field in a generic class, each
		/// closed type StatCalculator&lt;T&gt; has its own copy, shared by every instance of that
		/// closed type.
		/// </summary>
		public static List<PropertieDescriptor> _stat_Design;
		/// <summary>
		/// This and the following List fields cache display lists. Each stays null until its
		/// property is first read, is then filled from the current stat values, and is returned as
		/// the same instance on every later read. A caller that edits a returned list therefore
		/// changes what later callers see.
		/// </summary>
		List<PropertieDescriptor> _Stat_StatGroup_Passing;
		List<PropertieDescriptor> _Stat_StatGroup_Receiving;
		List<PropertieDescriptor> _Stat_StatGroup_Kicking;
		List<PropertieDescriptor> _Stat_StatGroup_Defense;
		List<PropertieDescriptor> _Stat_StatGroup_Blocking;
		List<string> _StatTeamList;
		/// <summary>
		/// Team totals and per-match averages. The per-match lists are filled on the first call of
		/// OffTeamStatPerMatch or DefTeamStatPerMatch.
		/// </summary>
		List<float> _OffTeamStat;
		List<float> _DefTeamStat;
		List<float> _OffTeamStatPerMatch;
		List<float> _DefTeamStatPerMatch;
		List<PropertieDescriptor> _Stat_Passing;
		List<PropertieDescriptor> _Stat_Receiving;
		List<PropertieDescriptor> _Stat_Kicking;
		List<PropertieDescriptor> _Stat_Defense;
		List<PropertieDescriptor> _Stat_Sck;
		List<PropertieDescriptor> _Stat_Blocking;
		List<PropertieDescriptor> _Stat_Punt;
		List<PropertieDescriptor> _Stat_PuntReturn;
		List<PropertieDescriptor> _Stat_KickOffReturn;
		List<PropertieDescriptor> _Stat_Interception;
		List<PropertieDescriptor> _Stat_FG;
		/// <summary>
		/// Source actions, kept exactly as passed to the constructor. GetList enumerates it once
		/// for each distinct TypeStat requested, so a deferred query behind it runs once per type.
		/// </summary>
		public IEnumerable<T> Collection { get; private set; }

		/// <summary>
		/// Description : Main statisitic. Use for the design of the base stat layout
		/// </summary>
		public static List<PropertieDescriptor> Stat_Design { get {
			// Created on the first read and never rebuilt. Unlike the other lists, it holds fixed
			// numbers rather than values taken from Collection.
			if (_stat_Design == null) {
				_stat_Design = new List<PropertieDescriptor> {
					new PropertieDescriptor("CP/AT", 12), 
					new PropertieDescriptor("YDS", 10), 
					new PropertieDescriptor("TD", 25), 
					new PropertieDescriptor("INT", 20)
				};
			}
			return _stat_Design;
		} }

		#region Stat_StatGroup_<TYPE> (Stat Per Type)

		/// <summary>
		/// Decides whether the actions hold anything worth showing for a group. The six main groups
		/// use the Is* flags; the other groups need a positive count of their defining action. Any
		/// group not listed, such as FAKE, yields false.
		/// </summary>
		public bool IsQualified(SqlStatGroup type) {
			switch (type) {
				case SqlStatGroup.PASSING:
					return IsPassing;
				case SqlStatGroup.RECEIVING:
					return IsReceiving;
				case SqlStatGroup.RUSHING:
					return IsRushing;
				case SqlStatGroup.KICKING:
					return IsKicking;
				case SqlStatGroup.DEFENSE:
					return IsDefense;
				case SqlStatGroup.BLOCKING:
					return IsBlocking;
				case SqlStatGroup.PUNT:
					return P_Punts > 0;
				case SqlStatGroup.PUNT_RETURN:
					return P_PReturn > 0;
				case SqlStatGroup.INTERCEPTION:
					return Interception > 0;
				case SqlStatGroup.FIELD_GOAL:
					return FG_ATT > 0;
				case SqlStatGroup.KICKOFF_RETURN:
					return K_KOFF_R_ATT > 0;
				case SqlStatGroup.SACK:
					return SCK > 0;
			}
			return false;
		}

		/// <summary>
		/// Same test for the smaller StatGroup enum. Groups other than the six listed, FAKE
		/// included, yield false.
		/// </summary>
		public bool IsQualified(StatGroup type) {
			switch (type) {
				case StatGroup.PASSING:
					return IsPassing;
				case StatGroup.RECEIVING:
					return IsReceiving;
				case StatGroup.RUSHING:
					return IsRushing;
				case StatGroup.KICKING:
					return IsKicking;
				case StatGroup.DEFENSE:
					return IsDefense;
				case StatGroup.BLOCKING:
					return IsBlocking;
			}
			return false;
		}

		/// <summary>
		/// Team-level lists for a StatGroup. FAKE returns the static Stat_Design. An unlisted group
		/// gets a fresh empty list, so the caller never receives null.
		/// </summary>
		public List<PropertieDescriptor> GetStatByType(StatGroup type) {
			switch (type) {
				case StatGroup.FAKE:
					return Stat_Design;
				case StatGroup.PASSING:
					return Stat_StatGroup_Passing;
				case StatGroup.RECEIVING:
					return Stat_StatGroup_Receiving;
				case StatGroup.RUSHING:
					return Stat_StatGroup_Rushing;
				case StatGroup.KICKING:
					return Stat_StatGroup_Kicking;
				case StatGroup.DEFENSE:
					return Stat_StatGroup_Defense;
				case StatGroup.BLOCKING:
					return Stat_StatGroup_Blocking;
			}
			return new List<PropertieDescriptor>();
		}

		/// <summary>
		/// One volume figure per group: pass attempts, receptions, carries, field-goal attempts,
		/// tackles made plus sacks, or successful blocks. Any other group gives 0. The SqlStatGroup
		/// overload returns the same figures for the same six groups.
		/// </summary>
		public float GetComparaisonValue(StatGroup type) {
			switch (type) {
				case StatGroup.PASSING:
					return Qb_ATT;
				case StatGroup.RECEIVING:
					return TeWr_REC;
				case StatGroup.RUSHING:
					return RbFbHb_CAR;
				case StatGroup.KICKING:
					return K_FGAtt;
				case StatGroup.DEFENSE:
					return TCKL + SCK;
				case StatGroup.BLOCKING:
					return BlockRushOK + BlockPassOK;
			}
			return 0;
		}

		/// <summary>
		/// Description : Return in the UI the actual passing stat of a team (based on a stat group because based on the a type of player)
		/// </summary>
		public List<PropertieDescriptor> Stat_StatGroup_Passing {
			// Four columns: completions/attempts as text (for example "20/30"), passing yards
			// truncated to an int, touchdowns and interceptions.
			get {
				if (_Stat_StatGroup_Passing == null) {
					List<PropertieDescriptor> list = new List<PropertieDescriptor>();
					list.Add(new PropertieDescriptor("CP/AT", string.Format("{0}/{1}", Qb_COMP, Qb_ATT)));
					list.Add(new PropertieDescriptor("YDS", (int)Qb_YDS));
					list.Add(new PropertieDescriptor("TD", Qb_TDS));
					list.Add(new PropertieDescriptor("INT", Qb_INT));
					_Stat_StatGroup_Passing = list;
				}
				return _Stat_StatGroup_Passing;
			}
		}

		/// <summary>
		/// Description : Return in the UI the actual receiving stat of a team (based on a stat group because based on the a type of player)
		/// </summary>
		public List<PropertieDescriptor> Stat_StatGroup_Receiving {
			// The YDS and LG values are cast to int, which drops the decimal that GetSum and
			// GetMax keep.
			get {
				if (_Stat_StatGroup_Receiving == null) {
					List<PropertieDescriptor> list = new List<PropertieDescriptor>();
					list.Add(new PropertieDescriptor("REC", TeWr_REC));
					list.Add(new PropertieDescriptor("YDS", (int)TeWr_YDS_REC));
					list.Add(new PropertieDescriptor("TD", TeWr_TDS));
					list.Add(new PropertieDescriptor("LG", (int)TeWr_YDS_REC_LG));
					_Stat_StatGroup_Receiving = list;
				}
				return _Stat_StatGroup_Receiving;
			}
		}

		/// <summary>
		/// Description : Return in the UI the actual rushing stat of a team (based on a stat group because based on the a type of player)
		/// </summary>
		public List<PropertieDescriptor> Stat_StatGroup_Rushing {
			// Unlike the other group lists, this one is not cached and a new list is built on
			// every read. The values still come from the cached counts and sums, so repeated reads
			// stay cheap and give equal numbers.
			get {
				var listPropertieDescriptor = new List<PropertieDescriptor>();
				listPropertieDescriptor.Add(new PropertieDescriptor("ATT", RbFbHb_CAR));
				listPropertieDescriptor.Add(new PropertieDescriptor("YDS", (int)RbFbHb_YDS));
				listPropertieDescriptor.Add(new PropertieDescriptor("TD", RbFbHb_TDS));
				listPropertieDescriptor.Add(new PropertieDescriptor("LG", (int)RbFbHb_YDS_LG));
				return listPropertieDescriptor;
			}
		}

		/// <summary>
		/// Description : Return in the UI the actual kicking stat of a team (based on a stat group because based on the a type of player)
		/// </summary>
		public List<PropertieDescriptor> Stat_StatGroup_Kicking {
			// LG here is K_LNG, the largest KICKOFF_YDS value, truncated by the int cast. FG and
			// XP are made/attempted strings, for example "3/4".
			get {
				if (_Stat_StatGroup_Kicking == null) {
					List<PropertieDescriptor> list = new List<PropertieDescriptor>();
					list.Add(new PropertieDescriptor("FG", string.Format("{0}/{1}", K_FGGoal, K_FGAtt)));
					list.Add(new PropertieDescriptor("LG", (int)K_LNG));
					list.Add(new PropertieDescriptor("XP", string.Format("{0}/{1}", K_XP_Com, K_XP_Att)));
					list.Add(new PropertieDescriptor("PTS", (int)K_PTC));
					_Stat_StatGroup_Kicking = list;
				}
				return _Stat_StatGroup_Kicking;
			}
		}

		/// <summary>
		/// Description : Return in the UI the actual defense stat of a team (based on a stat group because based on the a type of player)
		/// </summary>
		public List<PropertieDescriptor> Stat_StatGroup_Defense {
			// Df/Int joins the counts of INTERCEPTION_PDEF and INTERCEPTION_PASS actions into one
			// string, for example "5/2".
			get {
				if (_Stat_StatGroup_Defense == null) {
					List<PropertieDescriptor> list = new List<PropertieDescriptor>();
					list.Add(new PropertieDescriptor("T", TCKL));
					list.Add(new PropertieDescriptor("SCK", SCK));
					list.Add(new PropertieDescriptor("Df/Int", string.Format("{0}/{1}", Deflected, Interception)));
					list.Add(new PropertieDescriptor("FF", TFFum));
					_Stat_StatGroup_Defense = list;
				}
				return _Stat_StatGroup_Defense;
			}
		}

		/// <summary>
		/// Description : Return in the UI the actual blocking stat of a team (based on a stat group because based on the a type of player)
		/// </summary>
		public List<PropertieDescriptor> Stat_StatGroup_Blocking {
			// BlockPassAvg and BlockRushAvg are already rounded to one decimal by DivideSecure, so
			// these percentages move in steps of about ten. Here they stay floats, while
			// Stat_Blocking casts them to int.
			get {
				if (_Stat_StatGroup_Blocking == null) {
					List<PropertieDescriptor> list = new List<PropertieDescriptor>();
					list.Add(new PropertieDescriptor("%PB", BlockPassAvg * 100));
					list.Add(new PropertieDescriptor("%RB", BlockRushAvg * 100));
					_Stat_StatGroup_Blocking = list;
				}
				return _Stat_StatGroup_Blocking;
			}
		}

		/// <summary>
		/// Returns the single number used as the ranking criterion for each SqlStatGroup, mostly a
		/// yardage total or an action count. The kicking group uses average kickoff distance
		/// instead. Unlisted groups give 0.
		/// </summary>
		public float GetRanckingCriteria(SqlStatGroup type) {
			switch (type) {
				case SqlStatGroup.PASSING:
					return Qb_YDS;
				case SqlStatGroup.RECEIVING:
					return TeWr_YDS_REC;
				case SqlStatGroup.RUSHING:
					return RbFbHb_YDS;
				case SqlStatGroup.KICKING:
					return K_KOFF_AVG;
				case SqlStatGroup.DEFENSE:
					return TCKL;
				case SqlStatGroup.BLOCKING:
					return BlockRushOK + BlockPassOK;
				case SqlStatGroup.PUNT:
					return P_Punts;
				case SqlStatGroup.PUNT_RETURN:
					return P_PReturn;
				case SqlStatGroup.INTERCEPTION:
					return Interception;
				case SqlStatGroup.FIELD_GOAL:
					return FG_ATT;
				case SqlStatGroup.KICKOFF_RETURN:
					return K_KOFF_R_ATT;
				case SqlStatGroup.SACK:
					return SCK;
			}
			return 0;
		}
		#endregion
		#region OFFENSE AND DEFENSE NOT PERSONNEL
		/// <summary>
		/// Description : Return in the UI the actual sum and moyenne of the team stat (based on a stat group several team)
		/// </summary>
		public List<string> StatTeamList {
			// Nine strings for a team summary in a fixed order. The list carries no labels, so
			// each value is identified only by its position. Hyphenated entries pack several
			// values; for example, 20 completions, 30 attempts, 1 interception and an average of
			// 8.3 become "20-30-1-8.3".
			get {
				if (_StatTeamList == null) {
					_StatTeamList = new List<string>();
					_StatTeamList.Add(TotalNetYard.ToString());
					_StatTeamList.Add(string.Format("{0}-{1}", OffensivePlay_Total, OffensivePlay_AVG));
					_StatTeamList.Add(RbFbHb_YDS.ToString());
					_StatTeamList.Add(string.Format("{0}-{1}", RbFbHb_CAR, RbFbHb_AVG));
					_StatTeamList.Add(Qb_YDS.ToString());
					_StatTeamList.Add(string.Format("{0}-{1}-{2}-{3}", Qb_COMP, Qb_ATT, Qb_INT, Qb_AVG));
					_StatTeamList.Add(SackSuffered.ToString());
					// This entry puts field-goal attempts before made goals, the reverse of the
					// made/attempt order used in the kicking lists.
					_StatTeamList.Add(string.Format("{0} - {1}", FG_ATT, K_FGGoal));
					_StatTeamList.Add(Total_TD.ToString());
				}
				return _StatTeamList;
			}
		}

		/// <summary>
		/// Description : Return in the UI the actual sum of the Off team stat 
		/// </summary>
		public List<float> OffTeamStat {
			// Six totals in a fixed order. OffTeamStatPerMatch depends on this order, because it
			// rounds the first four entries to whole numbers.
			get {
				if (_OffTeamStat == null) {
					_OffTeamStat = new List<float>();
					_OffTeamStat.Add(Total_Points);
					_OffTeamStat.Add(TotalNetYard);
					_OffTeamStat.Add(Qb_YDS);
					_OffTeamStat.Add(RbFbHb_YDS);
					_OffTeamStat.Add(InRedZone);
					_OffTeamStat.Add(InRedZone_TD);
				}
				return _OffTeamStat;
			}
		}

		/// <summary>
		/// Description : Return in the UI the actual sum of the Def team stat 
		/// </summary>
		public List<float> DefTeamStat {
			// Two totals: sacks made and turnovers gained, where turnovers are fumble recoveries
			// plus interceptions.
			get {
				if (_DefTeamStat == null) {
					_DefTeamStat = new List<float>();
					_DefTeamStat.Add(SCK);
					_DefTeamStat.Add(TurnOver);
				}
				return _DefTeamStat;
			}
		}

		/// <summary>
		/// Description : Return in the UI the actual average of the OFF team stat
		/// </summary>
		public List<float> OffTeamStatPerMatch(int matchCount) {
			// The list is built only on the first call, so the matchCount passed then fixes the
			// result; later calls return the cached list whatever their argument. With matchCount
			// 3, Total_Points 75 at index 0 becomes 25, while InRedZone 7 at index 4 becomes 2.3.
			// A matchCount of 0 or less yields six zeros.
			if (_OffTeamStatPerMatch == null) {
				_OffTeamStatPerMatch = new List<float>();
				int index = 0;
				foreach (float item in OffTeamStat) {
					if (matchCount > 0) {
						if (index < _statWithNoDecimalCount)
							_OffTeamStatPerMatch.Add(Round(item / matchCount, 0));
						else
							_OffTeamStatPerMatch.Add(Round(item / matchCount));
					}
					else {
						_OffTeamStatPerMatch.Add(0);
					}

					index++;
				}
			}
			return _OffTeamStatPerMatch;
		}

		/// <summary>
		/// Description : Return in the UI the actual average of the DEF team stat
		/// </summary>
		public List<float> DefTeamStatPerMatch(int matchCount) {
			// Same caching rule as OffTeamStatPerMatch, but both entries keep one decimal; for
			// example, 5 sacks over 3 matches gives 1.7. A matchCount of 0 or less yields two
			// zeros.
			if (_DefTeamStatPerMatch == null) {
				_DefTeamStatPerMatch = new List<float>();
				foreach (float item in DefTeamStat) {
					if (matchCount > 0)
						_DefTeamStatPerMatch.Add(Round(item / matchCount));
					else {
						_DefTeamStatPerMatch.Add(0);
					}
				}
			}
			return _DefTeamStatPerMatch;
		}

		#region Boolean taker
		/// <summary>
		/// Each flag is true when there is at least one action of the group's defining kind.
		/// IsQualified reuses these flags for the six main groups.
		/// </summary>
		public bool IsPassing {
			get {
				return Qb_ATT > 0;
			}
		} public bool IsReceiving {
			get {
				return TeWr_REC > 0;
			}
		}
		public bool IsRushing {
			get {
				return RbFbHb_CAR > 0;
			}
		}
		public bool IsKicking {
			get {
				// Field-goal and extra-point attempts are counted together, so a kicker with only
				// extra points still qualifies.
				return K_FGAtt + K_XP_Att > 0;
			}
		}
		public bool IsDefense {
			get {
				// Any one of tackles made, sacks or interceptions is enough. Missed tackles alone
				// do not qualify, because TCKL counts only TACKLE actions whose value is 1.
				return TCKL > 0 || SCK > 0 || Interception > 0;
			}
		}
		public bool IsSack {
			get {
				return SCK > 0;
			}
		}
		public bool IsBlocking {
			get {
				return BlockRushOK > 0 || BlockPassOK > 0;
			}
		}

		#endregion
		#endregion
		#region PERSONNEL

		/// <summary>
		/// Description : Get the player type and call the list of stat for the player view
		/// </summary>
		public List<PropertieDescriptor> GetStatByPlayerType(Player_Type type) {
			// Maps a position to its per-player list. Any position not listed falls through to the
			// defensive list.
			switch (type) {
				case Player_Type.QB:
					return GetStatByType(SqlStatGroup.PASSING);
				case Player_Type.WR:
				case Player_Type.TE:
					return GetStatByType(SqlStatGroup.RECEIVING);
				case Player_Type.HB:
				case Player_Type.FB:
					// Half and full backs get receiving, rushing and punt-return columns joined by
					// Union, which drops elements that compare equal under PropertieDescriptor's
					// equality. The result is copied into a new list, so editing it leaves the
					// cached source lists unchanged.
					return GetStatByType(SqlStatGroup.RECEIVING).Union(GetStatByType(SqlStatGroup.RUSHING)).Union(GetStatByType(SqlStatGroup.PUNT_RETURN)).ToList();
				case Player_Type.C:
				case Player_Type.G:
				case Player_Type.T:
					return GetStatByType(SqlStatGroup.BLOCKING);
				case Player_Type.P:
					return GetStatByType(SqlStatGroup.PUNT);
				case Player_Type.K:
					return GetStatByType(SqlStatGroup.KICKING);
				default:
					return GetStatByType(SqlStatGroup.DEFENSE);
			}
		}

		/// <summary>
		/// Per-player lists by SqlStatGroup. FAKE gives the static Stat_Design, and unlisted groups
		/// get a new empty list.
		/// </summary>
		public List<PropertieDescriptor> GetStatByType(SqlStatGroup type) {
			switch (type) {
				case SqlStatGroup.FAKE:
					return Stat_Design;
				case SqlStatGroup.PASSING:
					return Stat_Passing;
				case SqlStatGroup.RECEIVING:
					return Stat_Receiving;
				case SqlStatGroup.RUSHING:
					return Stat_Rushing;
				case SqlStatGroup.KICKING:
					return Stat_Kicking;
				case SqlStatGroup.DEFENSE:
					return Stat_Defense;
				case SqlStatGroup.BLOCKING:
					return Stat_Blocking;
				case SqlStatGroup.PUNT:
					return Stat_Punt;
				case SqlStatGroup.PUNT_RETURN:
					return Stat_PuntReturn;
				case SqlStatGroup.INTERCEPTION:
					return Stat_Interception;
				case SqlStatGroup.FIELD_GOAL:
					return Stat_FG;
				case SqlStatGroup.KICKOFF_RETURN:
					return Stat_KickOffReturn;
				case SqlStatGroup.SACK:
					return Stat_Sck;
			}
			return new List<PropertieDescriptor>();
		}

		public float GetComparaisonValue(SqlStatGroup type) {
			switch (type) {
				case SqlStatGroup.PASSING:
					return Qb_ATT;
				case SqlStatGroup.RECEIVING:
					return TeWr_REC;
				case SqlStatGroup.RUSHING:
					return RbFbHb_CAR;
				case SqlStatGroup.KICKING:
					return K_FGAtt;
				case SqlStatGroup.DEFENSE:
					return TCKL + SCK;
				case SqlStatGroup.BLOCKING:
					return BlockRushOK + BlockPassOK;
			}
			return 0;
		}

		/// <summary>
		/// Description : Passing stat
		/// </summary>
		public List<PropertieDescriptor> Stat_Passing {
			// Fourteen columns. The percentages come from GetPercentage as whole numbers, Rating
			// is Qb_RTG, and Lost/Sck divides the summed sack losses by the number of sacks to one
			// decimal, giving 0 when there were no sacks.
			get {
				if (_Stat_Passing == null) {
					List<PropertieDescriptor> list = new List<PropertieDescriptor>();
					list.Add(new PropertieDescriptor("CP/ATT", string.Format("{0}/{1}", Qb_COMP, Qb_ATT)));
					list.Add(new PropertieDescriptor("CP %", Qb_PTC));
					list.Add(new PropertieDescriptor("YDS", System.Math.Round(Qb_YDS, 0)));
					// Qb_ATT is an int but Qb_YDS is a float, so the division is floating point;
					// with no attempts it yields 0.
					list.Add(new PropertieDescriptor("YDS/ATT", System.Math.Round(DivideSecure(Qb_YDS, Qb_ATT, 0), 0)));
					list.Add(new PropertieDescriptor("TD/ATT", string.Format("{0}/{1}", Qb_TDS, Qb_ATT)));
					list.Add(new PropertieDescriptor("TD %", Qb_PTDS));
					list.Add(new PropertieDescriptor("INT", Qb_INT));
					list.Add(new PropertieDescriptor("INT %", Qb_PINT));
					list.Add(new PropertieDescriptor("Lg", Qb_LG));
					list.Add(new PropertieDescriptor("Sck", SackSuffered));
					list.Add(new PropertieDescriptor("Lost/Sck", DivideSecure(SackSuffered_Loose, SackSuffered)));
					list.Add(new PropertieDescriptor("Rating", Qb_RTG));
					list.Add(new PropertieDescriptor("20+", Qb_20P));
					list.Add(new PropertieDescriptor("40+", Qb_40P));
					_Stat_Passing = list;
				}
				return _Stat_Passing;
			}
		}

		/// <summary>
		/// Description : Receiving stat
		/// </summary>
		public List<PropertieDescriptor> Stat_Receiving {
			// Yards and the longest gain are rounded to whole yards for display, while the
			// underlying sums keep one decimal.
			get {
				if (_Stat_Receiving == null) {
					List<PropertieDescriptor> list = new List<PropertieDescriptor>();
					list.Add(new PropertieDescriptor("REC", TeWr_REC));
					list.Add(new PropertieDescriptor("YDS", Math.Round(TeWr_YDS_REC, 0)));
					// With no receptions this gives 0, like TeWr_AVG.
					list.Add(new PropertieDescriptor("YDS/Rec", Math.Round(DivideSecure(TeWr_YDS_REC, TeWr_REC), 1)));
					list.Add(new PropertieDescriptor("TD", TeWr_TDS));
					list.Add(new PropertieDescriptor("Long", System.Math.Round(TeWr_YDS_REC_LG, 0)));
					_Stat_Receiving = list;
				}
				return _Stat_Receiving;
			}
		}

		/// <summary>
		/// Description : Rushing stat
		/// </summary>
		public List<PropertieDescriptor> Stat_Rushing {
			// Not cached, so a new list is built on each read. For YDS/Att, 95 yards on 20 carries
			// gives 4.75, which DivideSecure rounds half-to-even to 4.8; the outer round leaves it
			// at 4.8.
			get {
				return new List<PropertieDescriptor>() {
					new PropertieDescriptor("ATT", RbFbHb_CAR),
					new PropertieDescriptor("YDS", Math.Round(RbFbHb_YDS, 0)),
					new PropertieDescriptor("YDS/Att", Math.Round(DivideSecure(RbFbHb_YDS, RbFbHb_CAR), 1)), 
					new PropertieDescriptor("Long", Math.Round(RbFbHb_YDS_LG, 0)), 
					new PropertieDescriptor("TD", RbFbHb_TDS)
				};
			}
		}

		/// <summary>
		/// Description : Kicking stat
		/// </summary>
		public List<PropertieDescriptor> Stat_Kicking {
			// Two LG columns appear. The first is the longest FIELD_GOAL_YDS value; the second is
			// the longest kickoff rounded to whole yards. PTS is the summed value of SCORE_FG and
			// SCORE_XP actions.
			get {
				if (_Stat_Kicking == null) {
					List<PropertieDescriptor> list = new List<PropertieDescriptor>();
					list.Add(new PropertieDescriptor("FG", string.Format("{0}/{1}", K_FGGoal, K_FGAtt)));
					list.Add(new PropertieDescriptor("LG", K_FG_LG));
					list.Add(new PropertieDescriptor("KO", K_KOFF_ATT));
					list.Add(new PropertieDescriptor("KO AVG", K_KOFF_AVG));
					list.Add(new PropertieDescriptor("LG", Math.Round(K_LNG, 0)));
					list.Add(new PropertieDescriptor("EZ", K_KOFF_InEndZone));
					list.Add(new PropertieDescriptor("XP", string.Format("{0}/{1}", K_XP_Com, K_XP_Att)));
					list.Add(new PropertieDescriptor("PTS", K_PTC));
					_Stat_Kicking = list;
				}
				return _Stat_Kicking;
			}
		}

		/// <summary>
		/// Description : Defensive stat
		/// </summary>
		public List<PropertieDescriptor> Stat_Defense {
			get {
				// Only tackles made and sacks. Interceptions and forced fumbles appear in other
				// lists.
				if (_Stat_Defense == null) {
					List<PropertieDescriptor> list = new List<PropertieDescriptor>();
					list.Add(new PropertieDescriptor("TCKL", TCKL));
					list.Add(new PropertieDescriptor("SCK", SCK));
					_Stat_Defense = list;
				}
				return _Stat_Defense;
			}
		}
		public List<PropertieDescriptor> Stat_Sck {
			get {
				// Single-column list used for the SACK group.
				if (_Stat_Sck == null) {
					List<PropertieDescriptor> list = new List<PropertieDescriptor>();
					list.Add(new PropertieDescriptor("SCK", SCK));
					_Stat_Sck = list;
				}
				return _Stat_Sck;
			}
		}

		/// <summary>
		/// Description : Blocking stat
		/// </summary>
		public List<PropertieDescriptor> Stat_Blocking {
			get {
				// The int casts truncate rather than round, cutting the one-decimal ratio times
				// 100 to a whole number. SCKs is the count of SACK actions.
				if (_Stat_Blocking == null) {
					List<PropertieDescriptor> list = new List<PropertieDescriptor>();
					list.Add(new PropertieDescriptor("%PB", (int)(BlockPassAvg * 100)));
					list.Add(new PropertieDescriptor("%RB", (int)(BlockRushAvg * 100)));
					list.Add(new PropertieDescriptor("SCKs", SCK));
					_Stat_Blocking = list;
				}
				return _Stat_Blocking;
			}
		}

		/// <summary>
		/// Description : Punt stat
		/// </summary>
		public List<PropertieDescriptor> Stat_Punt {
			get {
				// AVG is punt yards per punt in whole yards, and Return is the count of
				// PUNT_R_SUFFERED actions. AVG Net shows P_YARD_NET rounded, which adds the summed
				// PUNT_R_SUFFERED values to the punt yards.
				if (_Stat_Punt == null) {
					List<PropertieDescriptor> list = new List<PropertieDescriptor>();
					list.Add(new PropertieDescriptor("Punts", P_Punts));
					list.Add(new PropertieDescriptor("Yds", Math.Round(P_YARD, 0)));
					list.Add(new PropertieDescriptor("AVG", Math.Round(DivideSecure(P_YARD, P_Punts), 0)));
					list.Add(new PropertieDescriptor("Return", P_R_SUFFERED));
					list.Add(new PropertieDescriptor("AVG Net", Math.Round(P_YARD_NET, 0)));
					list.Add(new PropertieDescriptor("Long", Math.Round(P_LNG, 0)));
					list.Add(new PropertieDescriptor("In20", P_In20));
					_Stat_Punt = list;
				}
				return _Stat_Punt;
			}
		}

		/// <summary>
		/// Description : PuntReturn stat
		/// </summary>
		public List<PropertieDescriptor> Stat_PuntReturn {
			get {
				// Yds/Ret is text joining total return yards and the return count, for example
				// "84/6". Avg is the computed quotient, which is 14 for those numbers.
				if (_Stat_PuntReturn == null) {
					List<PropertieDescriptor> list = new List<PropertieDescriptor>();
					list.Add(new PropertieDescriptor("Returns", P_PReturn));
					list.Add(new PropertieDescriptor("Yds", Math.Round(P_PReturn_YARD, 0)));
					list.Add(new PropertieDescriptor("Yds/Ret", string.Format("{0}/{1}", P_PReturn_YARD, P_PReturn)));
					list.Add(new PropertieDescriptor("Avg", P_PReturn_AVG));
					list.Add(new PropertieDescriptor("Long", Math.Round(P_PReturn_LNG, 0)));
					_Stat_PuntReturn = list;
				}
				return _Stat_PuntReturn;
			}
		}

		/// <summary>
		/// Description : KickOffReturn stat
		/// </summary>
		public List<PropertieDescriptor> Stat_KickOffReturn {
			get {
				// Kickoff returns: the count, plus yards and longest return rounded to whole
				// yards. The average keeps the one decimal given by DivideSecure.
				if (_Stat_KickOffReturn == null) {
					List<PropertieDescriptor> list = new List<PropertieDescriptor>();
					list.Add(new PropertieDescriptor("Returns", K_KOFF_R_ATT));
					list.Add(new PropertieDescriptor("Yds", Math.Round(K_KOFF_R_YDS, 0)));
					list.Add(new PropertieDescriptor("Avg", K_KOFF_R_AVG));
					list.Add(new PropertieDescriptor("Long", Math.Round(K_KOFF_R_LNG, 0)));
					_Stat_KickOffReturn = list;
				}
				return _Stat_KickOffReturn;
			}
		}

		/// <summary>
		/// Description : Interception stat
		/// </summary>
		public List<PropertieDescriptor> Stat_Interception {
			get {
				// Three counts, taken from the INTERCEPTION_PASS, INTERCEPTION_PDEF and
				// SCORE_TD_INT actions.
				if (_Stat_Interception == null) {
					List<PropertieDescriptor> list = new List<PropertieDescriptor>();
					list.Add(new PropertieDescriptor("Int", Interception));
					list.Add(new PropertieDescriptor("Defl", Deflected));
					list.Add(new PropertieDescriptor("TD", Int_TD));
					_Stat_Interception = list;
				}
				return _Stat_Interception;
			}
		}

		/// <summary>
		/// Description : FieldGoal stat
		/// </summary>
		public List<PropertieDescriptor> Stat_FG {
			get {
				// Attempts and misses per distance band. The bands come from the half-open ranges
				// used by GetFGCount_Attempt and GetFGCount_Failed, and each M column counts
				// misses only.
				if (_Stat_FG == null) {
					List<PropertieDescriptor> list = new List<PropertieDescriptor>();
					list.Add(new PropertieDescriptor("Att", FG_ATT));
					list.Add(new PropertieDescriptor("1-19A", FG_A_1_19));
					list.Add(new PropertieDescriptor("1-19M", FG_M_1_19));
					list.Add(new PropertieDescriptor("20-29A", FG_A_20_29));
					list.Add(new PropertieDescriptor("20-29M", FG_M_20_29));
					list.Add(new PropertieDescriptor("30-39A", FG_A_30_39));
					list.Add(new PropertieDescriptor("30-39M", FG_M_30_39));
					list.Add(new PropertieDescriptor("40-49A", FG_A_40_49));
					list.Add(new PropertieDescriptor("40-49M", FG_M_40_49));
					list.Add(new PropertieDescriptor("50+A", FG_A_50P));
					list.Add(new PropertieDescriptor("50+M", FG_M_50P));
					_Stat_FG = list;
				}
				return _Stat_FG;
			}

		}

		/// <summary>
		/// Description : Main Stat by player type
		/// </summary>
		public List<PropertieDescriptor> MainStat(Player_Type type) {
			// Short four-column summary per position, grouped the same way as GetStatByPlayerType.
			// These lists are rebuilt on every read.
			switch (type) {
				case Player_Type.QB:
					return MainStat_QB;
				case Player_Type.WR:
				case Player_Type.TE:
					return MainStat_TeWr;
				case Player_Type.HB:
				case Player_Type.FB:
					return MainStat_RbFbHb;
				case Player_Type.C:
				case Player_Type.G:
				case Player_Type.T:
					return MainStat_CTG;
				case Player_Type.P:
					return MainStat_P;
				case Player_Type.K:
					return MainStat_K;
				default:
					return MainStat_DtDeNtOlbMlbCbSsFs;
			}
		}

		#region QB
		/// <summary>
		/// Attempts are the number of PASSING_ATT actions; the values of those actions are not
		/// used.
		/// </summary>
		public int Qb_ATT { get { return GetCount(TypeStat.PASSING_ATT); } }

		public int Qb_COMP { get { return GetCount(TypeStat.PASSING_COM); } }

		/// <summary>
		/// Description : Passing percentage 
		/// </summary>
		public float Qb_PTC { get { return GetPercentage(Qb_COMP, Qb_ATT); } }

		/// <summary>
		/// Description : QB Passing rating
		/// </summary>
		public float Qb_RTG { 
			get {
				// Each part uses the passer rating formula divided by Qb_ATT; a player with no
				// attempts gets 0.
				if (Qb_ATT <= 0)
					return 0;
				// Example: 20 of 30 for 240 yards, 2 TD and 1 INT gives parts 1.833, 1.25, 1.333
				// and 1.542. Their sum, 5.958, divided by 6 and multiplied by 100 is 99.3 after
				// Round. The parts are not bounded, so a part can fall below 0 or exceed 2.375,
				// and the result has no fixed range.
				var compPart = ((((float)Qb_COMP / (float)Qb_ATT) * 100) - 30) / 20;
				var yardPart = ((Qb_YDS / Qb_ATT) - 3) * 0.25f;
				var tdPart = ((float)Qb_TDS / (float)Qb_ATT) * 20;
				var intPart = 2.375f - (float)(Qb_INT / (float)Qb_ATT) * 25;

				return Round((compPart + yardPart + tdPart + intPart) / 6 * 100);
			} 
		}

		/// <summary>
		/// Description : Separated passing stat
		/// </summary>
		public List<PropertieDescriptor> Qb_PassList { get { return new List<PropertieDescriptor>() { new PropertieDescriptor("Att",Qb_ATT), new PropertieDescriptor("Com",Qb_COMP), new PropertieDescriptor("Ptc",Qb_PTC) }; } }

		public int Qb_TDS { get { return GetCount(TypeStat.PASSING_TD); } }

		/// <summary>
		/// Description : QB percentage of Touchdown thrown
		/// </summary>
		public double Qb_PTDS { get { return GetPercentage(Qb_TDS, Qb_ATT); } }

		/// <summary>
		/// Description : Yards of the completed passes
		/// </summary>
		public float Qb_YDS_PASS { get { return GetSum(TypeStat.PASSING_COM); } }

		/// <summary>
		/// Passing yards sum the values of PASSING_COM_TOT actions. Qb_YDS_PASS sums the separate
		/// PASSING_COM values instead.
		/// </summary>
		public float Qb_YDS { get { return GetSum(TypeStat.PASSING_COM_TOT); } }

		/// <summary>
		/// Yards per attempt to one decimal, or 0 when there are no attempts; 240 yards on 30
		/// attempts gives 8.
		/// </summary>
		public float Qb_AVG { get { return DivideSecure(Qb_YDS, Qb_ATT); } }

		/// <summary>
		/// Longest PASSING_COM_TOT value, rounded to whole yards; 0 when there is none.
		/// </summary>
		public float Qb_LG { get { return Round(GetMax(TypeStat.PASSING_COM_TOT), 0); } }

		/// <summary>
		/// Cache for Qb_20P, filled on the first read. Only values strictly between 20 and 40
		/// count, so a value of exactly 20 or 40 is counted neither here nor by Qb_40P, which needs
		/// more than 40.
		/// </summary>
		float? _Qb_20P;
		/// <summary>
		/// Description : Passing between 20 and 40 yards 
		/// </summary>
		public float Qb_20P { get { return _Qb_20P ?? (_Qb_20P = (float)GetList(TypeStat.PASSING_COM_TOT).Count(sqlFullStatPlayer => (sqlFullStatPlayer.ValueIA > 20) && ((sqlFullStatPlayer.ValueIA) < 40))).Value; } }

		/// <summary>
		/// Same nullable-cache pattern as _Qb_20P.
		/// </summary>
		float? _Qb_40P;
		/// <summary>
		/// Description : Passing over 40 yards
		/// </summary>
		public float Qb_40P { get { return _Qb_40P ?? (_Qb_40P = (float)GetList(TypeStat.PASSING_COM_TOT).Count(sqlFullStatPlayer => ((sqlFullStatPlayer.ValueIA) > 40))).Value; } }

		/// <summary>
		/// PASSING_INTERCEPTED actions carry 1 for an interception and 0 for a deflection. Values
		/// other than these are counted by neither property.
		/// </summary>
		public int Qb_INT { get { return GetList(TypeStat.PASSING_INTERCEPTED).Count(stat => stat.ValueIA == 1); } }

		public int Qb_Deflected { get { return GetList(TypeStat.PASSING_INTERCEPTED).Count(stat => stat.ValueIA == 0); } }

		/// <summary>
		/// Description : Interception percent
		/// </summary>
		public double Qb_PINT { get { return GetPercentage(Qb_INT, Qb_ATT); } }

		/// <summary>
		/// Description : List of the main stat related to the QB position
		/// </summary>
		public List<PropertieDescriptor> MainStat_QB { get { return new List<PropertieDescriptor>() { new PropertieDescriptor("TDS", Qb_TDS), new PropertieDescriptor("INT", Qb_INT), new PropertieDescriptor("YDS", Qb_YDS), new PropertieDescriptor("RTG", Qb_RTG) }; } }
		#endregion

		#region TeWr
		/// <summary>
		/// Receptions are counted from RECEPT_YDS_RUN actions, while receiving yards and the
		/// longest reception use RECEPT_YDS_TOT. TeWr_YDS_RUN sums the RECEPT_YDS_RUN values.
		/// </summary>
		public int TeWr_REC { get { return GetCount(TypeStat.RECEPT_YDS_RUN); } }

		public float TeWr_YDS_RUN { get { return GetSum(TypeStat.RECEPT_YDS_RUN); } }

		public float TeWr_YDS_REC { get { return GetSum(TypeStat.RECEPT_YDS_TOT); } }

		public float TeWr_YDS_REC_LG { get { return GetMax(TypeStat.RECEPT_YDS_TOT); } }

		/// <summary>
		/// Yards per reception to one decimal; for example, 130 yards on 9 catches gives 14.4.
		/// </summary>
		public float TeWr_AVG { get { return DivideSecure(TeWr_YDS_REC, TeWr_REC); } }

		public int TeWr_TDS { get { return GetCount(TypeStat.SCORE_TD_RCV); } }

		/// <summary>
		/// Description : Main stat among player positions TE/WR
		/// </summary>
		public List<PropertieDescriptor> MainStat_TeWr { get { return new List<PropertieDescriptor>() { new PropertieDescriptor("REC", TeWr_REC), new PropertieDescriptor("YDS", TeWr_YDS_REC), new PropertieDescriptor("AVG", TeWr_AVG), new PropertieDescriptor("TDS", TeWr_TDS) }; } }
		#endregion

		#region RbFbHb
		/// <summary>
		/// Carries are RUSH_YDS actions; rushing yards and the longest run are their sum and
		/// maximum.
		/// </summary>
		public int RbFbHb_CAR { get { return GetCount(TypeStat.RUSH_YDS); } }

		public float RbFbHb_YDS { get { return GetSum(TypeStat.RUSH_YDS); } }

		public float RbFbHb_YDS_LG { get { return GetMax(TypeStat.RUSH_YDS); } }

		public float RbFbHb_AVG { get { return DivideSecure(RbFbHb_YDS, RbFbHb_CAR); } }

		public int RbFbHb_TDS { get { return GetCount(TypeStat.SCORE_TD_RUSH); } }

		/// <summary>
		/// Touchdown counts by kind of play, each being the number of its SCORE_TD_* actions.
		/// </summary>
		public int TD_KRET { get { return GetCount(TypeStat.SCORE_TD_KRET); } }

		public int TD_PRET { get { return GetCount(TypeStat.SCORE_TD_PRET); } }

		public int TD_INT { get { return GetCount(TypeStat.SCORE_TD_INT); } }

		public int TD_FUM { get { return GetCount(TypeStat.SCORE_TD_FUM); } }

		public List<PropertieDescriptor> MainStat_RbFbHb { get { return new List<PropertieDescriptor>() { new PropertieDescriptor("CAR", RbFbHb_CAR), new PropertieDescriptor("YDS", RbFbHb_YDS), new PropertieDescriptor("AVG", RbFbHb_AVG), new PropertieDescriptor("TDS", RbFbHb_TDS) }; } }
		#endregion

		#region CTG

		/// <summary>
		/// Games played counts MATCH_PLAYED actions, and games started counts only those whose
		/// value is 1.
		/// </summary>
		public int CTG_G { get { return GetCount(TypeStat.MATCH_PLAYED); } }

		public int CTG_GS { get { return GetList(TypeStat.MATCH_PLAYED).Count(stat => stat.ValueIA == 1); } }

		/// <summary>
		/// Block successes and misses are separate action kinds. The Rec totals add them, so the
		/// Avg ratios are successes over all chances, rounded to one decimal.
		/// </summary>
		public int BlockRushOK { get { return GetCount(TypeStat.BLOCK_R_OK); } }

		/// <summary>
		/// Description : Block Rush Mise
		/// </summary>
		public int BlockRushMiss { get { return GetCount(TypeStat.BLOCK_R_MISS); } }

		/// <summary>
		/// Description : Block Rush Res
		/// </summary>
		public int BlockRushRec { get { return BlockRushOK + BlockRushMiss; } }

		/// <summary>
		/// Description : Block Rush Avg
		/// </summary>
		public float BlockRushAvg { get { return DivideSecure(BlockRushOK, BlockRushRec); } }

		public int BlockPassOK { get { return GetCount(TypeStat.BLOCK_P_OK); } }

		/// <summary>
		/// Description : Block Pass Mise
		/// </summary>
		public int BlockPassMiss { get { return GetCount(TypeStat.BLOCK_P_MISS); } }

		/// <summary>
		/// Description : Block Pass Res
		/// </summary>
		public int BlockPassRec { get { return BlockPassOK + BlockPassMiss; } }

		/// <summary>
		/// Description : Block Pass Avg
		/// </summary>
		public float BlockPassAvg { get { return DivideSecure(BlockPassOK, BlockPassRec); } }

		/// <summary>
		/// Description : Sacks suffered
		/// </summary>
		public int SackSuffered { get { return GetCount(TypeStat.SACK_SUFFERED); } }

		/// <summary>
		/// Description : Sacks suffered with loose measured
		/// </summary>
		public float SackSuffered_Loose { get { return GetSum(TypeStat.SACK_SUFFERED); } }

		/// <summary>
		/// Same value as BlockRushAvg, under the name used by MainStat_CTG.
		/// </summary>
		public float CTG_AvgRBlock { get { return BlockRushAvg; } }

		/// <summary>
		/// Same result as BlockPassAvg, computed from the counts directly. For example, 7 successes
		/// and 3 misses give 0.7, and no chances give 0.
		/// </summary>
		public float CTG_AvgPBlock {
			get {
				float ok = GetCount(TypeStat.BLOCK_P_OK);
				float err = GetCount(TypeStat.BLOCK_P_MISS);

				return DivideSecure(ok, ok + err);
			}
		}

		/// <summary>
		/// Description : Main stat among player position C/G/T
		/// </summary>
		public List<PropertieDescriptor> MainStat_CTG { get { return new List<PropertieDescriptor>() { new PropertieDescriptor("G", CTG_G), new PropertieDescriptor("GS", CTG_GS), new PropertieDescriptor("AVGRB", CTG_AvgRBlock), new PropertieDescriptor("AVGPB", CTG_AvgPBlock) }; } }
		#endregion

		#region P
		/// <summary>
		/// P_Punts counts PUNT actions and P_PReturn counts PUNT_R_YDS actions. Yards, averages and
		/// longest values come from the sums and maxima of those same actions.
		/// </summary>
		public int P_Punts { get { return GetCount(TypeStat.PUNT); } }

		public int P_PReturn { get { return GetCount(TypeStat.PUNT_R_YDS); } }

		public float P_YARD { get { return GetSum(TypeStat.PUNT); } }

		public float P_PReturn_YARD { get { return GetSum(TypeStat.PUNT_R_YDS); } }

		public float P_AVG { get { return DivideSecure(P_YARD, P_Punts); } }

		/// <summary>
		/// Divides P_YARD_NET by the number of punts. P_YARD_NET is the punt yards plus the summed
		/// PUNT_R_SUFFERED values.
		/// </summary>
		public float P_AVG_NET { get { return DivideSecure(P_YARD_NET, P_Punts); } }

		public float P_R_SUFFERED { get { return GetCount(TypeStat.PUNT_R_SUFFERED); } }

		public float P_R_SUFFERED_YARD { get { return GetSum(TypeStat.PUNT_R_SUFFERED); } }

		public float P_YARD_NET { get { return P_YARD + P_R_SUFFERED_YARD; } }

		public float P_PReturn_AVG { get { return DivideSecure(P_PReturn_YARD, P_PReturn); } }

		public float P_PReturn_LNG { get { return GetMax(TypeStat.PUNT_R_YDS); } }

		public float P_LNG { get { return GetMax(TypeStat.PUNT); } }

		public int P_In20 { get { return GetCount(TypeStat.PUNT_IN_20); } }

		/// <summary>
		/// Description : Main stat among player position P
		/// </summary>
		public List<PropertieDescriptor> MainStat_P { get { return new List<PropertieDescriptor>() { new PropertieDescriptor("P", P_Punts), new PropertieDescriptor("AVG", P_AVG), new PropertieDescriptor("LNG", P_LNG), new PropertieDescriptor("IN 20", P_In20) }; } }

		#endregion

		#region K
		/// <summary>
		/// Field-goal attempts add made-kick distances (FIELD_GOAL_YDS) and misses
		/// (FIELD_GOAL_FAILED); FG_ATT repeats the same sum. Made goals for display count SCORE_FG
		/// actions instead.
		/// </summary>
		public int K_FGAtt { get { return GetCount(TypeStat.FIELD_GOAL_YDS) + GetCount(TypeStat.FIELD_GOAL_FAILED); } }

		public int K_FGGoal { get { return GetCount(TypeStat.SCORE_FG); } }

		public float K_FG_LG { get { return GetMax(TypeStat.FIELD_GOAL_YDS); } }

		public float K_FG { get { return GetSum(TypeStat.SCORE_FG); } }

		public float K_XP { get { return GetSum(TypeStat.SCORE_XP); } }

		public int K_XP_Att { get { return GetCount(TypeStat.EXTRA_POINT); } }

		/// <summary>
		/// Extra points made are EXTRA_POINT actions whose value is 1, while attempts count all of
		/// them.
		/// </summary>
		public int K_XP_Com { get { return GetList(TypeStat.EXTRA_POINT).Count(stataction => stataction.ValueIA == 1); } }

		/// <summary>
		/// Kicking points add the values of SCORE_FG and SCORE_XP actions, rather than a count
		/// multiplied by a fixed score.
		/// </summary>
		public float K_PTC { get { return K_FG + K_XP; } }

		/// <summary>
		/// This longest kick is taken from kickoffs. K_FG_LG holds the longest made field goal.
		/// </summary>
		public float K_LNG { get { return GetMax(TypeStat.KICKOFF_YDS); } }

		public int K_KOFF_ATT { get { return GetCount(TypeStat.KICKOFF_YDS); } }

		public float K_KOFF_YDS { get { return GetSum(TypeStat.KICKOFF_YDS); } }

		/// <summary>
		/// Average kickoff distance, which also serves as the KICKING ranking criterion.
		/// </summary>
		public float K_KOFF_AVG { get { return DivideSecure(K_KOFF_YDS, K_KOFF_ATT); } }

		public int K_KOFF_R_ATT { get { return GetCount(TypeStat.KICKOFF_R_YDS); } }

		public float K_KOFF_R_YDS { get { return GetSum(TypeStat.KICKOFF_R_YDS); } }

		public float K_KOFF_R_AVG { get { return DivideSecure(K_KOFF_R_YDS, K_KOFF_R_ATT); } }

		public float K_KOFF_R_LNG { get { return GetMax(TypeStat.KICKOFF_R_YDS); } }

		public int K_KOFF_InEndZone { get { return GetCount(TypeStat.KICKOFF_IN_ENDZONE); } }

		/// <summary>
		/// Description : Main stat among player position K
		/// </summary>
		public List<PropertieDescriptor> MainStat_K { get { return new List<PropertieDescriptor>() { new PropertieDescriptor("FGA", K_FGAtt), new PropertieDescriptor("FGM", K_FGGoal), new PropertieDescriptor("PCT", K_PTC), new PropertieDescriptor("LNG", K_LNG) }; } }

		#endregion

		#region Defensif (sauf P)
		public int TCKL_ATT { get { return GetCount(TypeStat.TACKLE); } }

		/// <summary>
		/// TACKLE actions with value 1 are tackles made and those with value 0 are misses; TCKL_ATT
		/// counts all of them.
		/// </summary>
		public int TCKL { get { return GetList(TypeStat.TACKLE).Count(stat => stat.ValueIA == 1); } }

		public int TCKL_M { get { return GetList(TypeStat.TACKLE).Count(stat => stat.ValueIA == 0); } }

		public int SCK { get { return GetCount(TypeStat.SACK); } }

		/// <summary>
		/// Safeties are SACK actions whose value is 1, so each safety is also counted in SCK.
		/// </summary>
		public int Safety { get { return GetList(TypeStat.SACK).Count(stat => stat.ValueIA == 1); } }

		public int TFFum { get { return GetCount(TypeStat.FUMBLE_FORCED); } }

		public int Interception { get { return GetCount(TypeStat.INTERCEPTION_PASS); } }

		public int Deflected { get { return GetCount(TypeStat.INTERCEPTION_PDEF); } }

		public int Int_TD { get { return GetCount(TypeStat.SCORE_TD_INT); } }
		#endregion

		#region FG

		/// <summary>
		/// Same sum as K_FGAtt. It is used by the field-goal group for its qualification test and
		/// its ranking.
		/// </summary>
		public int FG_ATT { get { return GetCount(TypeStat.FIELD_GOAL_YDS) + GetCount(TypeStat.FIELD_GOAL_FAILED); } }

		/// <summary>
		/// Counts made kicks whose distance lies in the half-open range [min, max). For example, a
		/// 30-yard kick falls in the 30-40 band, not the 20-30 band.
		/// </summary>
		private int GetFGCount_Sucesss(uint min, uint max) {
			return GetList(TypeStat.FIELD_GOAL_YDS).Count(stat => stat.ValueIA >= min && stat.ValueIA < max);
		}

		private int GetFGCount_Failed(uint min, uint max) {
			return GetList(TypeStat.FIELD_GOAL_FAILED).Count(stat => stat.ValueIA >= min && stat.ValueIA < max);
		}

		/// <summary>
		/// Attempts in a band are made kicks plus missed kicks in that band.
		/// </summary>
		private int GetFGCount_Attempt(uint min, uint max) {
			return GetFGCount_Sucesss(min, max) + GetFGCount_Failed(min, max);
		}

		/// <summary>
		/// The bands start at 0 and the 50+ band stops below 1000, so any distance from 0 up to 999
		/// lands in exactly one band.
		/// </summary>
		public int FG_A_1_19 { get { return GetFGCount_Attempt(0, 20); } }

		public int FG_A_20_29 { get { return GetFGCount_Attempt(20, 30); } }

		public int FG_A_30_39 { get { return GetFGCount_Attempt(30, 40); } }

		public int FG_A_40_49 { get { return GetFGCount_Attempt(40, 50); } }

		public int FG_A_50P { get { return GetFGCount_Attempt(50, 1000); } }

		/// <summary>
		/// Misses per band; makes in a band are its attempts minus its misses.
		/// </summary>
		public int FG_M_1_19 { get { return GetFGCount_Failed(0, 20); } }

		public int FG_M_20_29 { get { return GetFGCount_Failed(20, 30); } }

		public int FG_M_30_39 { get { return GetFGCount_Failed(30, 40); } }

		public int FG_M_40_49 { get { return GetFGCount_Failed(40, 50); } }

		public int FG_M_50P { get { return GetFGCount_Failed(50, 1000); } }

		#endregion

		#region Def Stat sans P

		/// <summary>
		/// Description : Main stat among player positions Ligne/Cornerback/Safety
		/// </summary>
		public List<PropertieDescriptor> MainStat_DtDeNtOlbMlbCbSsFs {
			get {
				// Positions not matched by MainStat fall through to these defensive columns.
				return new List<PropertieDescriptor>() { new PropertieDescriptor("TCKL", TCKL), new PropertieDescriptor("SCK", SCK), new PropertieDescriptor("FF", TFFum), new PropertieDescriptor("INT", Interception) };
			}
		}
		#endregion
		#endregion
		#region GENERALE

		/// <summary>
		/// Unlike Total_TD, which counts actions, this sums their values, so each scoring action
		/// adds whatever points its value records.
		/// </summary>
		public float Total_Points {
			get {
				float score = 0;
				// Adds the sums of every TypeStat whose value lies between SCORE_TD_RUSH and
				// SCORE_FG inclusive, so this total depends on the numeric order of the enum;
				// inserting a member inside that range adds it to the points.
				for (int i = (int)TypeStat.SCORE_TD_RUSH; i <= (int)TypeStat.SCORE_FG; i++) {
					score += GetSum((TypeStat)i);
				}

				return score;
			}
		}

		public int Total_TD {
			get {
				int score = 0;
				// Counts every TypeStat from SCORE_TD_RUSH to SCORE_TD_PRET inclusive, so reordering
				// or inserting enum members changes which actions count as touchdowns.
				for (int i = (int)TypeStat.SCORE_TD_RUSH; i <= (int)TypeStat.SCORE_TD_PRET; i++) {
					score += GetCount((TypeStat)i);
				}
				return score;
			}
		}

		/// <summary>
		/// Net yards add passing and rushing totals; sack losses are not subtracted here.
		/// </summary>
		public float TotalNetYard { get { return Qb_YDS + RbFbHb_YDS; } }

		/// <summary>
		/// Plays are pass attempts plus carries, the same figure as OffensivePlay_Total.
		/// </summary>
		public float TotalPlays { get { return Qb_ATT + RbFbHb_CAR; } }

		public float TotalNetAvg { get { return DivideSecure(TotalNetYard, TotalPlays); } }

		public int OffensivePlay_Total { get { return Qb_ATT + RbFbHb_CAR; } }

		/// <summary>
		/// Averages the two per-play averages with equal weight, rather than dividing total yards
		/// by total plays. For example, 8.0 yards per pass and 4.0 per carry give 6.0 whatever the
		/// counts are; TotalNetAvg gives the weighted figure.
		/// </summary>
		public float OffensivePlay_AVG { get { return Round((Qb_AVG + RbFbHb_AVG) / 2); } }

		public int FirstDownCom_Run { get { return GetCount(TypeStat.FIRSTDOWN_RUN); } }

		public int FirstDownCom_Pass { get { return GetCount(TypeStat.FIRSTDOWN_PASS); } }

		public int FirstDownCom_Pen { get { return GetCount(TypeStat.FIRSTDOWN_PENALTY); } }

		public int FirstDownCom_Total { get { return FirstDownCom_Run + FirstDownCom_Pass + FirstDownCom_Pen; } }

		/// <summary>
		/// Conversions are first-down actions of any source whose value is 3. The attempts come
		/// from FIRSTDOWN_ATT actions with the same value.
		/// </summary>
		public int FirstDown_3 { get { return GetList(TypeStat.FIRSTDOWN_RUN).Count(SelectFirstDown_3) + GetList(TypeStat.FIRSTDOWN_PASS).Count(SelectFirstDown_3) + GetList(TypeStat.FIRSTDOWN_PENALTY).Count(SelectFirstDown_3); } }

		public int FirstDown_3_Att { get { return GetList(TypeStat.FIRSTDOWN_ATT).Count(SelectFirstDown_3); } }

		/// <summary>
		/// The rate is kept to three decimals so the percent still has a digit to round. For
		/// example, 4 of 11 gives 0.364 and then 36.
		/// </summary>
		public float FirstDown_3_AVG { get { return DivideSecure(FirstDown_3, FirstDown_3_Att, 3); } }

		public int FirstDown_3_AVG_Percent { get { return (int)Math.Round(FirstDown_3_AVG * 100, 0); } }

		public int FirstDown_4 { get { return GetList(TypeStat.FIRSTDOWN_RUN).Count(SelectFirstDown_4) + GetList(TypeStat.FIRSTDOWN_PASS).Count(SelectFirstDown_4) + GetList(TypeStat.FIRSTDOWN_PENALTY).Count(SelectFirstDown_4); } }

		public int FirstDown_4_Att { get { return GetList(TypeStat.FIRSTDOWN_ATT).Count(SelectFirstDown_4); } }

		public float FirstDown_4_AVG { get { return DivideSecure(FirstDown_4, FirstDown_4_Att, 3); } }

		public int FirstDown_4_AVG_Percent { get { return (int)Math.Round(FirstDown_4_AVG * 100, 0); } }

		private bool SelectFirstDown_3(T stat) {
			return (stat.ValueIA == 3);
		}

		private bool SelectFirstDown_4(T stat) {
			return (stat.ValueIA == 4);
		}

		public float SCORE_ExtraPoint { get { return GetSum(TypeStat.SCORE_2XP); } }

		public int TwoPoint_Att { get { return GetCount(TypeStat.TWO_POINT); } }

		/// <summary>
		/// Two-point tries succeed when the value is 1. Fumbles_Lost uses the same 1/0 flag on
		/// FUMBLE actions.
		/// </summary>
		public int TwoPoint_Comp { get { return GetList(TypeStat.TWO_POINT).Count(stat => stat.ValueIA == 1); } }

		public int Fumbles { get { return GetCount(TypeStat.FUMBLE); } }

		public int Fumbles_Lost { get { return GetList(TypeStat.FUMBLE).Count(stat => stat.ValueIA == 1); } }

		public int FumbleRecovery { get { return GetCount(TypeStat.FUMBLE_RECOVERY); } }

		/// <summary>
		/// Turnovers gained add fumble recoveries and interceptions; DefTeamStat and its per-match
		/// form use this total.
		/// </summary>
		public int TurnOver { get { return FumbleRecovery + Interception; } }

		public int Penalties { get { return GetCount(TypeStat.PENALTY); } }

		public float Penalties_YDS { get { return GetSum(TypeStat.PENALTY); } }

		/// <summary>
		/// Description : In the red zone
		/// </summary>
		public int InRedZone { get { return GetCount(TypeStat.IN_OPPONENT_RED_ZONE); } }

		/// <summary>
		/// Description : In the red zone TD
		/// </summary>
		public int InRedZone_TD { get { return GetCount(TypeStat.RED_ZONE_TD); } }
		#endregion

		#region Private

		/// <summary>
		/// Four caches keyed by TypeStat, filled on first request and never cleared. The count, sum
		/// and max caches are all derived from the list cache.
		/// </summary>
		private Dictionary<TypeStat, List<T>> _typeStatListDic = new Dictionary<TypeStat, List<T>>();
		private Dictionary<TypeStat, float> _typeStatSumDic = new Dictionary<TypeStat, float>();
		private Dictionary<TypeStat, float> _typeStatMaxDic = new Dictionary<TypeStat, float>();
		private Dictionary<TypeStat, int> _typeStatCountDic = new Dictionary<TypeStat, int>();

		/// <summary>
		/// Filters the collection once per TypeStat and copies the matches with ToList, so later
		/// reads of that type do not enumerate Collection again. A null Collection makes the first
		/// call throw.
		/// </summary>
		public List<T> GetList(TypeStat typeStat) {
			if (!_typeStatListDic.ContainsKey(typeStat)) {
				_typeStatListDic.Add(typeStat, Collection.Where(stat => stat.StatTypeIA == typeStat).ToList());
			}
			return _typeStatListDic[typeStat];
		}

		/// <summary>
		/// Number of actions of one type, taken from the cached list's Count.
		/// </summary>
		public int GetCount(TypeStat typeStat) {

			if (!_typeStatCountDic.ContainsKey(typeStat)) {
				_typeStatCountDic.Add(typeStat, GetList(typeStat).Count);
			}
			return _typeStatCountDic[typeStat];
		}

		public float GetSum(TypeStat typeStat) {

			if (!_typeStatSumDic.ContainsKey(typeStat)) {
				// Each sum is rounded to one decimal before caching, so every total built from
				// GetSum carries that rounding.
				_typeStatSumDic.Add(typeStat, (float)Math.Round(GetList(typeStat).Sum(stat => stat.ValueIA), 1));
			}
			return _typeStatSumDic[typeStat];
		}

		public float GetMax(TypeStat typeStat) {
			if (!_typeStatMaxDic.ContainsKey(typeStat)) {
				// The count check makes an empty type report 0 instead of calling Max on an empty
				// list, which throws for non-nullable numbers.
				_typeStatMaxDic.Add(typeStat, (GetCount(typeStat) > 0) ? GetList(typeStat).Max(stat => stat.ValueIA) : 0);
			}
			return _typeStatMaxDic[typeStat];
		}

		/// <summary>
		/// Gives a whole-number percent: the ratio is first rounded to three decimals, then
		/// multiplied by 100 and rounded again. For example, 20 of 30 gives 0.667 and then 67, and
		/// no attempts give 0.
		/// </summary>
		public int GetPercentage(float success, float attempt) {
			return (int)Math.Round(DivideSecure(success, attempt, 3) * 100);
		}

		/// <summary>
		/// Math.Round rounds halves to the even digit by default, so 0.25 becomes 0.2 and 0.75
		/// becomes 0.8.
		/// </summary>
		private float Round(float value) { return (float)Math.Round(value, 1); }

		private float Round(float value, int decimals) { return (float)Math.Round(value, decimals); }

		/// <summary>
		/// Returns 0 when the divisor is zero or negative, and otherwise the quotient to one
		/// decimal; for example, 250 / 30 gives 8.3. Most averages in the class go through this
		/// method or the overload below.
		/// </summary>
		private float DivideSecure(float a, float b) {
			if (b > 0)
				return Round(a / b);
			return 0;
		}

		/// <summary>
		/// Same guard with a chosen number of decimals; GetPercentage and the first-down rates use
		/// three.
		/// </summary>
		private float DivideSecure(float a, float b, int decimals) {
			if (b > 0)
				return Round(a / b, decimals);
			return 0;
		}
		#endregion
		/// <summary>
		/// Stores the collection without copying it. Nothing is computed until a property or method
		/// is first read.
		/// </summary>
		public StatCalculator(IEnumerable<T> collection) {
			Collection = collection;
		}
	}
}

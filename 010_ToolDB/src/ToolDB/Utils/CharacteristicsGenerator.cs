/*
 * Fills a new player's attributes from a set of configurable generators, can replay the player's
 * past years, and drafts a contract. Generate passes each plain, partial and potential field by
 * reference to its generator, then picks up to two skills from the skill table. It then derives
 * affinity from the moral value just generated, so the generators must run before that step.
 * ComputeEvolution sets the player's year and replays growth, fame and suspension rolls year by
 * year for each league tier. ComputeContract takes the contract demand and turns it into a
 * non-offer contract for the player's team, dated now, with zero guarantee and bonus.
 */
#region using

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;

#endregion

namespace ToolDB.Utils
{
    public class CharacteristicsGenerator
    {
        /// <summary>
        /// Number of years counted for a tier the player has fully passed through before reaching
        /// their current one.
        /// </summary>
        private const byte _MAX_YEAR = 4;
        /// <summary>
        /// Size of the per-tier tables; index 0 is never read, and tiers run from 1 to 3.
        /// </summary>
        private const byte _MAX_LEAGUE = 4;
        /// <summary>
        /// Every generator property must be assigned before Generate, which calls each of them on a
        /// non-null reference.
        /// </summary>
        public AttributeGenerator HeightGen { get; set; }
        public AttributeGenerator WeightGen { get; set; }
        public AttributeGenerator MoralGen { get; set; }
        public AttributeGenerator PlaymakerGen { get; set; }
        public AttributeGenerator WorkEthicGen { get; set; }
        public AttributeGenerator LifeStyleGen { get; set; }
        public AttributeGenerator ResistanceGen { get; set; }
        public AttributeGenerator LoyaltyGen { get; set; }
        /// <summary>
        /// Partial generators also fill the matching _Base field.
        /// </summary>
        public AttributePartialGenerator CoordinationGen { get; set; }
        public AttributePartialGenerator IntelligenceGen { get; set; }
        public AttributePartialGenerator DisciplineGen { get; set; }
        public AttributePartialGenerator ArmGen { get; set; }
        public AttributePartialGenerator HandGen { get; set; }
        public AttributePartialGenerator FootGen { get; set; }
        public AttributePartialGenerator KickGen { get; set; }
        /// <summary>
        /// Potential generators fill the value, its _Base and its _Potential; ComputeEvolution
        /// later uses the _Potential field as the growth source.
        /// </summary>
        public AttributePotentialGenerator StrenghtGen { get; set; }
        public AttributePotentialGenerator SpeedGen { get; set; }
        public AttributePotentialGenerator AccelerationGen { get; set; }
        public AttributePotentialGenerator AgilityGen { get; set; }
        public AttributePotentialGenerator JumpingGen { get; set; }
        public AttributePotentialGenerator StaminaGen { get; set; }

        public void Generate(SqlPlayerAllField sqlPlayer, Random rand, SqlHandler sqlHandler)
        {
            HeightGen.GenerateValue(rand, ref sqlPlayer.HeightField);
            WeightGen.GenerateValue(rand, ref sqlPlayer.WeightField);
            MoralGen.GenerateValue(rand, ref sqlPlayer.MoralField);
            PlaymakerGen.GenerateValue(rand, ref sqlPlayer.PlaymakerField);
            WorkEthicGen.GenerateValue(rand, ref sqlPlayer.Work_EthicField);
            LifeStyleGen.GenerateValue(rand, ref sqlPlayer.Life_StyleField);
            ResistanceGen.GenerateValue(rand, ref sqlPlayer.ResistanceField);
            LoyaltyGen.GenerateValue(rand, ref sqlPlayer.LoyaltyField);

            CoordinationGen.GenerateValue(rand, ref sqlPlayer.CoordinationField, ref sqlPlayer.Coordination_Base);
            IntelligenceGen.GenerateValue(rand, ref sqlPlayer.IntelligenceField, ref sqlPlayer.Intelligence_Base);
            DisciplineGen.GenerateValue(rand, ref sqlPlayer.DisciplineField, ref sqlPlayer.Discipline_Base);
            ArmGen.GenerateValue(rand, ref sqlPlayer.ArmField, ref sqlPlayer.Arm_Base);
            HandGen.GenerateValue(rand, ref sqlPlayer.HandField, ref sqlPlayer.Hand_Base);
            FootGen.GenerateValue(rand, ref sqlPlayer.FootField, ref sqlPlayer.Foot_Base);
            KickGen.GenerateValue(rand, ref sqlPlayer.KickField, ref sqlPlayer.Kick_Base);

            StrenghtGen.GenerateValue(rand, ref sqlPlayer.StrenghtField, ref sqlPlayer.Strenght_Base,
                                      ref sqlPlayer.Strenght_Potential);
            SpeedGen.GenerateValue(rand, ref sqlPlayer.SpeedField, ref sqlPlayer.Speed_Base, ref sqlPlayer.Speed_Potential);
            AccelerationGen.GenerateValue(rand, ref sqlPlayer.AccelerationField, ref sqlPlayer.Acceleration_Base,
                                          ref sqlPlayer.Acceleration_Potential);
            AgilityGen.GenerateValue(rand, ref sqlPlayer.AgilityField, ref sqlPlayer.Agility_Base,
                                     ref sqlPlayer.Agility_Potential);
            JumpingGen.GenerateValue(rand, ref sqlPlayer.JumpingField, ref sqlPlayer.Jumping_Base,
                                     ref sqlPlayer.Jumping_Potential);
            StaminaGen.GenerateValue(rand, ref sqlPlayer.StaminaField, ref sqlPlayer.Stamina_Base,
                                     ref sqlPlayer.Stamina_Potential);
            GenerateSkill(rand, ref sqlPlayer.IdSkillOneField, ref sqlPlayer.IdSkillTwoField, sqlPlayer.PlayerType,
                          sqlHandler);

            // Relies on MoralGen having run above: Moral 60 gives 70 and Moral 40 gives 30, so
            // affinity moves away from 50 twice as fast as moral does.
            sqlPlayer.Affinity = (byte) (50 + 2*(sqlPlayer.Moral - 50)).Value;
            sqlPlayer.WeekInjury = 0;
            sqlPlayer.WeekSuspension = 0;
        }

        /// <summary>
        /// Writes zero, one or two skill ids through the ref parameters, loading the full skill
        /// table only when at least one skill is drawn.
        /// </summary>
        private void GenerateSkill(Random rand, ref ulong? skillOne, ref ulong? skillTwo, Player_Type type,
                                   SqlHandler sqlHandler)
        {
            // iDist ranges from 0 to 99: values 91 to 99 (9%) give two skills, 61 to 90 (30%) give
            // one, and the rest give none.
            var iDist = rand.Next(0, 100);
            if (iDist > 90)
            {
                var firstSkill = SqlQuery.Select<SqlDictionarySkill>(new SqlTableSkill(), sqlHandler);

                // A skill matches if it is tied to this player type, or if its type is 0 or
                // negative and not the negation of this type. Example with type 2: ids 2, 0 and -3
                // match, while -2 and 3 do not.
                var skillList =
                    firstSkill.DataList.FindAll(
                        s => (s.IdPlayerType == (int)type) || (s.IdPlayerType <= 0 && s.IdPlayerType != -(int)type));
                var skillOneIndex = rand.Next(0, skillList.Count);
                int skillTwoIndex;
                // Redraws until the second index differs from the first, which needs at least two
                // matching skills in order to finish.
                do
                {
                    skillTwoIndex = rand.Next(0, skillList.Count);
                } while (skillTwoIndex == skillOneIndex);
                skillOne = skillList[skillOneIndex].Id;
                skillTwo = skillList[skillTwoIndex].Id;
                return;
            }

            if (iDist > 60)
            {
                var firstSkill = SqlQuery.Select<SqlDictionarySkill>(new SqlTableSkill(), sqlHandler);
                var skillList =
                    firstSkill.DataList.FindAll(
                        s => (s.IdPlayerType == (int)type) || (s.IdPlayerType <= 0 && s.IdPlayerType != -(int)type));

                // With an empty list, rand.Next(0, 0) returns 0 and the indexer below throws.
                var skillOneIndex = rand.Next(0, skillList.Count);

                skillOne = skillList[skillOneIndex].Id;
                // 0 marks an empty skill slot.
                skillTwo = 0;
                return;
            }

            skillOne = 0;
            skillTwo = 0;
        }

        /// <summary>
        /// Sets Year for the given league and replays each past year tier by tier, adding physical
        /// growth, fame and suspension weeks to the player in place.
        /// </summary>
        public void ComputeEvolution(SqlPlayerAllField sqlPlayer, TypeLeague typeLeague, Random rand)
        {
            // Per-tier counts of years to replay, indexed by tier 1 to 3.
            var tabPromotion = new byte[_MAX_LEAGUE];
            // Per-tier growth rate applied to each potential every year.
            var tabChance = new float[_MAX_LEAGUE];
            tabChance[1] = .025f;
            tabChance[2] = .05f;
            tabChance[3] = .05f;

            #region Promotion

            // Year is the time spent in the starting tier, and each later tier counts _MAX_YEAR.
            // Example: HIGH_SCHOOL with Year 3 replays 3 years in tier 1, then 4 and 4 in tiers 2
            // and 3. Any other league leaves every count at 0, so Year is untouched and nothing
            // evolves.
            switch (typeLeague)
            {
                case TypeLeague.HIGH_SCHOOL:
                    sqlPlayer.Year = (byte) (rand.Next(8) + 1);
                    tabPromotion[1] = sqlPlayer.Year.Value;
                    tabPromotion[2] = _MAX_YEAR;
                    tabPromotion[3] = _MAX_YEAR;
                    break;
                case TypeLeague.UNIVERSITY:
                    sqlPlayer.Year = (byte) (rand.Next(4) + 1);
                    tabPromotion[1] = 0;
                    tabPromotion[2] = sqlPlayer.Year.Value;
                    tabPromotion[3] = _MAX_YEAR;
                    break;
                case TypeLeague.PRO:
                    sqlPlayer.Year = (byte) (rand.Next(4) + 1);
                    tabPromotion[1] = 0;
                    tabPromotion[2] = 0;
                    tabPromotion[3] = sqlPlayer.Year.Value;
                    break;
            }

            #endregion

            #region Evolution

            for (var league = 1; league < _MAX_LEAGUE; league++)
            {
                var nbYears = tabPromotion[league];
                var develop = tabChance[league];
                for (var i = 0; i < nbYears; i++)
                {
                    // Tier 3 adds no physical growth; only the fame and suspension rolls happen
                    // there.
                    if (league != 3)
                    {
                        // Each year adds potential times the tier rate: a potential of 80 gives +2
                        // in tier 1 and +4 in tier 2.
                        sqlPlayer.Strenght +=(float) (sqlPlayer.Strenght_Potential*develop);
                        sqlPlayer.Speed += (float)(sqlPlayer.Speed_Potential * develop);
                        sqlPlayer.Acceleration += (float)(sqlPlayer.Acceleration_Potential * develop);
                        sqlPlayer.Agility += (float) (sqlPlayer.Agility_Potential*develop);
                        sqlPlayer.Jumping += (float) (sqlPlayer.Jumping_Potential*develop);
                        sqlPlayer.Stamina += (float) (sqlPlayer.Stamina_Potential*develop);
                    }
                    // Example: a raw average of 60 gives a threshold of 10, so a roll of 7
                    // succeeds and adds 21 fame, while rolls of 10 or more add nothing.
                    var fame = Tool.Player.Average.GetRawAverage(sqlPlayer)/6f;
                    var alea = rand.Next(100);
                    if (alea < fame)
                        sqlPlayer.Fame += (ushort) ((alea)*3);

                    var exposureRate = rand.Next(100);
                    // With a threshold of 85, rolls of 86 to 99 (14%) add two suspension weeks; a
                    // higher Life_Style raises the threshold and lowers that chance.
                    if (exposureRate > 85 + sqlPlayer.Life_Style/650)
                        sqlPlayer.WeekSuspension += 2;
                }
            }

            #endregion
        }

        /// <summary>
        /// Builds a contract from the demand for this player and season, bound to the player's
        /// world, team and id.
        /// </summary>
        public SqlContract ComputeContract<T>(List<T> sqlPlayerList, SqlPlayer sqlPlayer, Random rand, uint Season, SqlHandler sqlHandler) where T :SqlPlayer
        {
            var c = Tool.Money.Contract.Instance.GetContractDemand(sqlPlayerList, sqlPlayer, Season, 0,null, sqlHandler);
            c.IdWorld = sqlPlayer.IdWorld;
            c.IdTeam = (uint?)sqlPlayer.IdTeam;
            c.IdPlayer = sqlPlayer.Id;
            // The deadline is the current machine time, and bonus and guarantee are cleared, so
            // this contract is not treated as an open offer.
            c.DateLimit = DateTime.Now;
            c.IsOffer = false;
            c.Guarantee = 0;
            c.SigningBonus = 0;
            return c;
        }
    }
}

/*
 * Converts a player row that carries every column into SQL text and back again. GetField and
 * GetTableField list the columns, bare or prefixed with TablePlayer. GetValue writes the insert
 * values in that same order. BindRecord reads a row in that order, starting with the Id. Updates
 * are built either by GetFieldValue as "column = value" pairs or by the two parallel lists from
 * GetUpdateField and GetUpdateValue, and both cover only the fields that hold a value. Each method
 * that takes an object first casts it to SqlPlayerAllField, so a new column has to be added at the
 * same position in every one of these methods.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
	/// <summary>
	/// Classe avec tous les champs pour un joueur
	/// </summary>
	public class SqlTablePlayerAllField : SqlTablePlayer
	{


		/// <summary>
		/// Constructeur
		/// </summary>
		public SqlTablePlayerAllField()
		{

		}

		/// <summary>
		/// Double les guillemets d'un texte placé entre guillemets dans une requête
		/// </summary>
		/// <param name="text">Texte à protéger</param>
		/// <returns>Le texte protégé</returns>
		private static string EscapeText(string text)
		{
			// Doubles each double quote so that the text can sit between double quotes in the
			// query with its own quotes kept as literal characters. For example, Le "Roc" becomes
			// Le ""Roc"", and callers wrap it as "Le ""Roc""". A null input returns null, and
			// concatenating null adds nothing, so a null name is written as an empty quoted string
			// "". Single quotes and every other character pass through unchanged.
			return text == null ? null : text.Replace("\"", "\"\"");
		}

		/// <summary>
		/// Returns the names of the columns that hold a value, each padded with spaces, and leaves
		/// out the Id. The tests and their order match GetUpdateValue exactly, so entry n here
		/// pairs with entry n there. For example, a player with only Name and Height set gives "
		/// Name " and " Height " here, and the quoted name and the formatted height in
		/// GetUpdateValue. Any new column needs the same test at the same position in both methods.
		/// </summary>
		public override List<string> GetUpdateField(SqlObject sqlObject)
		{
			// The as cast yields null for any other SqlObject type, and the first member access
			// below then throws a NullReferenceException. Callers must therefore pass a
			// SqlPlayerAllField.
			SqlPlayerAllField sqlPlayerAllField = sqlObject as SqlPlayerAllField;

			// The list starts empty and only grows, so a player with no field set gives an empty
			// list here and an empty list from GetUpdateValue.
			List<string> result = new List<string>();

			// Text fields are tested against null and nullable fields with HasValue.
			// GetUpdateValue tests the same fields with != null, which for a nullable type means
			// the same thing, so the two lists keep the same length and order.
			if (sqlPlayerAllField.Surname != null) // Surname
			{
				result.Add(" Surname ");    
			} // ReSharper disable RedundantNullableValueCheck
			if (sqlPlayerAllField.Name != null) // Name
			{
				result.Add(" Name ");
			}
			if(sqlPlayerAllField.IdWorld.HasValue) // IdWorld
			{
				result.Add(" IdWorld ");
			}
			if(sqlPlayerAllField.TypeLeague.HasValue) // TypeLeague
			{
				result.Add(" TypeLeague ");
			}
			if(sqlPlayerAllField.IdTeam.HasValue) // IdTeam
			{
				result.Add(" IdTeam ");
			}
			if(sqlPlayerAllField.IdTeamPrevious.HasValue) // IdTeamPrevious
			{
				result.Add(" IdTeamPrevious ");
			}
			if(sqlPlayerAllField.IdPlayerType.HasValue) // IdPlayerType
			{
				result.Add(" IdPlayerType ");
			}
			if(sqlPlayerAllField.Titular.HasValue) // Titular
			{
				result.Add(" Titular ");
			}
			if(sqlPlayerAllField.IdTeamHighSchool.HasValue) // IdTeamHighSchool
			{
				result.Add(" IdTeamHighSchool ");
			}
			if(sqlPlayerAllField.IdTeamUniversity.HasValue) // IdTeamUniversity
			{
				result.Add(" IdTeamUniversity ");
			}
			if(sqlPlayerAllField.Signed.HasValue) // Signed
			{
				result.Add(" Signed ");
			}
			if(sqlPlayerAllField.Number.HasValue) // Number
			{
				result.Add(" Number ");
			}
			if(sqlPlayerAllField.Year.HasValue) // Year
			{
				result.Add(" Year ");
			}
			if(sqlPlayerAllField.Height.HasValue) // Height
			{
				result.Add(" Height ");
			}
			if(sqlPlayerAllField.Weight.HasValue) // Weight
			{
				result.Add(" Weight ");
			}
			if(sqlPlayerAllField.Strenght.HasValue) // Strenght
			{
				result.Add(" Strenght ");
			}
			if(sqlPlayerAllField.Strenght_Base.HasValue) // Strenght_Base
			{
				result.Add(" Strenght_Base ");
			}
			if(sqlPlayerAllField.Strenght_Potential.HasValue) // Strenght_Potential
			{
				result.Add(" Strenght_Potential ");
			}
			if(sqlPlayerAllField.Speed.HasValue) // Speed
			{
				result.Add(" Speed ");
			}
			if(sqlPlayerAllField.Speed_Base.HasValue) // Speed_Base
			{
				result.Add(" Speed_Base ");
			}
			if(sqlPlayerAllField.Speed_Potential.HasValue) // Speed_Potential
			{
				result.Add(" Speed_Potential ");
			}
			if(sqlPlayerAllField.Acceleration.HasValue) // Acceleration
			{
				result.Add(" Acceleration ");
			}
			if(sqlPlayerAllField.Acceleration_Base.HasValue) // Acceleration_Base
			{
				result.Add(" Acceleration_Base ");
			}
			if(sqlPlayerAllField.Acceleration_Potential.HasValue) // Acceleration_Potential
			{
				result.Add(" Acceleration_Potential ");
			}
			if(sqlPlayerAllField.Agility.HasValue) // Agility
			{
				result.Add(" Agility ");
			}
			if(sqlPlayerAllField.Agility_Base.HasValue) // Agility_Base
			{
				result.Add(" Agility_Base ");
			}
			if(sqlPlayerAllField.Agility_Potential.HasValue) // Agility_Potential
			{
				result.Add(" Agility_Potential ");
			}
			if(sqlPlayerAllField.Jumping.HasValue) // Jumping
			{
				result.Add(" Jumping ");
			}
			if(sqlPlayerAllField.Jumping_Base.HasValue) // Jumping_Base
			{
				result.Add(" Jumping_Base ");
			}
			if(sqlPlayerAllField.Jumping_Potential.HasValue) // Jumping_Potential
			{
				result.Add(" Jumping_Potential ");
			}
			if(sqlPlayerAllField.Stamina.HasValue) // Stamina
			{
				result.Add(" Stamina ");
			}
			if(sqlPlayerAllField.Stamina_Base.HasValue) // Stamina_Base
			{
				result.Add(" Stamina_Base ");
			}
			if(sqlPlayerAllField.Stamina_Potential.HasValue) // Stamina_Potential
			{
				result.Add(" Stamina_Potential ");
			}
			if(sqlPlayerAllField.Resistance.HasValue) // Resistance
			{
				result.Add(" Resistance ");
			}
			if(sqlPlayerAllField.Coordination.HasValue) // Coordination
			{
				result.Add(" Coordination ");
			}
			if(sqlPlayerAllField.Coordination_Base.HasValue) // Coordination_Base
			{
				result.Add(" Coordination_Base ");
			}
			if(sqlPlayerAllField.Intelligence.HasValue) // Intelligence
			{
				result.Add(" Intelligence ");
			}
			if(sqlPlayerAllField.Intelligence_Base.HasValue) // Intelligence_Base
			{
				result.Add(" Intelligence_Base ");
			}
			if(sqlPlayerAllField.Discipline.HasValue) // Discipline
			{
				result.Add(" Discipline ");
			}
			if(sqlPlayerAllField.Discipline_Base.HasValue) // Discipline_Base
			{
				result.Add(" Discipline_Base ");
			}
			if(sqlPlayerAllField.Moral.HasValue) // Moral
			{
				result.Add(" Moral ");
			}
			if(sqlPlayerAllField.Playmaker.HasValue) // Playmaker
			{
				result.Add(" Playmaker ");
			}
			if(sqlPlayerAllField.Work_Ethic.HasValue) // Work_Ethic
			{
				result.Add(" Work_Ethic ");
			}
			if(sqlPlayerAllField.Life_Style.HasValue) // Life_Style
			{
				result.Add(" Life_Style ");
			}
			if(sqlPlayerAllField.Arm.HasValue) // Arm
			{
				result.Add(" Arm ");
			}
			if(sqlPlayerAllField.Arm_Base.HasValue) // Arm_Base
			{
				result.Add(" Arm_Base ");
			}
			if(sqlPlayerAllField.Hand.HasValue) // Hand
			{
				result.Add(" Hand ");
			}
			if(sqlPlayerAllField.Hand_Base.HasValue) // Hand_Base
			{
				result.Add(" Hand_Base ");
			}
			if(sqlPlayerAllField.Foot.HasValue) // Foot
			{
				result.Add(" Foot ");
			}
			if(sqlPlayerAllField.Foot_Base.HasValue) // Foot_Base
			{
				result.Add(" Foot_Base ");
			}
			if(sqlPlayerAllField.Kick.HasValue) // Kick
			{
				result.Add(" Kick ");
			}
			if(sqlPlayerAllField.Kick_Base.HasValue) // Kick_Base
			{
				result.Add(" Kick_Base ");
			}
			if(sqlPlayerAllField.Fame.HasValue) // Fame
			{
				result.Add(" Fame ");
			}
			if(sqlPlayerAllField.Loyalty.HasValue) // Loyalty
			{
				result.Add(" Loyalty ");
			}
			if(sqlPlayerAllField.Affinity.HasValue) // Affinity
			{
				result.Add(" Affinity ");
			}
			if(sqlPlayerAllField.AffinityOld.HasValue) // AffinityOld
			{
				result.Add(" AffinityOld ");
			}
			if(sqlPlayerAllField.RefuseToPlay.HasValue) // RefuseToPlay
			{
				result.Add(" RefuseToPlay ");
			}
			if(sqlPlayerAllField.WeekInjury.HasValue) // WeekInjury
			{
				result.Add(" WeekInjury ");
			}
			if(sqlPlayerAllField.WeekSuspension.HasValue) // WeekSuspension
			{
				result.Add(" WeekSuspension ");
			}
			// Position is a plain long, not a nullable, so 0 stands for unset here. A player whose
			// Position is 0 gets no entry, which means an update built from these lists can never
			// write 0 into that column. GetUpdateValue and GetFieldValue use the same test.
			if(sqlPlayerAllField.Position != default(long)) // Position
			{
				result.Add(" Position ");
			}
			if(sqlPlayerAllField.IdSkillOne.HasValue) // IdSkillOne
			{
				result.Add(" IdSkillOne ");
			}
			if(sqlPlayerAllField.IdSkillTwo.HasValue) // IdSkillTwo
			{
				result.Add(" IdSkillTwo ");
			}
			// ReSharper restore RedundantNullableValueCheck

			return result;
		}

		/// <summary>
		/// Builds the value list that matches GetUpdateField entry for entry. Text is written
		/// between double quotes after EscapeText. Enums are written as their byte value and
		/// booleans as 1 or 0 through Convert.ToInt32. Floats go through the inherited FormatFloat,
		/// and the other numbers are concatenated, which writes the value held by the nullable.
		/// </summary>
		public override List<string> GetUpdateValue(SqlObject sqlObject)
		{
			// The same cast precondition as in GetUpdateField applies: any other SqlObject type
			// makes the cast null, and the first test throws.
			SqlPlayerAllField sqlPlayerAllField = sqlObject as SqlPlayerAllField;
			List<string> result = new List<string>();
			if(sqlPlayerAllField.Surname != null) // Surname
			{
				// Each text value gets a leading space and its own quotes. For example, a Surname
				// of Dupont becomes the entry  "Dupont".
				result.Add(" \"" + EscapeText(sqlPlayerAllField.Surname) + "\"");
			} // ReSharper disable RedundantNullableValueCheck
			if(sqlPlayerAllField.Name != null) // Name
			{
				result.Add(" \"" + EscapeText(sqlPlayerAllField.Name) + "\"");
			}
			if(sqlPlayerAllField.IdWorld != null) // IdWorld
			{
				result.Add("" + sqlPlayerAllField.IdWorld);
			}
			if(sqlPlayerAllField.TypeLeague != null) // TypeLeague
			{
				// TypeLeague is written as its numeric byte, not as its enum name. BindRecord
				// reads it back with Convert.ToByte and casts it to TypeLeague, so the stored
				// value must stay within a byte. Reading .Value only after the null test keeps an
				// unset value from throwing InvalidOperationException.
				result.Add("" + (byte)sqlPlayerAllField.TypeLeague.Value);
			}
			if(sqlPlayerAllField.IdTeam != null) // IdTeam
			{
				result.Add("" + sqlPlayerAllField.IdTeam);
			}
			if(sqlPlayerAllField.IdTeamPrevious != null) // IdTeamPrevious
			{
				result.Add("" + sqlPlayerAllField.IdTeamPrevious);
			}
			if(sqlPlayerAllField.IdPlayerType != null) // IdPlayerType
			{
				// IdPlayerType follows the same byte round trip as TypeLeague: it is written as a
				// number here and cast back to Player_Type in BindRecord.
				result.Add("" + (byte)sqlPlayerAllField.IdPlayerType.Value);
			}
			if(sqlPlayerAllField.Titular != null) // Titular
			{
				result.Add("" + sqlPlayerAllField.Titular);
			}
			if(sqlPlayerAllField.IdTeamHighSchool != null) // IdTeamHighSchool
			{
				result.Add("" + sqlPlayerAllField.IdTeamHighSchool);
			}
			if(sqlPlayerAllField.IdTeamUniversity != null) // IdTeamUniversity
			{
				result.Add("" + sqlPlayerAllField.IdTeamUniversity);
			}
			if(sqlPlayerAllField.Signed != null) // Signed
			{
				// Signed holds a value at this point, so Convert.ToInt32 gives 1 for true and 0
				// for false. BindRecord turns that number back into a boolean with
				// Convert.ToBoolean.
				result.Add("" + Convert.ToInt32(sqlPlayerAllField.Signed));
			}
			if(sqlPlayerAllField.Number != null) // Number
			{
				result.Add("" + sqlPlayerAllField.Number);
			}
			if(sqlPlayerAllField.Year != null) // Year
			{
				result.Add("" + sqlPlayerAllField.Year);
			}
			if(sqlPlayerAllField.Height != null) // Height
			{
				// Height, Weight and every attribute down to Kick_Base are passed to the inherited
				// FormatFloat instead of being concatenated. GetValue and GetFieldValue handle
				// these same fields the same way.
				result.Add(FormatFloat(sqlPlayerAllField.Height));
			}
			if(sqlPlayerAllField.Weight != null) // Weight
			{
				result.Add(FormatFloat(sqlPlayerAllField.Weight));
			}
			if(sqlPlayerAllField.Strenght != null) // Strenght
			{
				result.Add(FormatFloat(sqlPlayerAllField.Strenght));
			}
			if(sqlPlayerAllField.Strenght_Base != null) // Strenght_Base
			{
				result.Add(FormatFloat(sqlPlayerAllField.Strenght_Base));
			}
			if(sqlPlayerAllField.Strenght_Potential != null) // Strenght_Potential
			{
				result.Add(FormatFloat(sqlPlayerAllField.Strenght_Potential));
			}
			if(sqlPlayerAllField.Speed != null) // Speed
			{
				result.Add(FormatFloat(sqlPlayerAllField.Speed));
			}
			if(sqlPlayerAllField.Speed_Base != null) // Speed_Base
			{
				result.Add(FormatFloat(sqlPlayerAllField.Speed_Base));
			}
			if(sqlPlayerAllField.Speed_Potential != null) // Speed_Potential
			{
				result.Add(FormatFloat(sqlPlayerAllField.Speed_Potential));
			}
			if(sqlPlayerAllField.Acceleration != null) // Acceleration
			{
				result.Add(FormatFloat(sqlPlayerAllField.Acceleration));
			}
			if(sqlPlayerAllField.Acceleration_Base != null) // Acceleration_Base
			{
				result.Add(FormatFloat(sqlPlayerAllField.Acceleration_Base));
			}
			if(sqlPlayerAllField.Acceleration_Potential != null) // Acceleration_Potential
			{
				result.Add(FormatFloat(sqlPlayerAllField.Acceleration_Potential));
			}
			if(sqlPlayerAllField.Agility != null) // Agility
			{
				result.Add(FormatFloat(sqlPlayerAllField.Agility));
			}
			if(sqlPlayerAllField.Agility_Base != null) // Agility_Base
			{
				result.Add(FormatFloat(sqlPlayerAllField.Agility_Base));
			}
			if(sqlPlayerAllField.Agility_Potential != null) // Agility_Potential
			{
				result.Add(FormatFloat(sqlPlayerAllField.Agility_Potential));
			}
			if(sqlPlayerAllField.Jumping != null) // Jumping
			{
				result.Add(FormatFloat(sqlPlayerAllField.Jumping));
			}
			if(sqlPlayerAllField.Jumping_Base != null) // Jumping_Base
			{
				result.Add(FormatFloat(sqlPlayerAllField.Jumping_Base));
			}
			if(sqlPlayerAllField.Jumping_Potential != null) // Jumping_Potential
			{
				result.Add(FormatFloat(sqlPlayerAllField.Jumping_Potential));
			}
			if(sqlPlayerAllField.Stamina != null) // Stamina
			{
				result.Add(FormatFloat(sqlPlayerAllField.Stamina));
			}
			if(sqlPlayerAllField.Stamina_Base != null) // Stamina_Base
			{
				result.Add(FormatFloat(sqlPlayerAllField.Stamina_Base));
			}
			if(sqlPlayerAllField.Stamina_Potential != null) // Stamina_Potential
			{
				result.Add(FormatFloat(sqlPlayerAllField.Stamina_Potential));
			}
			if(sqlPlayerAllField.Resistance != null) // Resistance
			{
				result.Add(FormatFloat(sqlPlayerAllField.Resistance));
			}
			if(sqlPlayerAllField.Coordination != null) // Coordination
			{
				result.Add(FormatFloat(sqlPlayerAllField.Coordination));
			}
			if(sqlPlayerAllField.Coordination_Base != null) // Coordination_Base
			{
				result.Add(FormatFloat(sqlPlayerAllField.Coordination_Base));
			}
			if(sqlPlayerAllField.Intelligence != null) // Intelligence
			{
				result.Add(FormatFloat(sqlPlayerAllField.Intelligence));
			}
			if(sqlPlayerAllField.Intelligence_Base != null) // Intelligence_Base
			{
				result.Add(FormatFloat(sqlPlayerAllField.Intelligence_Base));
			}
			if(sqlPlayerAllField.Discipline != null) // Discipline
			{
				result.Add(FormatFloat(sqlPlayerAllField.Discipline));
			}
			if(sqlPlayerAllField.Discipline_Base != null) // Discipline_Base
			{
				result.Add(FormatFloat(sqlPlayerAllField.Discipline_Base));
			}
			if(sqlPlayerAllField.Moral != null) // Moral
			{
				result.Add(FormatFloat(sqlPlayerAllField.Moral));
			}
			if(sqlPlayerAllField.Playmaker != null) // Playmaker
			{
				result.Add(FormatFloat(sqlPlayerAllField.Playmaker));
			}
			if(sqlPlayerAllField.Work_Ethic != null) // Work_Ethic
			{
				result.Add(FormatFloat(sqlPlayerAllField.Work_Ethic));
			}
			if(sqlPlayerAllField.Life_Style != null) // Life_Style
			{
				result.Add(FormatFloat(sqlPlayerAllField.Life_Style));
			}
			if(sqlPlayerAllField.Arm != null) // Arm
			{
				result.Add(FormatFloat(sqlPlayerAllField.Arm));
			}
			if(sqlPlayerAllField.Arm_Base != null) // Arm_Base
			{
				result.Add(FormatFloat(sqlPlayerAllField.Arm_Base));
			}
			if(sqlPlayerAllField.Hand != null) // Hand
			{
				result.Add(FormatFloat(sqlPlayerAllField.Hand));
			}
			if(sqlPlayerAllField.Hand_Base != null) // Hand_Base
			{
				result.Add(FormatFloat(sqlPlayerAllField.Hand_Base));
			}
			if(sqlPlayerAllField.Foot != null) // Foot
			{
				result.Add(FormatFloat(sqlPlayerAllField.Foot));
			}
			if(sqlPlayerAllField.Foot_Base != null) // Foot_Base
			{
				result.Add(FormatFloat(sqlPlayerAllField.Foot_Base));
			}
			if(sqlPlayerAllField.Kick != null) // Kick
			{
				result.Add(FormatFloat(sqlPlayerAllField.Kick));
			}
			if(sqlPlayerAllField.Kick_Base != null) // Kick_Base
			{
				result.Add(FormatFloat(sqlPlayerAllField.Kick_Base));
			}
			// Fame through WeekSuspension are whole numbers and are concatenated directly.
			// RefuseToPlay is the one boolean in this group and is written as 1 or 0.
			if(sqlPlayerAllField.Fame != null) // Fame
			{
				result.Add("" + sqlPlayerAllField.Fame);
			}
			if(sqlPlayerAllField.Loyalty != null) // Loyalty
			{
				result.Add("" + sqlPlayerAllField.Loyalty);
			}
			if(sqlPlayerAllField.Affinity != null) // Affinity
			{
				result.Add("" + sqlPlayerAllField.Affinity);
			}
			if(sqlPlayerAllField.AffinityOld != null) // AffinityOld
			{
				result.Add("" + sqlPlayerAllField.AffinityOld);
			}
			if(sqlPlayerAllField.RefuseToPlay != null) // RefuseToPlay
			{
				result.Add("" + Convert.ToInt32(sqlPlayerAllField.RefuseToPlay));
			}
			if(sqlPlayerAllField.WeekInjury != null) // WeekInjury
			{
				result.Add("" + sqlPlayerAllField.WeekInjury);
			}
			if(sqlPlayerAllField.WeekSuspension != null) // WeekSuspension
			{
				result.Add("" + sqlPlayerAllField.WeekSuspension);
			}
			// Position is left out when it is 0, as in GetUpdateField, so both lists drop it
			// together and stay paired.
			if(sqlPlayerAllField.Position != default(long)) // Position
			{
				result.Add("" + sqlPlayerAllField.Position);
			}
			if(sqlPlayerAllField.IdSkillOne != null) // IdSkillOne
			{
				result.Add("" + sqlPlayerAllField.IdSkillOne);
			}
			if(sqlPlayerAllField.IdSkillTwo != null) // IdSkillTwo
			{
				result.Add("" + sqlPlayerAllField.IdSkillTwo);
			}
			// ReSharper restore RedundantNullableValueCheck
			return result;
		}

		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="sqlHandler">param 1</param>
		public SqlTablePlayerAllField(SqlHandler sqlHandler)
		{
			// Only this constructor passes a handler to SetSqlHandler. An instance built with the
			// parameterless constructor has not had SetSqlHandler called.
			SetSqlHandler(sqlHandler);
		}

		/// <summary>
		/// Retourne les champs d'un joueur
		/// </summary>
		/// <returns>Les champs d'un joueur</returns>
		public override string GetField()
		{
			// Builds the bare column list in the order GetValue writes values and BindRecord reads
			// them after the Id, and the Id itself is not in this list. Each name is padded with
			// spaces and joined by commas, so the text starts "  Surname , Name , IdWorld ".
			// Moving or adding a name here needs the same change in GetTableField, GetValue and
			// BindRecord.
			string result = "  Surname ";

			result += ", Name ";
			result += ", IdWorld ";
			result += ", TypeLeague ";
			result += ", IdTeam ";
			result += ", IdTeamPrevious ";
			result += ", IdPlayerType ";
			result += ", Titular ";
			result += ", IdTeamHighSchool ";
			result += ", IdTeamUniversity ";
			result += ", Signed ";
			result += ", Number ";
			result += ", Year ";
			result += ", Height ";
			result += ", Weight ";
			result += ", Strenght ";
			result += ", Strenght_Base ";
			result += ", Strenght_Potential ";
			result += ", Speed ";
			result += ", Speed_Base ";
			result += ", Speed_Potential ";
			result += ", Acceleration ";
			result += ", Acceleration_Base ";
			result += ", Acceleration_Potential ";
			result += ", Agility ";
			result += ", Agility_Base ";
			result += ", Agility_Potential ";
			result += ", Jumping ";
			result += ", Jumping_Base ";
			result += ", Jumping_Potential ";
			result += ", Stamina ";
			result += ", Stamina_Base ";
			result += ", Stamina_Potential ";
			result += ", Resistance ";
			result += ", Coordination ";
			result += ", Coordination_Base ";
			result += ", Intelligence ";
			result += ", Intelligence_Base ";
			result += ", Discipline ";
			result += ", Discipline_Base ";
			result += ", Moral ";
			result += ", Playmaker ";
			result += ", Work_Ethic ";
			result += ", Life_Style ";
			result += ", Arm ";
			result += ", Arm_Base ";
			result += ", Hand ";
			result += ", Hand_Base ";
			result += ", Foot ";
			result += ", Foot_Base ";
			result += ", Kick ";
			result += ", Kick_Base ";
			result += ", Fame ";
			result += ", Loyalty ";
			result += ", Affinity ";
			result += ", AffinityOld ";
			result += ", RefuseToPlay ";
			result += ", WeekInjury ";
			result += ", WeekSuspension ";
			result += ", Position ";
			result += ", IdSkillOne ";
			result += ", IdSkillTwo ";
			// The final space keeps the last column name apart from whatever text a caller appends
			// after this list.
			result += " ";
			return result;
		}

		/// <summary>
		/// Retourne les champs d'un joueur
		/// </summary>
		/// <returns>Les champs d'un joueur</returns>
		public override string GetTableField()
		{
			// Lists the same columns in the same order as GetField, each prefixed with
			// TablePlayer. This form is for queries that refer to the columns through that name,
			// and it must change whenever GetField changes.
			string result = "  TablePlayer.Surname ";

			result += ", TablePlayer.Name ";
			result += ", TablePlayer.IdWorld ";
			result += ", TablePlayer.TypeLeague ";
			result += ", TablePlayer.IdTeam ";
			result += ", TablePlayer.IdTeamPrevious ";
			result += ", TablePlayer.IdPlayerType ";
			result += ", TablePlayer.Titular ";
			result += ", TablePlayer.IdTeamHighSchool ";
			result += ", TablePlayer.IdTeamUniversity ";
			result += ", TablePlayer.Signed ";
			result += ", TablePlayer.Number ";
			result += ", TablePlayer.Year ";
			result += ", TablePlayer.Height ";
			result += ", TablePlayer.Weight ";
			result += ", TablePlayer.Strenght ";
			result += ", TablePlayer.Strenght_Base ";
			result += ", TablePlayer.Strenght_Potential ";
			result += ", TablePlayer.Speed ";
			result += ", TablePlayer.Speed_Base ";
			result += ", TablePlayer.Speed_Potential ";
			result += ", TablePlayer.Acceleration ";
			result += ", TablePlayer.Acceleration_Base ";
			result += ", TablePlayer.Acceleration_Potential ";
			result += ", TablePlayer.Agility ";
			result += ", TablePlayer.Agility_Base ";
			result += ", TablePlayer.Agility_Potential ";
			result += ", TablePlayer.Jumping ";
			result += ", TablePlayer.Jumping_Base ";
			result += ", TablePlayer.Jumping_Potential ";
			result += ", TablePlayer.Stamina ";
			result += ", TablePlayer.Stamina_Base ";
			result += ", TablePlayer.Stamina_Potential ";
			result += ", TablePlayer.Resistance ";
			result += ", TablePlayer.Coordination ";
			result += ", TablePlayer.Coordination_Base ";
			result += ", TablePlayer.Intelligence ";
			result += ", TablePlayer.Intelligence_Base ";
			result += ", TablePlayer.Discipline ";
			result += ", TablePlayer.Discipline_Base ";
			result += ", TablePlayer.Moral ";
			result += ", TablePlayer.Playmaker ";
			result += ", TablePlayer.Work_Ethic ";
			result += ", TablePlayer.Life_Style ";
			result += ", TablePlayer.Arm ";
			result += ", TablePlayer.Arm_Base ";
			result += ", TablePlayer.Hand ";
			result += ", TablePlayer.Hand_Base ";
			result += ", TablePlayer.Foot ";
			result += ", TablePlayer.Foot_Base ";
			result += ", TablePlayer.Kick ";
			result += ", TablePlayer.Kick_Base ";
			result += ", TablePlayer.Fame ";
			result += ", TablePlayer.Loyalty ";
			result += ", TablePlayer.Affinity ";
			result += ", TablePlayer.AffinityOld ";
			result += ", TablePlayer.RefuseToPlay ";
			result += ", TablePlayer.WeekInjury ";
			result += ", TablePlayer.WeekSuspension ";
			result += ", TablePlayer.Position ";
			result += ", TablePlayer.IdSkillOne ";
			result += ", TablePlayer.IdSkillTwo ";
			// The trailing space is added for the same reason as in GetField.
			result += " ";
			return result;
		}


		/// <summary>
		/// Retourne les valeurs pour insert joueur
		/// </summary>
		/// <param name="sqlObject">sqlObject à ajouter</param>
		/// <returns>Les valeurs du joueur</returns>
		protected override string GetValue(SqlObject sqlObject)
		{
			// Any other SqlObject type makes the cast null, and the first member access below then
			// throws.
			SqlPlayerAllField sqlPlayer = sqlObject as SqlPlayerAllField;

			// Every column is written whether set or not, in GetField order, so the values line up
			// one to one with the column list. The Id is not written. Surname and Name always
			// appear between double quotes, and a null name becomes "".
			string result = " \"" + EscapeText(sqlPlayer.Surname) + "\"";
			result += ",\"" + EscapeText(sqlPlayer.Name) + "\"";
			// A nullable number with no value is written as 0, as an unset Signed is below: the
			// readers' Convert calls take 0 (no skill, no team) and throw on NULL. This applies to
			// every nullable field written without .Value below.
			result += ", " + (sqlPlayer.IdWorld ?? 0);
			// TypeLeague and IdPlayerType are read with .Value and have no fallback. An insert
			// with either one unset therefore throws InvalidOperationException, so both must be
			// set before insert.
			result += ", " + (byte)sqlPlayer.TypeLeague.Value;
			result += ", " + (sqlPlayer.IdTeam ?? 0);
			result += ", " + (sqlPlayer.IdTeamPrevious ?? 0);
			result += ", " + (byte)sqlPlayer.IdPlayerType.Value;
			result += ", " + (sqlPlayer.Titular ?? 0);
			result += ", " + (sqlPlayer.IdTeamHighSchool ?? 0);
			result += ", " + (sqlPlayer.IdTeamUniversity ?? 0);
			result += ", " + Convert.ToInt32(sqlPlayer.Signed);
			result += ", " + (sqlPlayer.Number ?? 0);
			result += ", " + (sqlPlayer.Year ?? 0);
			// Unlike the update methods, the nullable floats are passed to FormatFloat with no
			// null test. What is written for an unset value is therefore decided inside
			// FormatFloat.
			result += ", " + FormatFloat(sqlPlayer.Height);
			result += ", " + FormatFloat(sqlPlayer.Weight);
			result += ", " + FormatFloat(sqlPlayer.Strenght);
			result += ", " + FormatFloat(sqlPlayer.Strenght_Base);
			result += ", " + FormatFloat(sqlPlayer.Strenght_Potential);
			result += ", " + FormatFloat(sqlPlayer.Speed);
			result += ", " + FormatFloat(sqlPlayer.Speed_Base);
			result += ", " + FormatFloat(sqlPlayer.Speed_Potential);
			result += ", " + FormatFloat(sqlPlayer.Acceleration);
			result += ", " + FormatFloat(sqlPlayer.Acceleration_Base);
			result += ", " + FormatFloat(sqlPlayer.Acceleration_Potential);
			result += ", " + FormatFloat(sqlPlayer.Agility);
			result += ", " + FormatFloat(sqlPlayer.Agility_Base);
			result += ", " + FormatFloat(sqlPlayer.Agility_Potential);
			result += ", " + FormatFloat(sqlPlayer.Jumping);
			result += ", " + FormatFloat(sqlPlayer.Jumping_Base);
			result += ", " + FormatFloat(sqlPlayer.Jumping_Potential);
			result += ", " + FormatFloat(sqlPlayer.Stamina);
			result += ", " + FormatFloat(sqlPlayer.Stamina_Base);
			result += ", " + FormatFloat(sqlPlayer.Stamina_Potential);
			result += ", " + FormatFloat(sqlPlayer.Resistance);
			result += ", " + FormatFloat(sqlPlayer.Coordination);
			result += ", " + FormatFloat(sqlPlayer.Coordination_Base);
			result += ", " + FormatFloat(sqlPlayer.Intelligence);
			result += ", " + FormatFloat(sqlPlayer.Intelligence_Base);
			result += ", " + FormatFloat(sqlPlayer.Discipline);
			result += ", " + FormatFloat(sqlPlayer.Discipline_Base);
			result += ", " + FormatFloat(sqlPlayer.Moral);
			result += ", " + FormatFloat(sqlPlayer.Playmaker);
			result += ", " + FormatFloat(sqlPlayer.Work_Ethic);
			result += ", " + FormatFloat(sqlPlayer.Life_Style);
			result += ", " + FormatFloat(sqlPlayer.Arm);
			result += ", " + FormatFloat(sqlPlayer.Arm_Base);
			result += ", " + FormatFloat(sqlPlayer.Hand);
			result += ", " + FormatFloat(sqlPlayer.Hand_Base);
			result += ", " + FormatFloat(sqlPlayer.Foot);
			result += ", " + FormatFloat(sqlPlayer.Foot_Base);
			result += ", " + FormatFloat(sqlPlayer.Kick);
			result += ", " + FormatFloat(sqlPlayer.Kick_Base);
			result += ", " + (sqlPlayer.Fame ?? 0);
			result += ", " + (sqlPlayer.Loyalty ?? 0);
			result += ", " + (sqlPlayer.Affinity ?? 0);
			result += ", " + (sqlPlayer.AffinityOld ?? 0);
			result += ", " + Convert.ToInt32(sqlPlayer.RefuseToPlay);
			result += ", " + (sqlPlayer.WeekInjury ?? 0);
			result += ", " + (sqlPlayer.WeekSuspension ?? 0);
			// Position is a non-nullable long and is written as it is, 0 included. The update
			// methods, by contrast, leave Position out when it is 0.
			result += ", " + sqlPlayer.Position;
			result += ", " + (sqlPlayer.IdSkillOne ?? 0);
			result += ", " + (sqlPlayer.IdSkillTwo ?? 0);

			// The result starts with a space and has no trailing comma. For example, it might
			// begin  "Dupont","Jean", 3, 1, and continue with one value for each name in GetField.
			return result;
		}

		/// <summary>
		/// Retourne les valeurs pour un update joueur
		/// </summary>
		/// <param name="sqlObject">sqlObject à ajouter</param>
		/// <returns>Les champs et valeurs du joueur</returns>
		protected override string GetFieldValue(SqlObject sqlObject)
		{
			// Builds one ", column = value" pair for each field that holds a value, using the same
			// tests and formatting as GetUpdateValue, and then adds a trailing space. Any other
			// SqlObject type makes the cast null, and the first test throws.
			SqlPlayerAllField sqlPlayerAllField = sqlObject as SqlPlayerAllField;

			string Value = string.Empty;

			if (sqlPlayerAllField.Surname != null) // Surname
			{
				// A Surname of O"Neil becomes , Surname = "O""Neil" here, with the quote doubled
				// by EscapeText.
				Value += ", Surname = \"" + EscapeText(sqlPlayerAllField.Surname) + "\"";
			}
// ReSharper disable RedundantNullableValueCheck
			if (sqlPlayerAllField.Name != null) // Name
			{
				Value += ", Name = \"" + EscapeText(sqlPlayerAllField.Name) + "\"";
			}
			if(sqlPlayerAllField.IdWorld != null) // IdWorld
			{
				Value += ", IdWorld = " + sqlPlayerAllField.IdWorld;
			}
			if(sqlPlayerAllField.TypeLeague != null) // TypeLeague
			{
				// The enum is written as its byte, matching GetUpdateValue and the byte read in
				// BindRecord.
				Value += ", TypeLeague = " + (byte)sqlPlayerAllField.TypeLeague.Value;
			}
			if(sqlPlayerAllField.IdTeam != null) // IdTeam
			{
				Value += ", IdTeam = " + sqlPlayerAllField.IdTeam;
			}
			if(sqlPlayerAllField.IdTeamPrevious != null) // IdTeamPrevious
			{
				Value += ", IdTeamPrevious = " + sqlPlayerAllField.IdTeamPrevious;
			}
			if(sqlPlayerAllField.IdPlayerType != null) // IdPlayerType
			{
				Value += ", IdPlayerType = " + (byte)sqlPlayerAllField.IdPlayerType.Value;
			}
			if(sqlPlayerAllField.Titular != null) // Titular
			{
				Value += ", Titular = " + sqlPlayerAllField.Titular;
			}
			if(sqlPlayerAllField.IdTeamHighSchool != null) // IdTeamHighSchool
			{
				Value += ", IdTeamHighSchool = " + sqlPlayerAllField.IdTeamHighSchool;
			}
			if(sqlPlayerAllField.IdTeamUniversity != null) // IdTeamUniversity
			{
				Value += ", IdTeamUniversity = " + sqlPlayerAllField.IdTeamUniversity;
			}
			if(sqlPlayerAllField.Signed != null) // Signed
			{
				// When Signed holds a value, Convert.ToInt32 writes 1 for true and 0 for false.
				Value += ", Signed = " + Convert.ToInt32(sqlPlayerAllField.Signed);
			}
			if(sqlPlayerAllField.Number != null) // Number
			{
				Value += ", Number = " + sqlPlayerAllField.Number;
			}
			if(sqlPlayerAllField.Year != null) // Year
			{
				Value += ", Year = " + sqlPlayerAllField.Year;
			}
			if(sqlPlayerAllField.Height != null) // Height
			{
				// The floats use FormatFloat, as in GetUpdateValue, so the same number is
				// formatted the same way by every writer in this class.
				Value += ", Height = " + FormatFloat(sqlPlayerAllField.Height);
			}
			if(sqlPlayerAllField.Weight != null) // Weight
			{
				Value += ", Weight = " + FormatFloat(sqlPlayerAllField.Weight);
			}
			if(sqlPlayerAllField.Strenght != null) // Strenght
			{
				Value += ", Strenght = " + FormatFloat(sqlPlayerAllField.Strenght);
			}
			if(sqlPlayerAllField.Strenght_Base != null) // Strenght_Base
			{
				Value += ", Strenght_Base = " + FormatFloat(sqlPlayerAllField.Strenght_Base);
			}
			if(sqlPlayerAllField.Strenght_Potential != null) // Strenght_Potential
			{
				Value += ", Strenght_Potential = " + FormatFloat(sqlPlayerAllField.Strenght_Potential);
			}
			if(sqlPlayerAllField.Speed != null) // Speed
			{
				Value += ", Speed = " + FormatFloat(sqlPlayerAllField.Speed);
			}
			if(sqlPlayerAllField.Speed_Base != null) // Speed_Base
			{
				Value += ", Speed_Base = " + FormatFloat(sqlPlayerAllField.Speed_Base);
			}
			if(sqlPlayerAllField.Speed_Potential != null) // Speed_Potential
			{
				Value += ", Speed_Potential = " + FormatFloat(sqlPlayerAllField.Speed_Potential);
			}
			if(sqlPlayerAllField.Acceleration != null) // Acceleration
			{
				Value += ", Acceleration = " + FormatFloat(sqlPlayerAllField.Acceleration);
			}
			if(sqlPlayerAllField.Acceleration_Base != null) // Acceleration_Base
			{
				Value += ", Acceleration_Base = " + FormatFloat(sqlPlayerAllField.Acceleration_Base);
			}
			if(sqlPlayerAllField.Acceleration_Potential != null) // Acceleration_Potential
			{
				Value += ", Acceleration_Potential = " + FormatFloat(sqlPlayerAllField.Acceleration_Potential);
			}
			if(sqlPlayerAllField.Agility != null) // Agility
			{
				Value += ", Agility = " + FormatFloat(sqlPlayerAllField.Agility);
			}
			if(sqlPlayerAllField.Agility_Base != null) // Agility_Base
			{
				Value += ", Agility_Base = " + FormatFloat(sqlPlayerAllField.Agility_Base);
			}
			if(sqlPlayerAllField.Agility_Potential != null) // Agility_Potential
			{
				Value += ", Agility_Potential = " + FormatFloat(sqlPlayerAllField.Agility_Potential);
			}
			if(sqlPlayerAllField.Jumping != null) // Jumping
			{
				Value += ", Jumping = " + FormatFloat(sqlPlayerAllField.Jumping);
			}
			if(sqlPlayerAllField.Jumping_Base != null) // Jumping_Base
			{
				Value += ", Jumping_Base = " + FormatFloat(sqlPlayerAllField.Jumping_Base);
			}
			if(sqlPlayerAllField.Jumping_Potential != null) // Jumping_Potential
			{
				Value += ", Jumping_Potential = " + FormatFloat(sqlPlayerAllField.Jumping_Potential);
			}
			if(sqlPlayerAllField.Stamina != null) // Stamina
			{
				Value += ", Stamina = " + FormatFloat(sqlPlayerAllField.Stamina);
			}
			if(sqlPlayerAllField.Stamina_Base != null) // Stamina_Base
			{
				Value += ", Stamina_Base = " + FormatFloat(sqlPlayerAllField.Stamina_Base);
			}
			if(sqlPlayerAllField.Stamina_Potential != null) // Stamina_Potential
			{
				Value += ", Stamina_Potential = " + FormatFloat(sqlPlayerAllField.Stamina_Potential);
			}
			if(sqlPlayerAllField.Resistance != null) // Resistance
			{
				Value += ", Resistance = " + FormatFloat(sqlPlayerAllField.Resistance);
			}
			if(sqlPlayerAllField.Coordination != null) // Coordination
			{
				Value += ", Coordination = " + FormatFloat(sqlPlayerAllField.Coordination);
			}
			if(sqlPlayerAllField.Coordination_Base != null) // Coordination_Base
			{
				Value += ", Coordination_Base = " + FormatFloat(sqlPlayerAllField.Coordination_Base);
			}
			if(sqlPlayerAllField.Intelligence != null) // Intelligence
			{
				Value += ", Intelligence = " + FormatFloat(sqlPlayerAllField.Intelligence);
			}
			if(sqlPlayerAllField.Intelligence_Base != null) // Intelligence_Base
			{
				Value += ", Intelligence_Base = " + FormatFloat(sqlPlayerAllField.Intelligence_Base);
			}
			if(sqlPlayerAllField.Discipline != null) // Discipline
			{
				Value += ", Discipline = " + FormatFloat(sqlPlayerAllField.Discipline);
			}
			if(sqlPlayerAllField.Discipline_Base != null) // Discipline_Base
			{
				Value += ", Discipline_Base = " + FormatFloat(sqlPlayerAllField.Discipline_Base);
			}
			if(sqlPlayerAllField.Moral != null) // Moral
			{
				Value += ", Moral = " + FormatFloat(sqlPlayerAllField.Moral);
			}
			if(sqlPlayerAllField.Playmaker != null) // Playmaker
			{
				Value += ", Playmaker = " + FormatFloat(sqlPlayerAllField.Playmaker);
			}
			if(sqlPlayerAllField.Work_Ethic != null) // Work_Ethic
			{
				Value += ", Work_Ethic = " + FormatFloat(sqlPlayerAllField.Work_Ethic);
			}
			if(sqlPlayerAllField.Life_Style != null) // Life_Style
			{
				Value += ", Life_Style = " + FormatFloat(sqlPlayerAllField.Life_Style);
			}
			if(sqlPlayerAllField.Arm != null) // Arm
			{
				Value += ", Arm = " + FormatFloat(sqlPlayerAllField.Arm);
			}
			if(sqlPlayerAllField.Arm_Base != null) // Arm_Base
			{
				Value += ", Arm_Base = " + FormatFloat(sqlPlayerAllField.Arm_Base);
			}
			if(sqlPlayerAllField.Hand != null) // Hand
			{
				Value += ", Hand = " + FormatFloat(sqlPlayerAllField.Hand);
			}
			if(sqlPlayerAllField.Hand_Base != null) // Hand_Base
			{
				Value += ", Hand_Base = " + FormatFloat(sqlPlayerAllField.Hand_Base);
			}
			if(sqlPlayerAllField.Foot != null) // Foot
			{
				Value += ", Foot = " + FormatFloat(sqlPlayerAllField.Foot);
			}
			if(sqlPlayerAllField.Foot_Base != null) // Foot_Base
			{
				Value += ", Foot_Base = " + FormatFloat(sqlPlayerAllField.Foot_Base);
			}
			if(sqlPlayerAllField.Kick != null) // Kick
			{
				Value += ", Kick = " + FormatFloat(sqlPlayerAllField.Kick);
			}
			if(sqlPlayerAllField.Kick_Base != null) // Kick_Base
			{
				Value += ", Kick_Base = " + FormatFloat(sqlPlayerAllField.Kick_Base);
			}
			if(sqlPlayerAllField.Fame != null) // Fame
			{
				Value += ", Fame = " + sqlPlayerAllField.Fame;
			}
			if(sqlPlayerAllField.Loyalty != null) // Loyalty
			{
				Value += ", Loyalty = " + sqlPlayerAllField.Loyalty;
			}
			if(sqlPlayerAllField.Affinity != null) // Affinity
			{
				Value += ", Affinity = " + sqlPlayerAllField.Affinity;
			}
			if(sqlPlayerAllField.AffinityOld != null) // AffinityOld
			{
				Value += ", AffinityOld = " + sqlPlayerAllField.AffinityOld;
			}
			if(sqlPlayerAllField.RefuseToPlay != null) // RefuseToPlay
			{
				// RefuseToPlay is written as 1 or 0, the same as Signed.
				Value += ", RefuseToPlay = " + Convert.ToInt32(sqlPlayerAllField.RefuseToPlay);
			}
			if(sqlPlayerAllField.WeekInjury != null) // WeekInjury
			{
				Value += ", WeekInjury = " + sqlPlayerAllField.WeekInjury;
			}
			if(sqlPlayerAllField.WeekSuspension != null) // WeekSuspension
			{
				Value += ", WeekSuspension = " + sqlPlayerAllField.WeekSuspension;
			}
			if(sqlPlayerAllField.Position != default(long)) // Position
			{
				// A Position of 0 is treated as unset and left out, so this text never sets
				// Position to 0.
				Value += ", Position = " + sqlPlayerAllField.Position;
			}
			if(sqlPlayerAllField.IdSkillOne != null) // IdSkillOne
			{
				Value += ", IdSkillOne = " + sqlPlayerAllField.IdSkillOne;
			}
			if(sqlPlayerAllField.IdSkillTwo != null) // IdSkillTwo
			{
// ReSharper restore RedundantNullableValueCheck
				Value += ", IdSkillTwo = " + sqlPlayerAllField.IdSkillTwo;
			}
			// Adding this space means Value always has at least one character. Without it, a
			// player with no fields set would leave Value empty, and Substring(1) on an empty
			// string throws ArgumentOutOfRangeException.
			Value += " ";
			// When the player has an Id, the leading comma is kept so the text can follow another
			// assignment. When the Id is 0, the first character is cut off. For example, ", Name =
			// \"A\" " becomes " Name = \"A\" ". When no pair at all was added, this cuts off the
			// trailing space instead.
			return sqlPlayerAllField.Id != default(ulong) ? Value : Value.Substring(1);
		}

		/// <summary>
		/// Méthode qui renvoi l'objet à partir du record
		/// </summary>
		/// <param name="dbDataRecord">Record avec les valeurs</param>
		/// <returns>Le joueur</returns>
		public override SqlObject BindRecord(DbDataRecord dbDataRecord)
		{
			// The read starts at column 0 and fills a new object. The column counter's final value
			// is not returned.
			int i = 0;
			return BindRecord(dbDataRecord, new SqlPlayerAllField(), ref i);
		}

		/// <summary>
		/// Méthode qui renvoi les joueurs avec tous les champs à partir du record
		/// </summary>
		/// <param name="dbDataRecord">Record avec les valeurs</param>
		/// <param name="i">Conter</param>
		/// <returns>Le joueur</returns>
		public override SqlObject BindRecord(DbDataRecord dbDataRecord, SqlPlayer sqlPlayerBase, ref int i)
		{
			// The caller provides the object to fill and the column to start from, and i is passed
			// by ref. On return, i points just past IdSkillTwo, so a caller can keep reading other
			// columns from the same row. For example, starting at 0, the Id is at 0, Surname at 1
			// and IdSkillTwo at 62, and i comes back as 63. An object that is not a
			// SqlPlayerAllField makes the cast null, and the first assignment throws.
			SqlPlayerAllField sqlPlayerAllField = sqlPlayerBase as SqlPlayerAllField;

			// The Id is read first, ahead of the GetField columns, so the query must select the Id
			// directly before that list.
			sqlPlayerAllField.Id = Convert.ToUInt64(dbDataRecord[i++]);
			// A direct string cast is used here. A NULL Surname or Name arrives as DBNull and the
			// cast throws InvalidCastException, so these two columns must hold text.
			sqlPlayerAllField.Surname = (string)dbDataRecord[i++];
			sqlPlayerAllField.Name = (string)dbDataRecord[i++];
			sqlPlayerAllField.IdWorld = Convert.ToUInt32(dbDataRecord[i++]);
			// The stored byte is cast straight to the enum. The cast accepts any byte, including
			// one that matches no named member of TypeLeague.
			sqlPlayerAllField.TypeLeague = (TypeLeague)Convert.ToByte(dbDataRecord[i++]);
			sqlPlayerAllField.IdTeam = Convert.ToUInt32(dbDataRecord[i++]);
			sqlPlayerAllField.IdTeamPrevious = Convert.ToUInt32(dbDataRecord[i++]);
			sqlPlayerAllField.IdPlayerType = (Player_Type)Convert.ToByte(dbDataRecord[i++]);
			sqlPlayerAllField.Titular = Convert.ToByte(dbDataRecord[i++]);
			sqlPlayerAllField.IdTeamHighSchool = Convert.ToUInt32(dbDataRecord[i++]);
			sqlPlayerAllField.IdTeamUniversity = Convert.ToUInt32(dbDataRecord[i++]);
			// Convert.ToBoolean turns the 1 or 0 written by the insert and update methods back
			// into true or false.
			sqlPlayerAllField.Signed = Convert.ToBoolean(dbDataRecord[i++]);
			sqlPlayerAllField.Number = Convert.ToByte(dbDataRecord[i++]);
			sqlPlayerAllField.Year = Convert.ToByte(dbDataRecord[i++]);
			// Convert.ToSingle turns whatever numeric type the column returns into a float, for
			// this field and every attribute down to Kick_Base.
			sqlPlayerAllField.Height = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Weight = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Strenght = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Strenght_Base = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Strenght_Potential = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Speed = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Speed_Base = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Speed_Potential = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Acceleration = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Acceleration_Base = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Acceleration_Potential = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Agility = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Agility_Base = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Agility_Potential = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Jumping = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Jumping_Base = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Jumping_Potential = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Stamina = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Stamina_Base = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Stamina_Potential = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Resistance = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Coordination = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Coordination_Base = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Intelligence = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Intelligence_Base = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Discipline = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Discipline_Base = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Moral = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Playmaker = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Work_Ethic = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Life_Style = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Arm = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Arm_Base = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Hand = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Hand_Base = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Foot = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Foot_Base = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Kick = Convert.ToSingle(dbDataRecord[i++]);
			sqlPlayerAllField.Kick_Base = Convert.ToSingle(dbDataRecord[i++]);
			// Fame is read as a UInt16, while the counters that follow are read as bytes. Convert
			// throws OverflowException when a stored value does not fit its target type; for
			// example, 256 does not fit Loyalty.
			sqlPlayerAllField.Fame = Convert.ToUInt16(dbDataRecord[i++]);
			sqlPlayerAllField.Loyalty = Convert.ToByte(dbDataRecord[i++]);
			sqlPlayerAllField.Affinity = Convert.ToByte(dbDataRecord[i++]);
			sqlPlayerAllField.AffinityOld = Convert.ToByte(dbDataRecord[i++]);
			sqlPlayerAllField.RefuseToPlay = Convert.ToBoolean(dbDataRecord[i++]);
			sqlPlayerAllField.WeekInjury = Convert.ToByte(dbDataRecord[i++]);
			sqlPlayerAllField.WeekSuspension = Convert.ToByte(dbDataRecord[i++]);
			// Position is read as an Int64, matching its long type, and a stored 0 comes back as
			// 0.
			sqlPlayerAllField.Position = Convert.ToInt64(dbDataRecord[i++]);
			// The skill ids are read as UInt64. A 0 written by GetValue comes back as a set value
			// of 0, not as an unset one.
			sqlPlayerAllField.IdSkillOne = Convert.ToUInt64(dbDataRecord[i++]);
			sqlPlayerAllField.IdSkillTwo = Convert.ToUInt64(dbDataRecord[i++]);

			// After binding, every nullable field holds a value. Passing this object on to
			// GetFieldValue or to the update lists therefore gives a pair for every column, except
			// Position when it is 0.
			return sqlPlayerAllField;
		}

		/// <summary>
		/// Retourne la liste issu du dictionnaire
		/// </summary>
		/// <returns></returns>
		public override SqlDictionary GetDictionary()
		{
			// Returns a new SqlDictionary typed to SqlPlayerAllField on each call, and nothing is
			// kept between calls.
			return new SqlDictionary<SqlPlayerAllField>();
		}
	} // End of Class
} // End of Namespace

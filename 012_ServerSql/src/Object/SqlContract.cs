/*
 * Holds one contract row between a player and a team, exposing its nullable columns as
 * serializable properties that report changes, plus derived read-only values for display. Each
 * setter stores the new value and calls RaisePropertyChanged with the property's name only when
 * the value differs, so assigning the same value again does nothing. Lenght, TotalSalary and
 * Compensation are recomputed from the stored fields on every read, and the string forms pass
 * through FormatSalary to get a fixed width. PropertiesCollection combines these values into
 * labelled entries for a localized view.
 */
using System;
using System.Runtime.Serialization;
using Client.Utils;

using System.Collections.ObjectModel;

namespace Server.Sql.Object
{
    [Serializable]
	public class SqlContract : SqlObject
	{
        #region Champs
        /// <summary>
        /// Fraction of the annual salary used by Compensation, that is 15 percent.
        /// </summary>
        private const float _compensationPercentage = 0.15f;

        private uint? AnnualSalaryField;

        private DateTime? DateLimitField;

        private uint? EndSeasonField;

        private uint? GuaranteeField;

        private ulong? IdPlayerField;

        private uint? IdTeamField;

        private ulong? IdWorldField;

        private bool? IsOfferField;

        private uint? SigningBonusField;

        private uint? StartSeasonField;
        #endregion

        #region Propriétés, bindables WPF
        /// <summary>
        /// IsRequired makes the data contract serializer expect this member when reading; the same
        /// holds for each property below. The setter compares with Nullable Equals, so null to null
        /// counts as no change and null to a value counts as a change.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public uint? AnnualSalary
		{
			get
			{
				return this.AnnualSalaryField;
			}
			set
			{
                if (!this.AnnualSalaryField.Equals(value))
                {
					this.AnnualSalaryField = value;

                    this.RaisePropertyChanged("AnnualSalary");
                }
			}
		}
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public DateTime? DateLimit
		{
			get
			{
				return this.DateLimitField;
			}
			set
			{
                if (!this.DateLimitField.Equals(value))
                {
					this.DateLimitField = value;
                    
                    this.RaisePropertyChanged("DateLimit");
				}
			}
		}
       [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public uint? EndSeason
		{
			get
			{
				return this.EndSeasonField;
			}
			set
			{
                if (!this.EndSeasonField.Equals(value))
                {
					this.EndSeasonField = value;
                    
                    this.RaisePropertyChanged("EndSeason");
				}
			}
		}
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public uint? Guarantee
		{
			get
			{
				return this.GuaranteeField;
			}
			set
			{
                if (!this.GuaranteeField.Equals(value))
                {
					this.GuaranteeField = value;
                    
                    this.RaisePropertyChanged("Guarantee");
				}
			}
		}
		[System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public ulong? IdPlayer
		{
			get
			{
				return this.IdPlayerField;
			}
			set
			{
                if (!this.IdPlayerField.Equals(value))
                {
					this.IdPlayerField = value;
                    
                    this.RaisePropertyChanged("IdPlayer");
				}
			}
		}
		[System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public uint? IdTeam
		{
			get
			{
				return this.IdTeamField;
			}
			set
			{
                if (!this.IdTeamField.Equals(value))
                {
					this.IdTeamField = value;
                    
                    this.RaisePropertyChanged("IdTeam");
				}
			}
		}
		[System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public ulong? IdWorld
		{
			get
			{
				return this.IdWorldField;
			}
			set
			{
                if (!this.IdWorldField.Equals(value))
                {
					this.IdWorldField = value;
                    
                    this.RaisePropertyChanged("IdWorld");
				}
			}
		}
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
		public bool? IsOffer
		{
			get
			{
				return this.IsOfferField;
			}
			set
			{
                if (!this.IsOfferField.Equals(value))
                {
					this.IsOfferField = value;

                    this.RaisePropertyChanged("IsOffer");
				}
			}
		}
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public uint? SigningBonus
		{
			get
			{
				return this.SigningBonusField;
			}
			set
			{
                if (!this.SigningBonusField.Equals(value))
                {
					this.SigningBonusField = value;
                    
                    this.RaisePropertyChanged("SigningBonus");
				}
			}
		}
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
		public uint? StartSeason
		{
			get
			{
				return this.StartSeasonField;
			}
			set
			{
                if (!this.StartSeasonField.Equals(value))
                {
					this.StartSeasonField = value;
                    
                    this.RaisePropertyChanged("StartSeason");
				}
			}
		}
        #endregion

        #region Propriétés, non sérialisables

        /// <summary>
        /// Durée du contrat, exprimé en saison
        /// </summary>
        public uint Lenght
        {
            get
            {
                // Counts seasons inclusively: StartSeason 3 and EndSeason 5 give 5 - 3 + 1 = 3. If
                // either season is null, the lifted arithmetic yields null and Value throws
                // InvalidOperationException.
                return (EndSeason - StartSeason + 1).Value;
            }
        }

        /// <summary>
        /// Salaire total du contrat
        /// </summary>
        public uint TotalSalary
        {
            get
            {
                // Lenght times the annual salary, so 3 seasons at 1000 give 3000; this throws when
                // AnnualSalary or either season is null.
                return (Lenght * AnnualSalary).Value;
            }
        }

        public float Compensation
        {
            get
            {
                // 15 percent of AnnualSalary as a float, so 100000 gives 15000; this throws if
                // AnnualSalary is null.
                return _compensationPercentage * (float)(AnnualSalary.Value);
            }
        }

        /// <summary>
        /// Affichage humain.
        /// Un chiffre + le symbole monnuaire
        /// </summary>
        public string CompensationString
        {
            get
            {
                // The cast to uint drops any fractional part before formatting.
                return FormatSalary((uint)this.Compensation);
            }
        }

        /// <summary>
        /// Affichage humain.
        /// Un chiffre + le symbole monnuaire
        /// </summary>
        public string SigningBonusString
        {
            get
            {
                // Throws InvalidOperationException when SigningBonus is null.
                return FormatSalary(SigningBonus.Value);
            }
        }

        /// <summary>
        /// Met en forme un int au format string.
        /// Ensure que chaque string ont la même longueur (ajoute des espaces pour compenser l'ecart en fonction du nb de chiffre du chiffre
        /// </summary>
        /// <param name="iWage"></param>
        /// <returns></returns>
        private string FormatSalary(uint iWage)
        {
            // Zero is handled separately because a format made only of # placeholders prints
            // nothing for zero; this result is not padded.
            if (iWage == 0)
                return "0 $";
            
            // Digits fill the groups from the right, with literal spaces between the groups:
            // 1234567 gives "1 234 567 $", which is 11 characters.
            string sSalary = string.Format("{0:### ### ###}", iWage) + " $";
            // Left-pads to 13 characters, so the example above gets two leading spaces; longer
            // strings are left as they are, because the loop runs only while i is positive.
            int i = 13 - sSalary.Length;
            while (i-- > 0)
                sSalary = " " + sSalary;
            
            return sSalary;
        }
        #endregion

        #region ICustomTypeProvider

        public ObservableCollection<Client.Utils.PropertieDescriptorLocalized> PropertiesCollection
        {
            get
            {
                // A new collection is built on every read; it needs StartSeason, EndSeason and
                // AnnualSalary to be set, since TotalSalary and AnnualSalary.Value throw on null.
                return new ObservableCollection<PropertieDescriptorLocalized>()
                {
                    new PropertieDescriptorLocalized("START_SEASON",StartSeason),
                    new PropertieDescriptorLocalized("END_SEASON",EndSeason),
                    new PropertieDescriptorLocalized("TOTAL_SALARY",FormatSalary(TotalSalary)),
                    new PropertieDescriptorLocalized("ANNUAL_SALARY",FormatSalary(AnnualSalary.Value))
                };
            }
        }
        #endregion
    }
}

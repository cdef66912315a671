/*
 * Holds the creation bounds of a player type: a Min and a Max int for each of twenty attributes,
 * and a Potentiel int for six of them (Acceleration, Agility, Jumping, Speed, Stamina and
 * Strenght). Each value sits in a private field behind a DataMember property. The setter compares
 * the new value with int Equals and, only when it differs, stores it and then passes the
 * property's own name to RaisePropertyChanged. Nothing here checks that a Min stays at or below
 * its Max, or that any value falls in a range.
 */
using System;
using Server.Sql.Object;

namespace Server.Sql.Object
{
    public class SqlPlayerType : SqlObject
    {
        /// <summary>
        /// Backing fields start at 0, so a newly built instance reports every bound and potential
        /// as 0 until it is set.
        /// </summary>
        private int Acceleration_Creation_MaxField;
        private int Acceleration_Creation_MinField;
        private int Acceleration_PotentielField;
        private int Agility_Creation_MaxField;
        private int Agility_Creation_MinField;
        private int Agility_PotentielField;
        private int Arm_Creation_MaxField;
        private int Arm_Creation_MinField;
        private int Coordination_Creation_MaxField;
        private int Coordination_Creation_MinField;
        private int Discipline_Creation_MaxField;
        private int Discipline_Creation_MinField;
        private int Foot_Creation_MaxField;
        private int Foot_Creation_MinField;
        private int Hand_Creation_MaxField;
        private int Hand_Creation_MinField;
        private int Height_Creation_MaxField;
        private int Height_Creation_MinField;
        private int Intelligence_Creation_MaxField;
        private int Intelligence_Creation_MinField;
        private int Jumping_Creation_MaxField;
        private int Jumping_Creation_MinField;
        private int Jumping_PotentielField;
        private int Kick_Creation_MaxField;
        private int Kick_Creation_MinField;
        private int Life_Style_Creation_MaxField;
        private int Life_Style_Creation_MinField;
        private int Moral_Creation_MaxField;
        private int Moral_Creation_MinField;
        private int Playmaker_Creation_MaxField;
        private int Playmaker_Creation_MinField;
        private int Resistance_Creation_MaxField;
        private int Resistance_Creation_MinField;
        private int Speed_Creation_MaxField;
        private int Speed_Creation_MinField;
        private int Speed_PotentielField;
        private int Stamina_Creation_MaxField;
        private int Stamina_Creation_MinField;
        private int Stamina_PotentielField;
        private int Strenght_Creation_MaxField;
        private int Strenght_Creation_MinField;
        private int Strenght_PotentielField;
        private int Weight_Creation_MaxField;
        private int Weight_Creation_MinField;
        private int Work_Ethic_Creation_MaxField;
        private int Work_Ethic_Creation_MinField;

        /// <summary>
        /// Upper creation bound for Acceleration; no code here keeps it at or above
        /// Acceleration_Creation_Min.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Acceleration_Creation_Max
        {
            get
            {
                return this.Acceleration_Creation_MaxField;
            }
            set
            {
                // int Equals compares by value, so writing 12 over a stored 12 returns at once,
                // while writing 13 stores 13 and notifies "Acceleration_Creation_Max".
                if ((this.Acceleration_Creation_MaxField.Equals(value) != true))
                {
                    this.Acceleration_Creation_MaxField = value;
                    this.RaisePropertyChanged("Acceleration_Creation_Max");
                }
            }
        }

        /// <summary>
        /// Lower creation bound for Acceleration, linked to Acceleration_Creation_Max by name only.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Acceleration_Creation_Min
        {
            get
            {
                return this.Acceleration_Creation_MinField;
            }
            set
            {
                if ((this.Acceleration_Creation_MinField.Equals(value) != true))
                {
                    this.Acceleration_Creation_MinField = value;
                    this.RaisePropertyChanged("Acceleration_Creation_Min");
                }
            }
        }

        /// <summary>
        /// One of the six Potentiel values; it is stored apart from the Min and Max bounds and is
        /// not derived from them.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Acceleration_Potentiel
        {
            get
            {
                return this.Acceleration_PotentielField;
            }
            set
            {
                if ((this.Acceleration_PotentielField.Equals(value) != true))
                {
                    this.Acceleration_PotentielField = value;
                    this.RaisePropertyChanged("Acceleration_Potentiel");
                }
            }
        }

        /// <summary>
        /// Renaming this property means changing the string literal passed to RaisePropertyChanged
        /// as well, because the compiler does not tie the two together.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Agility_Creation_Max
        {
            get
            {
                return this.Agility_Creation_MaxField;
            }
            set
            {
                if ((this.Agility_Creation_MaxField.Equals(value) != true))
                {
                    this.Agility_Creation_MaxField = value;
                    this.RaisePropertyChanged("Agility_Creation_Max");
                }
            }
        }

        /// <summary>
        /// Lower Agility bound; an assignment of the current value is dropped before any
        /// notification.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Agility_Creation_Min
        {
            get
            {
                return this.Agility_Creation_MinField;
            }
            set
            {
                if ((this.Agility_Creation_MinField.Equals(value) != true))
                {
                    this.Agility_Creation_MinField = value;
                    this.RaisePropertyChanged("Agility_Creation_Min");
                }
            }
        }

        /// <summary>
        /// Agility is one of the six attributes that have a Potentiel value next to their bounds.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Agility_Potentiel
        {
            get
            {
                return this.Agility_PotentielField;
            }
            set
            {
                if ((this.Agility_PotentielField.Equals(value) != true))
                {
                    this.Agility_PotentielField = value;
                    this.RaisePropertyChanged("Agility_Potentiel");
                }
            }
        }

        /// <summary>
        /// Arm has only creation bounds and no Potentiel, as do thirteen other attributes in this
        /// class.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Arm_Creation_Max
        {
            get
            {
                return this.Arm_Creation_MaxField;
            }
            set
            {
                if ((this.Arm_Creation_MaxField.Equals(value) != true))
                {
                    this.Arm_Creation_MaxField = value;
                    this.RaisePropertyChanged("Arm_Creation_Max");
                }
            }
        }

        /// <summary>
        /// Lower Arm bound; its setter runs the same compare, store and notify sequence as every
        /// property in the class.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Arm_Creation_Min
        {
            get
            {
                return this.Arm_Creation_MinField;
            }
            set
            {
                if ((this.Arm_Creation_MinField.Equals(value) != true))
                {
                    this.Arm_Creation_MinField = value;
                    this.RaisePropertyChanged("Arm_Creation_Min");
                }
            }
        }

        /// <summary>
        /// A plain int, so negative values, or values below Coordination_Creation_Min, are accepted
        /// as given.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Coordination_Creation_Max
        {
            get
            {
                return this.Coordination_Creation_MaxField;
            }
            set
            {
                if ((this.Coordination_Creation_MaxField.Equals(value) != true))
                {
                    this.Coordination_Creation_MaxField = value;
                    this.RaisePropertyChanged("Coordination_Creation_Max");
                }
            }
        }

        /// <summary>
        /// Lower Coordination bound; the field is stored before RaisePropertyChanged runs, so
        /// anything it calls that reads the property sees the new value.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Coordination_Creation_Min
        {
            get
            {
                return this.Coordination_Creation_MinField;
            }
            set
            {
                if ((this.Coordination_Creation_MinField.Equals(value) != true))
                {
                    this.Coordination_Creation_MinField = value;
                    this.RaisePropertyChanged("Coordination_Creation_Min");
                }
            }
        }

        /// <summary>
        /// Upper Discipline bound, exposed to data-contract serialization by its DataMember
        /// attribute, as are all forty-six properties here.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Discipline_Creation_Max
        {
            get
            {
                return this.Discipline_Creation_MaxField;
            }
            set
            {
                if ((this.Discipline_Creation_MaxField.Equals(value) != true))
                {
                    this.Discipline_Creation_MaxField = value;
                    this.RaisePropertyChanged("Discipline_Creation_Max");
                }
            }
        }

        /// <summary>
        /// Lower Discipline bound; the getter returns the field directly, with no computation or
        /// substituted default.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Discipline_Creation_Min
        {
            get
            {
                return this.Discipline_Creation_MinField;
            }
            set
            {
                if ((this.Discipline_Creation_MinField.Equals(value) != true))
                {
                    this.Discipline_Creation_MinField = value;
                    this.RaisePropertyChanged("Discipline_Creation_Min");
                }
            }
        }

        /// <summary>
        /// Upper Foot bound; writing 0 to a new instance raises nothing, because the field already
        /// holds 0.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Foot_Creation_Max
        {
            get
            {
                return this.Foot_Creation_MaxField;
            }
            set
            {
                if ((this.Foot_Creation_MaxField.Equals(value) != true))
                {
                    this.Foot_Creation_MaxField = value;
                    this.RaisePropertyChanged("Foot_Creation_Max");
                }
            }
        }

        /// <summary>
        /// Lower Foot bound, kept in its own backing field apart from Foot_Creation_Max.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Foot_Creation_Min
        {
            get
            {
                return this.Foot_Creation_MinField;
            }
            set
            {
                if ((this.Foot_Creation_MinField.Equals(value) != true))
                {
                    this.Foot_Creation_MinField = value;
                    this.RaisePropertyChanged("Foot_Creation_Min");
                }
            }
        }

        /// <summary>
        /// Upper Hand bound; starting from 0, assigning 8 twice in a row notifies only on the first
        /// assignment.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Hand_Creation_Max
        {
            get
            {
                return this.Hand_Creation_MaxField;
            }
            set
            {
                if ((this.Hand_Creation_MaxField.Equals(value) != true))
                {
                    this.Hand_Creation_MaxField = value;
                    this.RaisePropertyChanged("Hand_Creation_Max");
                }
            }
        }

        /// <summary>
        /// Lower Hand bound; Hand has no Potentiel counterpart.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Hand_Creation_Min
        {
            get
            {
                return this.Hand_Creation_MinField;
            }
            set
            {
                if ((this.Hand_Creation_MinField.Equals(value) != true))
                {
                    this.Hand_Creation_MinField = value;
                    this.RaisePropertyChanged("Hand_Creation_Min");
                }
            }
        }

        /// <summary>
        /// Upper Height bound, an int with no unit or scale fixed by this class.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Height_Creation_Max
        {
            get
            {
                return this.Height_Creation_MaxField;
            }
            set
            {
                if ((this.Height_Creation_MaxField.Equals(value) != true))
                {
                    this.Height_Creation_MaxField = value;
                    this.RaisePropertyChanged("Height_Creation_Max");
                }
            }
        }

        /// <summary>
        /// Lower Height bound; equality is tested before assignment, so no notification is ever
        /// sent for an unchanged value.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Height_Creation_Min
        {
            get
            {
                return this.Height_Creation_MinField;
            }
            set
            {
                if ((this.Height_Creation_MinField.Equals(value) != true))
                {
                    this.Height_Creation_MinField = value;
                    this.RaisePropertyChanged("Height_Creation_Min");
                }
            }
        }

        /// <summary>
        /// Upper Intelligence bound; like the other bounds it is set one property at a time, so a
        /// Min and Max pair can briefly differ from the intended pair between the two assignments.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Intelligence_Creation_Max
        {
            get
            {
                return this.Intelligence_Creation_MaxField;
            }
            set
            {
                if ((this.Intelligence_Creation_MaxField.Equals(value) != true))
                {
                    this.Intelligence_Creation_MaxField = value;
                    this.RaisePropertyChanged("Intelligence_Creation_Max");
                }
            }
        }

        /// <summary>
        /// Lower Intelligence bound, with its own notification name "Intelligence_Creation_Min".
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Intelligence_Creation_Min
        {
            get
            {
                return this.Intelligence_Creation_MinField;
            }
            set
            {
                if ((this.Intelligence_Creation_MinField.Equals(value) != true))
                {
                    this.Intelligence_Creation_MinField = value;
                    this.RaisePropertyChanged("Intelligence_Creation_Min");
                }
            }
        }

        /// <summary>
        /// Upper Jumping bound; Jumping also has a Potentiel, stored separately below.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Jumping_Creation_Max
        {
            get
            {
                return this.Jumping_Creation_MaxField;
            }
            set
            {
                if ((this.Jumping_Creation_MaxField.Equals(value) != true))
                {
                    this.Jumping_Creation_MaxField = value;
                    this.RaisePropertyChanged("Jumping_Creation_Max");
                }
            }
        }

        /// <summary>
        /// Lower Jumping bound; a change here leaves Jumping_Creation_Max and Jumping_Potentiel
        /// untouched.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Jumping_Creation_Min
        {
            get
            {
                return this.Jumping_Creation_MinField;
            }
            set
            {
                if ((this.Jumping_Creation_MinField.Equals(value) != true))
                {
                    this.Jumping_Creation_MinField = value;
                    this.RaisePropertyChanged("Jumping_Creation_Min");
                }
            }
        }

        /// <summary>
        /// Jumping's Potentiel value; setting it sends its own notification name and none for the
        /// Jumping bounds.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Jumping_Potentiel
        {
            get
            {
                return this.Jumping_PotentielField;
            }
            set
            {
                if ((this.Jumping_PotentielField.Equals(value) != true))
                {
                    this.Jumping_PotentielField = value;
                    this.RaisePropertyChanged("Jumping_Potentiel");
                }
            }
        }

        /// <summary>
        /// Upper Kick bound; Kick has creation bounds only.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Kick_Creation_Max
        {
            get
            {
                return this.Kick_Creation_MaxField;
            }
            set
            {
                if ((this.Kick_Creation_MaxField.Equals(value) != true))
                {
                    this.Kick_Creation_MaxField = value;
                    this.RaisePropertyChanged("Kick_Creation_Max");
                }
            }
        }

        /// <summary>
        /// Lower Kick bound; moving from 3 to 4 stores 4 and notifies "Kick_Creation_Min", while
        /// assigning 4 again does nothing.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Kick_Creation_Min
        {
            get
            {
                return this.Kick_Creation_MinField;
            }
            set
            {
                if ((this.Kick_Creation_MinField.Equals(value) != true))
                {
                    this.Kick_Creation_MinField = value;
                    this.RaisePropertyChanged("Kick_Creation_Min");
                }
            }
        }

        /// <summary>
        /// Upper Life_Style bound; the underscore inside the attribute name is part of both the
        /// property name and the notified string.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Life_Style_Creation_Max
        {
            get
            {
                return this.Life_Style_Creation_MaxField;
            }
            set
            {
                if ((this.Life_Style_Creation_MaxField.Equals(value) != true))
                {
                    this.Life_Style_Creation_MaxField = value;
                    this.RaisePropertyChanged("Life_Style_Creation_Max");
                }
            }
        }

        /// <summary>
        /// Lower Life_Style bound, compared, stored and notified the same way as every other int
        /// here.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Life_Style_Creation_Min
        {
            get
            {
                return this.Life_Style_Creation_MinField;
            }
            set
            {
                if ((this.Life_Style_Creation_MinField.Equals(value) != true))
                {
                    this.Life_Style_Creation_MinField = value;
                    this.RaisePropertyChanged("Life_Style_Creation_Min");
                }
            }
        }

        /// <summary>
        /// Upper Moral bound; the getter has no side effects, so reading it never notifies.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Moral_Creation_Max
        {
            get
            {
                return this.Moral_Creation_MaxField;
            }
            set
            {
                if ((this.Moral_Creation_MaxField.Equals(value) != true))
                {
                    this.Moral_Creation_MaxField = value;
                    this.RaisePropertyChanged("Moral_Creation_Max");
                }
            }
        }

        /// <summary>
        /// Lower Moral bound; each assignment that changes the value notifies once, and only once.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Moral_Creation_Min
        {
            get
            {
                return this.Moral_Creation_MinField;
            }
            set
            {
                if ((this.Moral_Creation_MinField.Equals(value) != true))
                {
                    this.Moral_Creation_MinField = value;
                    this.RaisePropertyChanged("Moral_Creation_Min");
                }
            }
        }

        /// <summary>
        /// Upper Playmaker bound, one of the fourteen attributes that have no Potentiel value.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Playmaker_Creation_Max
        {
            get
            {
                return this.Playmaker_Creation_MaxField;
            }
            set
            {
                if ((this.Playmaker_Creation_MaxField.Equals(value) != true))
                {
                    this.Playmaker_Creation_MaxField = value;
                    this.RaisePropertyChanged("Playmaker_Creation_Max");
                }
            }
        }

        /// <summary>
        /// Lower Playmaker bound; nothing links it to Playmaker_Creation_Max beyond the shared
        /// prefix of their names.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Playmaker_Creation_Min
        {
            get
            {
                return this.Playmaker_Creation_MinField;
            }
            set
            {
                if ((this.Playmaker_Creation_MinField.Equals(value) != true))
                {
                    this.Playmaker_Creation_MinField = value;
                    this.RaisePropertyChanged("Playmaker_Creation_Min");
                }
            }
        }

        /// <summary>
        /// Upper Resistance bound; any int is accepted, including int.MinValue and int.MaxValue.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Resistance_Creation_Max
        {
            get
            {
                return this.Resistance_Creation_MaxField;
            }
            set
            {
                if ((this.Resistance_Creation_MaxField.Equals(value) != true))
                {
                    this.Resistance_Creation_MaxField = value;
                    this.RaisePropertyChanged("Resistance_Creation_Max");
                }
            }
        }

        /// <summary>
        /// Lower Resistance bound; two instances with equal values still notify independently,
        /// since each setter compares only against its own field.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Resistance_Creation_Min
        {
            get
            {
                return this.Resistance_Creation_MinField;
            }
            set
            {
                if ((this.Resistance_Creation_MinField.Equals(value) != true))
                {
                    this.Resistance_Creation_MinField = value;
                    this.RaisePropertyChanged("Resistance_Creation_Min");
                }
            }
        }

        /// <summary>
        /// Upper Speed bound; Speed is among the six attributes with a Potentiel value.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Speed_Creation_Max
        {
            get
            {
                return this.Speed_Creation_MaxField;
            }
            set
            {
                if ((this.Speed_Creation_MaxField.Equals(value) != true))
                {
                    this.Speed_Creation_MaxField = value;
                    this.RaisePropertyChanged("Speed_Creation_Max");
                }
            }
        }

        /// <summary>
        /// Lower Speed bound; a change to it does not touch Speed_Potentiel.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Speed_Creation_Min
        {
            get
            {
                return this.Speed_Creation_MinField;
            }
            set
            {
                if ((this.Speed_Creation_MinField.Equals(value) != true))
                {
                    this.Speed_Creation_MinField = value;
                    this.RaisePropertyChanged("Speed_Creation_Min");
                }
            }
        }

        /// <summary>
        /// Speed's Potentiel value, kept in its own field and notified under "Speed_Potentiel".
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Speed_Potentiel
        {
            get
            {
                return this.Speed_PotentielField;
            }
            set
            {
                if ((this.Speed_PotentielField.Equals(value) != true))
                {
                    this.Speed_PotentielField = value;
                    this.RaisePropertyChanged("Speed_Potentiel");
                }
            }
        }

        /// <summary>
        /// Upper Stamina bound; Stamina also carries a Potentiel value.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Stamina_Creation_Max
        {
            get
            {
                return this.Stamina_Creation_MaxField;
            }
            set
            {
                if ((this.Stamina_Creation_MaxField.Equals(value) != true))
                {
                    this.Stamina_Creation_MaxField = value;
                    this.RaisePropertyChanged("Stamina_Creation_Max");
                }
            }
        }

        /// <summary>
        /// Lower Stamina bound; setting it from 0 to 2 stores 2 and notifies
        /// "Stamina_Creation_Min".
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Stamina_Creation_Min
        {
            get
            {
                return this.Stamina_Creation_MinField;
            }
            set
            {
                if ((this.Stamina_Creation_MinField.Equals(value) != true))
                {
                    this.Stamina_Creation_MinField = value;
                    this.RaisePropertyChanged("Stamina_Creation_Min");
                }
            }
        }

        /// <summary>
        /// Stamina's Potentiel value, independent of both Stamina bounds.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Stamina_Potentiel
        {
            get
            {
                return this.Stamina_PotentielField;
            }
            set
            {
                if ((this.Stamina_PotentielField.Equals(value) != true))
                {
                    this.Stamina_PotentielField = value;
                    this.RaisePropertyChanged("Stamina_Potentiel");
                }
            }
        }

        /// <summary>
        /// Upper Strenght bound; the notified string uses the same spelling as the property name,
        /// which the two must share.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Strenght_Creation_Max
        {
            get
            {
                return this.Strenght_Creation_MaxField;
            }
            set
            {
                if ((this.Strenght_Creation_MaxField.Equals(value) != true))
                {
                    this.Strenght_Creation_MaxField = value;
                    this.RaisePropertyChanged("Strenght_Creation_Max");
                }
            }
        }

        /// <summary>
        /// Lower Strenght bound, compared by value before it is stored.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Strenght_Creation_Min
        {
            get
            {
                return this.Strenght_Creation_MinField;
            }
            set
            {
                if ((this.Strenght_Creation_MinField.Equals(value) != true))
                {
                    this.Strenght_Creation_MinField = value;
                    this.RaisePropertyChanged("Strenght_Creation_Min");
                }
            }
        }

        /// <summary>
        /// Strenght's Potentiel value, the last of the six Potentiel properties.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Strenght_Potentiel
        {
            get
            {
                return this.Strenght_PotentielField;
            }
            set
            {
                if ((this.Strenght_PotentielField.Equals(value) != true))
                {
                    this.Strenght_PotentielField = value;
                    this.RaisePropertyChanged("Strenght_Potentiel");
                }
            }
        }

        /// <summary>
        /// Upper Weight bound, an int with no unit defined by this class.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Weight_Creation_Max
        {
            get
            {
                return this.Weight_Creation_MaxField;
            }
            set
            {
                if ((this.Weight_Creation_MaxField.Equals(value) != true))
                {
                    this.Weight_Creation_MaxField = value;
                    this.RaisePropertyChanged("Weight_Creation_Max");
                }
            }
        }

        /// <summary>
        /// Lower Weight bound; repeating the stored value leaves both the field and the listeners
        /// untouched.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Weight_Creation_Min
        {
            get
            {
                return this.Weight_Creation_MinField;
            }
            set
            {
                if ((this.Weight_Creation_MinField.Equals(value) != true))
                {
                    this.Weight_Creation_MinField = value;
                    this.RaisePropertyChanged("Weight_Creation_Min");
                }
            }
        }

        /// <summary>
        /// Upper Work_Ethic bound; Work_Ethic has creation bounds only.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Work_Ethic_Creation_Max
        {
            get
            {
                return this.Work_Ethic_Creation_MaxField;
            }
            set
            {
                if ((this.Work_Ethic_Creation_MaxField.Equals(value) != true))
                {
                    this.Work_Ethic_Creation_MaxField = value;
                    this.RaisePropertyChanged("Work_Ethic_Creation_Max");
                }
            }
        }

        /// <summary>
        /// Lower Work_Ethic bound, the last of the forty-six properties, all built on the same
        /// setter pattern.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Work_Ethic_Creation_Min
        {
            get
            {
                return this.Work_Ethic_Creation_MinField;
            }
            set
            {
                if ((this.Work_Ethic_Creation_MinField.Equals(value) != true))
                {
                    this.Work_Ethic_Creation_MinField = value;
                    this.RaisePropertyChanged("Work_Ethic_Creation_Min");
                }
            }
        }
    }
}

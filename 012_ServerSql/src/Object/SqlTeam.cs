/*
 * Holds one team's data as nullable values and turns two of its colors into WPF brushes. Every
 * data property setter checks the new value against its backing field and calls the inherited
 * RaisePropertyChanged only when the check finds a change. Name and City are title-cased with the
 * invariant culture. BrushPrimary and BrushSecondary build brushes from the primary and secondary
 * colors through ImageManager. The first time either brush is read, a handler is attached that
 * turns color change notifications into brush change notifications. The helmet image is stored
 * apart from the data members as an untyped field.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using Client.Utils;
using Toolkit = Server.Sql;
using System.Globalization;
 
namespace Server.Sql.Object
{
  /// <summary>
  /// The PropertyChanged event and RaisePropertyChanged used throughout are not declared here, so
  /// they come from SqlObject, which also receives the id passed to the second constructor.
  /// </summary>
  [Serializable]
  public class SqlTeam : SqlObject
  {
    /// <summary>
    /// Backing store for City; it holds whatever the City setter produced, and the getter
    /// lowercases and title-cases it again on every read.
    /// </summary>
    private string CityField;
    /// <summary>
    /// The three color fields hold raw uint values; only the primary and secondary ones feed the
    /// brush properties further down.
    /// </summary>
    private System.Nullable<uint> ColorInterfaceField;
    private System.Nullable<uint> ColorPrimaryField;
    private System.Nullable<uint> ColorSecondaryField;
    private System.Nullable<ulong> IdAssistAttField;
    private System.Nullable<ulong> IdAssistDefField;
    private System.Nullable<ulong> IdDefaultCityField;
    private System.Nullable<ulong> IdDefaultTeamField;
    /// <summary>
    /// The staff id fields get 0UL from the parameterless constructor and null from the id
    /// constructor, so both 0 and null are values a reader can meet.
    /// </summary>
    private System.Nullable<ulong> IdGeneralManagerField;
    private System.Nullable<ulong> IdHeadCoachField;
    private System.Nullable<ulong> IdImageIconField;
    private System.Nullable<ulong> IdImageMotifField;
    /// <summary>
    /// The objective ids are signed int, unlike the ulong ids around them.
    /// </summary>
    private System.Nullable<int> IdObjectiveAttField;
    private System.Nullable<int> IdObjectiveDefField;
    private System.Nullable<int> IdObjectiveHeadField;
    private System.Nullable<ulong> IdOwnerField;
    /// <summary>
    /// Six bonus-type bytes form three pairs, a value and a Def value for each of GM, HC and
    /// Assitant, and both constructors treat each pair alike.
    /// </summary>
    private System.Nullable<byte> IdTypeBonusAssitantField;
    private System.Nullable<byte> IdTypeBonusAssitantDefField;
    private System.Nullable<byte> IdTypeBonusGMField;
    private System.Nullable<byte> IdTypeBonusGMDefField;
    private System.Nullable<byte> IdTypeBonusHCField;
    private System.Nullable<byte> IdTypeBonusHCDefField;
    private System.Nullable<ulong> IdWorldField;
    /// <summary>
    /// Toolkit is the alias for Server.Sql declared in the usings, and the enum types of these
    /// nullable fields are looked up there.
    /// </summary>
    private System.Nullable<Toolkit.TypeLatitude> LatitudeField;
    private System.Nullable<Toolkit.TypeLeague> LeagueField;
    private string NameField;
    private System.Nullable<Toolkit.TypeDay> PhilosophyDayField;
    private System.Nullable<uint> PhilosophySeasonField;
    private System.Nullable<Toolkit.TypeStadium> StadiumField;
    private string StadiumNameField;
    private System.Nullable<Toolkit.TypeGameClass> TypePlaybookAttField;
    private System.Nullable<Toolkit.TypeGameClass> TypePlaybookDefField;
    /// <summary>
    /// Unlike the other backing fields this one is lower-case and has no Field suffix; only the
    /// TypeCoach property reads and writes it.
    /// </summary>
    private System.Nullable<Toolkit.TypeCoach> typeCoach;

    /// <summary>
    /// Builds a new team in which staff and objective ids, bonus types, ColorInterface and
    /// PhilosophySeason become zero and PhilosophyDay becomes First, while names, colors, images,
    /// world, owner, default ids and playbooks stay null. The values pass through the setters, so
    /// each one that moves a null field to zero or First raises its PropertyChanged notification.
    /// </summary>
    public SqlTeam() : base()
    {
      Name = null;
      City = null;
      Stadium = null;
      Latitude = null;
      League = null;
      // The primary and secondary colors stay null, so until they are set both brush properties
      // take the GetBrush overload that has no argument.
      ColorPrimary = null;
      ColorSecondary = null;
      ColorInterface = 0U;
      IdImageIcon = null;
      IdImageMotif = null;
      IdObjectiveHead = 0;
      IdObjectiveDef = 0;
      IdObjectiveAtt = 0;
      IdGeneralManager = 0UL;
      IdHeadCoach = 0UL;
      IdAssistDef = 0UL;
      IdAssistAtt = 0UL;
      IdWorld = null;
      IdOwner = null;
      IdTypeBonusGM = (byte)0;
      IdTypeBonusHC = (byte)0;
      IdTypeBonusAssitant = (byte)0;
      StadiumName = null;
      IdTypeBonusGMDef = (byte)0;
      IdTypeBonusHCDef = (byte)0;
      IdTypeBonusAssitantDef = (byte)0;
      IdDefaultTeam = null;
      IdDefaultCity = null;
      PhilosophySeason = 0U;
      // TypeDay.First resolves without the Toolkit alias because this namespace is nested inside
      // Server.Sql.
      PhilosophyDay = TypeDay.First;
      TypePlaybookAtt = null;
      TypePlaybookDef = null;
      TypeCoach = null;
    }

    /// <summary>
    /// Passes id to the base and leaves every property null, including those that the parameterless
    /// constructor sets to zero or First. All the backing fields already start null, so each of
    /// these assignments finds no change and raises nothing.
    /// </summary>
    public SqlTeam(ulong id) : base(id)
    {
      Name = null;
      City = null;
      Stadium = null;
      Latitude = null;
      League = null;
      ColorPrimary = null;
      ColorSecondary = null;
      ColorInterface = null;
      IdImageIcon = null;
      IdImageMotif = null;
      IdObjectiveHead = null;
      IdObjectiveDef = null;
      IdObjectiveAtt = null;
      IdGeneralManager = null;
      IdHeadCoach = null;
      IdAssistDef = null;
      IdAssistAtt = null;
      IdWorld = null;
      IdOwner = null;
      IdTypeBonusGM = null;
      IdTypeBonusHC = null;
      IdTypeBonusAssitant = null;
      StadiumName = null;
      IdTypeBonusGMDef = null;
      IdTypeBonusHCDef = null;
      IdTypeBonusAssitantDef = null;
      IdDefaultTeam = null;
      IdDefaultCity = null;
      PhilosophySeason = null;
      PhilosophyDay = null;
      TypePlaybookAtt = null;
      TypePlaybookDef = null;
      TypeCoach = null;
    }

    /// <summary>
    /// Created on the first read of either brush property and then kept, so ColorChanged is
    /// attached to PropertyChanged exactly once whichever brush is read first; null means no brush
    /// has been read yet.
    /// </summary>
    private PropertyChangedEventHandler m_ColorChangedHandler = null;

    /// <summary>
    /// Not a DataMember, so the helmet image is not part of the data contract.
    /// Held as object so that SqlTeam loads where WPF is missing (the scheduler under Mono).
    /// </summary>
    private object m_Helmet = null;

    /// <summary>
    /// The getter returns null for null and otherwise lowercases and then title-cases, so a stored
    /// "NEW YORK" reads back as "New York". The lowercasing is needed because ToTitleCase leaves
    /// words that are wholly upper case unchanged.
    /// </summary>
    [DataMemberAttribute(IsRequired = true)]
    public System.String City
    {
      get
      {
        if(this.CityField == null)
          return null;
        else
          return CultureInfo.InvariantCulture.TextInfo.ToTitleCase((this.CityField.ToLower()));
      }
      set
      {
        // Change detection is by reference, so an equal string held in a different instance still
        // replaces the field and raises City, while null over null raises nothing.
        if (!object.ReferenceEquals(this.CityField, value)) {
          // The setter title-cases without lowercasing first, so "NEW YORK" is stored as is and is
          // normalized only when the getter reads it.
          this.CityField = value == null ? null : CultureInfo.InvariantCulture.TextInfo.ToTitleCase((value.ToString
                      ()));
          this.RaisePropertyChanged("City");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<uint> ColorInterface
    {
      get
      {
        return this.ColorInterfaceField;
      }
      set
      {
        // Nullable Equals with a boxed argument is true when both sides are null or both hold the
        // same number. So 5 over 5 raises nothing, and neither does null over null, but 0 over
        // null raises ColorInterface. Every nullable setter below uses the same test except
        // TypeCoach.
        if ((this.ColorInterfaceField.Equals(value) != true))
        {
          this.ColorInterfaceField = value;
          this.RaisePropertyChanged("ColorInterface");
        }
      }
    }
    
    /// <summary>
    /// Once a brush property has been read, ColorChanged forwards each change reported here as a
    /// BrushPrimary notification.
    /// </summary>
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<uint> ColorPrimary
    {
      get
      {
        return this.ColorPrimaryField;
      }
      set
      {
        if ((this.ColorPrimaryField.Equals(value) != true))
        {
          this.ColorPrimaryField = value;
          this.RaisePropertyChanged("ColorPrimary");
        }
      }
    }
    
    /// <summary>
    /// Changes reported here become BrushSecondary notifications, again only after a brush property
    /// has been read once.
    /// </summary>
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<uint> ColorSecondary
    {
      get
      {
        return this.ColorSecondaryField;
      }
      set
      {
        if ((this.ColorSecondaryField.Equals(value) != true))
        {
          this.ColorSecondaryField = value;
          this.RaisePropertyChanged("ColorSecondary");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<ulong> IdAssistAtt
    {
      get
      {
        return this.IdAssistAttField;
      }
      set
      {
        if ((this.IdAssistAttField.Equals(value) != true))
        {
          this.IdAssistAttField = value;
          this.RaisePropertyChanged("IdAssistAtt");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<ulong> IdAssistDef
    {
      get
      {
        return this.IdAssistDefField;
      }
      set
      {
        if ((this.IdAssistDefField.Equals(value) != true))
        {
          this.IdAssistDefField = value;
          this.RaisePropertyChanged("IdAssistDef");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<ulong> IdDefaultCity
    {
      get
      {
        return this.IdDefaultCityField;
      }
      set
      {
        if ((this.IdDefaultCityField.Equals(value) != true))
        {
          this.IdDefaultCityField = value;
          this.RaisePropertyChanged("IdDefaultCity");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<ulong> IdDefaultTeam
    {
      get
      {
        return this.IdDefaultTeamField;
      }
      set
      {
        if ((this.IdDefaultTeamField.Equals(value) != true))
        {
          this.IdDefaultTeamField = value;
          this.RaisePropertyChanged("IdDefaultTeam");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<ulong> IdGeneralManager
    {
      get
      {
        return this.IdGeneralManagerField;
      }
      set
      {
        if ((this.IdGeneralManagerField.Equals(value) != true))
        {
          this.IdGeneralManagerField = value;
          this.RaisePropertyChanged("IdGeneralManager");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<ulong> IdHeadCoach
    {
      get
      {
        return this.IdHeadCoachField;
      }
      set
      {
        if ((this.IdHeadCoachField.Equals(value) != true))
        {
          this.IdHeadCoachField = value;
          this.RaisePropertyChanged("IdHeadCoach");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<ulong> IdImageIcon
    {
      get
      {
        return this.IdImageIconField;
      }
      set
      {
        if ((this.IdImageIconField.Equals(value) != true))
        {
          this.IdImageIconField = value;
          this.RaisePropertyChanged("IdImageIcon");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<ulong> IdImageMotif
    {
      get
      {
        return this.IdImageMotifField;
      }
      set
      {
        if ((this.IdImageMotifField.Equals(value) != true))
        {
          this.IdImageMotifField = value;
          this.RaisePropertyChanged("IdImageMotif");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<int> IdObjectiveAtt
    {
      get
      {
        return this.IdObjectiveAttField;
      }
      set
      {
        if ((this.IdObjectiveAttField.Equals(value) != true))
        {
          this.IdObjectiveAttField = value;
          this.RaisePropertyChanged("IdObjectiveAtt");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<int> IdObjectiveDef
    {
      get
      {
        return this.IdObjectiveDefField;
      }
      set
      {
        if ((this.IdObjectiveDefField.Equals(value) != true))
        {
          this.IdObjectiveDefField = value;
          this.RaisePropertyChanged("IdObjectiveDef");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<int> IdObjectiveHead
    {
      get
      {
        return this.IdObjectiveHeadField;
      }
      set
      {
        if ((this.IdObjectiveHeadField.Equals(value) != true))
        {
          this.IdObjectiveHeadField = value;
          this.RaisePropertyChanged("IdObjectiveHead");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<ulong> IdOwner
    {
      get
      {
        return this.IdOwnerField;
      }
      set
      {
        if ((this.IdOwnerField.Equals(value) != true))
        {
          this.IdOwnerField = value;
          this.RaisePropertyChanged("IdOwner");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<byte> IdTypeBonusAssitant
    {
      get
      {
        return this.IdTypeBonusAssitantField;
      }
      set
      {
        if ((this.IdTypeBonusAssitantField.Equals(value) != true))
        {
          this.IdTypeBonusAssitantField = value;
          this.RaisePropertyChanged("IdTypeBonusAssitant");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<byte> IdTypeBonusAssitantDef
    {
      get
      {
        return this.IdTypeBonusAssitantDefField;
      }
      set
      {
        if ((this.IdTypeBonusAssitantDefField.Equals(value) != true))
        {
          this.IdTypeBonusAssitantDefField = value;
          this.RaisePropertyChanged("IdTypeBonusAssitantDef");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<byte> IdTypeBonusGM
    {
      get
      {
        return this.IdTypeBonusGMField;
      }
      set
      {
        if ((this.IdTypeBonusGMField.Equals(value) != true))
        {
          this.IdTypeBonusGMField = value;
          this.RaisePropertyChanged("IdTypeBonusGM");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<byte> IdTypeBonusGMDef
    {
      get
      {
        return this.IdTypeBonusGMDefField;
      }
      set
      {
        if ((this.IdTypeBonusGMDefField.Equals(value) != true))
        {
          this.IdTypeBonusGMDefField = value;
          this.RaisePropertyChanged("IdTypeBonusGMDef");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<byte> IdTypeBonusHC
    {
      get
      {
        return this.IdTypeBonusHCField;
      }
      set
      {
        if ((this.IdTypeBonusHCField.Equals(value) != true))
        {
          this.IdTypeBonusHCField = value;
          this.RaisePropertyChanged("IdTypeBonusHC");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<byte> IdTypeBonusHCDef
    {
      get
      {
        return this.IdTypeBonusHCDefField;
      }
      set
      {
        if ((this.IdTypeBonusHCDefField.Equals(value) != true))
        {
          this.IdTypeBonusHCDefField = value;
          this.RaisePropertyChanged("IdTypeBonusHCDef");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<ulong> IdWorld
    {
      get
      {
        return this.IdWorldField;
      }
      set
      {
        if ((this.IdWorldField.Equals(value) != true))
        {
          this.IdWorldField = value;
          this.RaisePropertyChanged("IdWorld");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<Toolkit.TypeLatitude> Latitude
    {
      get
      {
        return this.LatitudeField;
      }
      set
      {
        if ((this.LatitudeField.Equals(value) != true))
        {
          this.LatitudeField = value;
          this.RaisePropertyChanged("Latitude");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<Toolkit.TypeLeague> League
    {
      get
      {
        return this.LeagueField;
      }
      set
      {
        if ((this.LeagueField.Equals(value) != true))
        {
          this.LeagueField = value;
          this.RaisePropertyChanged("League");
        }
      }
    }
    
    /// <summary>
    /// Unlike City, the setter lowercases before title-casing, so "NEW YORK" is stored as "New
    /// York". The getter then repeats the same steps, which leave a stored value of that form
    /// unchanged.
    /// </summary>
    [DataMemberAttribute(IsRequired=true)]
    public System.String Name
    {
      get
      {
        if(this.NameField == null)
          return null;
        else
          return CultureInfo.InvariantCulture.TextInfo.ToTitleCase((this.NameField.ToLower()));
      }
      set
      {
        // The getter returns a new string instance on every read, so writing back a value just
        // read fails this reference test and raises Name again.
        if (!object.ReferenceEquals(this.NameField, value)) {
            this.NameField = value == null ? null : CultureInfo.InvariantCulture.TextInfo.ToTitleCase((value.ToString
                    ().ToLower()));
          this.RaisePropertyChanged("Name");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<Toolkit.TypeDay> PhilosophyDay
    {
      get
      {
        return this.PhilosophyDayField;
      }
      set
      {
        if ((this.PhilosophyDayField.Equals(value) != true))
        {
          this.PhilosophyDayField = value;
          this.RaisePropertyChanged("PhilosophyDay");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<uint> PhilosophySeason
    {
      get
      {
        return this.PhilosophySeasonField;
      }
      set
      {
        if ((this.PhilosophySeasonField.Equals(value) != true))
        {
          this.PhilosophySeasonField = value;
          this.RaisePropertyChanged("PhilosophySeason");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<Toolkit.TypeStadium> Stadium
    {
      get
      {
        return this.StadiumField;
      }
      set
      {
        if ((this.StadiumField.Equals(value) != true))
        {
          this.StadiumField = value;
          this.RaisePropertyChanged("Stadium");
        }
      }
    }
    
    /// <summary>
    /// StadiumName is stored and returned exactly as given, with no title-casing, and its change
    /// test is by reference like the other strings.
    /// </summary>
    [DataMemberAttribute(IsRequired=true)]
    public System.String StadiumName
    {
      get
      {
         return this.StadiumNameField;
      }
      set
      {
        if ((object.ReferenceEquals(this.StadiumNameField, value) != true))
        {
          this.StadiumNameField = value;
          this.RaisePropertyChanged("StadiumName");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<Toolkit.TypeGameClass> TypePlaybookAtt
    {
      get
      {
        return this.TypePlaybookAttField;
      }
      set
      {
        if ((this.TypePlaybookAttField.Equals(value) != true))
        {
          this.TypePlaybookAttField = value;
          this.RaisePropertyChanged("TypePlaybookAtt");
        }
      }
    }
    
    [DataMemberAttribute(IsRequired=true)]
    public System.Nullable<Toolkit.TypeGameClass> TypePlaybookDef
    {
      get
      {
        return this.TypePlaybookDefField;
      }
      set
      {
        if ((this.TypePlaybookDefField.Equals(value) != true))
        {
          this.TypePlaybookDefField = value;
          this.RaisePropertyChanged("TypePlaybookDef");
        }
      }
    }


    /// <summary>
    /// The setter compares with ReferenceEquals, which boxes both nullable values. Two boxes of the
    /// same non-null value are distinct objects, so every non-null assignment replaces the field
    /// and raises TypeCoach, and only null over null is skipped.
    /// </summary>
    [DataMemberAttribute(IsRequired = true)]
    public System.Nullable<Toolkit.TypeCoach> TypeCoach
    {
      get
      {
        return this.typeCoach;
      }
      set
      {
        if ((object.ReferenceEquals(this.typeCoach, value) != true))
        {
          this.typeCoach = value;
          this.RaisePropertyChanged("TypeCoach");
        }
      }
    }




    /// <summary>
    /// The primary color's brush
    /// </summary>
    public SolidColorBrush BrushPrimary
    {
      get
      {
        // The handler is attached here rather than in the constructors, so any color change made
        // before the first brush read produces no brush notification.
        if (m_ColorChangedHandler == null)
        {
          m_ColorChangedHandler = new PropertyChangedEventHandler(ColorChanged);
          this.PropertyChanged += m_ColorChangedHandler;
        }

        // A non-null primary color is handed to ImageManager.GetBrush, and a null one falls back
        // to its overload with no argument.
        if(ColorPrimary != null)
          return ImageManager.GetBrush(ColorPrimary);
        else
          return ImageManager.GetBrush();
      }
    }

    /// <summary>
    /// The secondary color's brush
    /// </summary>
    public SolidColorBrush BrushSecondary
    {
      get
      {
        // This getter checks and sets the same handler field as BrushPrimary, so reading both
        // brushes still attaches ColorChanged only once.
        if (m_ColorChangedHandler == null)
        {
          m_ColorChangedHandler = new PropertyChangedEventHandler(ColorChanged);
          this.PropertyChanged += m_ColorChangedHandler;
        }

        if(ColorSecondary != null)
          return ImageManager.GetBrush(ColorSecondary);
        else
          return ImageManager.GetBrush();
      }
    }

    /// <summary>
    /// If one of the colors has changed, raise the observer
    /// </summary>
    private void ColorChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only the two names below are forwarded; ColorInterface and every other property name pass
      // through without a brush notification.
      if (e.PropertyName == "ColorPrimary")
        RaisePropertyChanged("BrushPrimary");
      else if (e.PropertyName == "ColorSecondary")
        RaisePropertyChanged("BrushSecondary");
    }

    /// <summary>
    /// Wraps m_Helmet in a typed view. The setter is its only writer and accepts only a
    /// BitmapImage, so the getter's cast sees either null or a BitmapImage. Unlike the data
    /// properties, setting it raises no PropertyChanged notification.
    /// </summary>
    public BitmapImage Helmet
    {
      get
      {
        return (BitmapImage)m_Helmet;
      }
      set
      {
        m_Helmet = value;
      }
    }
  }
}

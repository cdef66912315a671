/*
 * Defines the serializable row objects of the SQL layer. SqlObject holds the row Id and raises
 * PropertyChanged through RaisePropertyChanged. SqlStatLeaderPlayer stores each column in a
 * nullable backing field, and its setters raise a notice only when the new value differs from the
 * stored one. It also formats team and player display strings from those columns. SqlTeamShortList
 * and SqlRegisterServer use plain public fields or auto-properties, so changing them raises no
 * notice.
 */
using System;
using System.Runtime.Serialization;

namespace Server.Sql.Object
{
 /// <summary>
 /// Base of every row object: the row's ID column and the change notice its properties raise.
 /// </summary>
 [Serializable]
 public class SqlObject : System.ComponentModel.INotifyPropertyChanged
 {
  /// <summary>
  /// Backing store for Id; the id constructor writes it directly, so building an object raises no
  /// PropertyChanged.
  /// </summary>
  private ulong IdField;

  /// <summary>
  /// Applying NonSerialized to the event's backing field keeps subscribed handlers, and the objects
  /// they reference, out of binary serialization.
  /// </summary>
  [field: NonSerialized]
  public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

  public SqlObject()
  {
  }

  public SqlObject(ulong id)
  {
   IdField = id;
  }

  [DataMember(IsRequired = true)]
  public ulong Id
  {
   get { return IdField; }
   set
   {
    // Assigning the Id it already holds changes nothing and raises no notice.
    if (IdField != value)
    {
     IdField = value;
     RaisePropertyChanged("Id");
    }
   }
  }

  protected void RaisePropertyChanged(string propertyName)
  {
   // Reading the delegate into a local first means a handler removed after the null check cannot
   // make the invocation hit null.
   var propertyChanged = PropertyChanged;
   if (propertyChanged != null)
    propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
  }
 }
 /// <summary>
 /// Element d'une collection d'object
 /// </summary>
 [Serializable]
 public class SqlTeamShortList : SqlObject
 {
  /// <summary>
  /// Id de l'equipe concernée
  /// </summary>
  public uint? IdTeam;
  /// <summary>
  /// Id du potentiel pour l'ajout le la collection
  /// </summary>
  public ulong? IdPlayer;
  /// <summary>
  /// Type de liste : favoris ou blacklist
  /// </summary>
  public TypeScout? TypeScout;
  //-------------------------------
 }


 //-----------------------------------
 [Serializable]
 public class SqlStatLeaderPlayer : SqlObject
 {
  //---------------------------------
  private ulong? IdPlayerField;
  //---------------------------------
  private ulong? IdTeamField;
  //---------------------------------
  private TypeLeague? LeagueField;
  //---------------------------------
  private string PlayerNameField;  
  //---------------------------------
  private string PlayerSurnameField;
  //---------------------------------
  private Player_Type? PlayerTypeField;
  //---------------------------------
  private ushort? RankField;
  //---------------------------------
  private ushort? SeasonField;
  //---------------------------------
  private string TeamCityField;
  //---------------------------------
  private string TeamNameField;
  //---------------------------------
  private float? TotalField;
  //---------------------------------
  private TypeLeaderPlayer? TypeLeaderPlayerField;
  //---------------------------------
  private TypeMatch? TypeMatchField;
  //---------------------------------
  [DataMember(IsRequired = true)]
  public ulong? IdPlayer
 {
  get { return IdPlayerField; }
  set
  {
  // Nullable Equals counts two nulls as equal. Null to null or 5 to 5 raises nothing, while null
  // to 5 or 5 to null raises "IdPlayer".
  if ((IdPlayerField.Equals(value) != true))
  {
            this.IdPlayerField = value;
            this.RaisePropertyChanged("IdPlayer");
        }
  }
 }
  //---------------------------------
  [DataMember(IsRequired = true)]
  public ulong? IdTeam {
  get { return IdTeamField; }
  set {
  if ((IdTeamField.Equals(value) != true)) {
            this.IdTeamField = value;
            this.RaisePropertyChanged("IdTeam");
        }
  }
 }
  //---------------------------------
  [DataMember(IsRequired = true)]
  public TypeLeague? League {
  get { return LeagueField; }
  set {
  if ((LeagueField.Equals(value) != true)) {
            this.LeagueField = value;
            this.RaisePropertyChanged("League");
        }
  }
 }
  //---------------------------------
  [DataMember(IsRequired = true)]
  public string PlayerName {
  get { return PlayerNameField; }
  set {
  // String setters compare references, not text, so assigning an equal string held in another
  // instance still raises the notice.
  if ((object.ReferenceEquals(PlayerNameField, value) != true)) {
            this.PlayerNameField = value;
            this.RaisePropertyChanged("PlayerName");
        }
  }
 }
  //---------------------------------
  [DataMember(IsRequired = true)]
  public string PlayerSurname {
  get { return PlayerSurnameField; }
  set {
  if ((object.ReferenceEquals(PlayerSurnameField, value) != true)) {
            this.PlayerSurnameField = value;
            this.RaisePropertyChanged("PlayerSurname");
        }
  }
 }
  //---------------------------------
  [DataMember(IsRequired = true)]
  public Player_Type? PlayerType {
  get { return PlayerTypeField; }
  set {
  if ((PlayerTypeField.Equals(value) != true)) {
            this.PlayerTypeField = value;
            this.RaisePropertyChanged("PlayerType");
        }
  }
 }
  //---------------------------------
  [DataMember(IsRequired = true)]
  public ushort? Rank {
  get { return RankField; }
  set {
  if ((RankField.Equals(value) != true)) {
            this.RankField = value;
            this.RaisePropertyChanged("Rank");
        }
  }
 }
  //---------------------------------
  [DataMember(IsRequired = true)]
  public ushort? Season {
  get { return SeasonField; }
  set {
  if ((SeasonField.Equals(value) != true)) {
            this.SeasonField = value;
            this.RaisePropertyChanged("Season");
        }
  }
 }
  //---------------------------------
  [DataMember(IsRequired = true)]
  public string TeamCity {
  get { return TeamCityField; }
  set {
  if ((object.ReferenceEquals(TeamCityField, value) != true)) {
            this.TeamCityField = value;
            this.RaisePropertyChanged("TeamCity");
        }
  }
 }
  //---------------------------------
  [DataMember(IsRequired = true)]
  public string TeamName {
  get { return TeamNameField; }
  set {
  if ((object.ReferenceEquals(TeamNameField, value) != true)) {
            this.TeamNameField = value;
            this.RaisePropertyChanged("TeamName");
        }
  }
 }
  //---------------------------------
  [DataMember(IsRequired = true)]
  public float? Total {
  get { return TotalField; }
  set {
  // float.Equals treats NaN as equal to NaN, so replacing NaN with NaN raises no "Total" notice.
  if ((TotalField.Equals(value) != true)) {
            this.TotalField = value;
            this.RaisePropertyChanged("Total");
        }
  }
 }
  //---------------------------------
  [DataMember(IsRequired = true)]
  public TypeLeaderPlayer? TypeLeaderPlayer {
  get { return TypeLeaderPlayerField; }
  set {
  if ((TypeLeaderPlayerField.Equals(value) != true)) {
            this.TypeLeaderPlayerField = value;
            this.RaisePropertyChanged("TypeLeaderPlayer");
        }
  }
 }
  //---------------------------------
  [DataMember(IsRequired = true)]
  public TypeMatch? TypeMatch {
  get { return TypeMatchField; }
  set {
  if ((TypeMatchField.Equals(value) != true)) {
            this.TypeMatchField = value;
            this.RaisePropertyChanged("TypeMatch");
        }
  }
 }
  //---------------------------------
  // parametre de formatage
  //---------------------------------
  public string TeamProfile
  {
   // TeamCity "Paris" with TeamName "Lions" gives "Paris Lions". A null part is formatted as
   // empty, so a null city gives " Lions".
   get { return string.Format("{0} {1}", TeamCity, TeamName); }
  }
  //--------------------------
  public string PlayerProfile
  {
   // PlayerName "Jean" with PlayerSurname "Dupont" gives "J. Dupont". This needs PlayerName
   // non-null with at least one character, since Substring(0, 1) throws otherwise.
   get { return string.Format("{0}. {1}", PlayerName.Substring(0, 1), PlayerSurname); }
  }
  //--------------------------
 }

 /// <summary>
 /// Reference d'un serveur
 /// </summary>
 [Serializable]
 public class SqlRegisterServer : SqlObject, IIpPort
 {
  //--------------------------
  /// <summary>
  /// Adresse IP
  /// </summary>
  public string Ip { get; set; }
  //--------------------------
  /// <summary>
  /// Port du serveur
  /// </summary>
  public ushort Port { get; set; }
  //--------------------------
 }
}

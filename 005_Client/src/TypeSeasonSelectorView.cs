/*
 * Holds the season list and the chosen season for a season picker, starting at DefaultSeason. The
 * list is copied from the Identifier singleton each time it raises AvailableSeasons, through a
 * subscription made in the constructor. Init copies it once more when AreRequestActivated is set.
 * In the designer, a sample list is filled in instead.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using Client.Utils;
namespace Client
  {
  public class TypeSeasonSelectorView : Client.DataView.DataView
    {
    public const uint DefaultSeason = 2000;

    private ObservableCollection<uint> _AvailableSeasons;
    public ObservableCollection<uint> AvailableSeasons
      {
      get { return _AvailableSeasons; }
      set { _AvailableSeasons = value; RaisePropertyChanged("AvailableSeasons"); }
      }

    private uint? _SelectedSeason = DefaultSeason;
    public uint? SelectedSeason
      {
      get { return _SelectedSeason; }
      // Raises on every assignment, even of the same value; the wrapping control stops the echo by
      // comparing before it writes back.
      set { _SelectedSeason = value; RaisePropertyChanged("SelectedSeason"); }
      }

    public LocalizedString Label { get; private set; }

    public TypeSeasonSelectorView()
      {
      Label = new LocalizedString("SELECT_SEASON");


      if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
        {
        AvailableSeasons = new ObservableCollection<uint>() { DefaultSeason, 2001, 2002, 2003, 2004 };
        this.SelectedSeason = AvailableSeasons[0];
        }

      Identifier.Instance.PropertyChanged += new PropertyChangedEventHandler(Instance_PropertyChanged);
      }

    void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
      if (e.PropertyName == "AvailableSeasons")
        {
        AvailableSeasons = Identifier.Instance.AvailableSeasons;
        }
      }

    public void Init()
      {
      if (AreRequestActivated)
        {
        AvailableSeasons = Identifier.Instance.AvailableSeasons;
        }
      }
    }
  }

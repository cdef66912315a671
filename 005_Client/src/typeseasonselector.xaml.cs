/*
 * Wraps a TypeSeasonSelectorView taken from the control's resources and keeps its SelectedSeason
 * dependency property in step with the view's SelectedSeason in both directions. Init turns
 * requests on for the view and then has it load its season list.
 */
using System.Windows;
using System.Windows.Controls;

namespace Client
  {
  public partial class TypeSeasonSelector : UserControl
    {
    public TypeSeasonSelectorView View { get { return Resources["TypeSeasonSelectorViewDS"] as TypeSeasonSelectorView; } }

    public static readonly DependencyProperty SelectedSeasonProperty =
        DependencyProperty.Register("SelectedSeason", typeof(uint?), typeof(TypeSeasonSelector), new PropertyMetadata(TypeSeasonSelectorView.DefaultSeason, new PropertyChangedCallback(OnSelectedSeasonChanged)));

    public uint? SelectedSeason
      {
      get { return (uint?)GetValue(SelectedSeasonProperty); }
      set { SetValue(SelectedSeasonProperty, value); }
      }

    private static void OnSelectedSeasonChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
      {
      var s = o as TypeSeasonSelector;

      if (s != null)
        s.View.SelectedSeason = (uint?)e.NewValue;
      }

    public TypeSeasonSelector()
      {
      InitializeComponent();
      View.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(View_PropertyChanged);

      SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
      }

    /// <summary>
    /// Writes back only when the values differ, which ends the echo. If the view picks 2001, the
    /// property is set to 2001, and its callback sets the view to 2001 again. That second
    /// notification finds both equal and stops. A null in the view is never copied to the property.
    /// </summary>
    void View_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
      {
      if (e.PropertyName == "SelectedSeason")
        {
        if (View.SelectedSeason != null && (SelectedSeason != View.SelectedSeason.Value || SelectedSeason == null))
          SelectedSeason = View.SelectedSeason.Value;
        }
      }

    public void Init()
      {
      View.AreRequestActivated = true;
      View.Init();
      }
    }
  }

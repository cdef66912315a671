/*
 * Drives the game plan screen: two slider groups edit the attacking and defending values of a
 * SqlGamePlanLight taken from ListGamePlan for the chosen playbook. Each group has a mirror group
 * whose values are 100 minus its own. Choosing a playbook looks up the editable plan and a
 * reference plan from ListClampPlan, then replaces the slider group. The group's setter builds the
 * mirror and subscribes so that every slider change rebuilds it. ClampSlider limits a new value to
 * a band around the reference value before writing it, and the reset methods copy the reference
 * values back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Client.Utils;
using Server.Sql;
using Client.Utils.Abstract;
using System.Windows.Controls;
using Server.Sql.Object;

namespace Client
  {
  /// <summary>
  /// Exposes the five attacking values of GamePlanBind as bytes for binding. Each getter reads the
  /// stored value's Value, and each setter writes straight into GamePlanBind and raises the change
  /// under the slider's own name, even when the value is unchanged.
  /// </summary>
  public class SliderBindAtt : AbstractNotityPropertyChanged
    {
    const byte MAX_VALUE = 100;

    public byte Slider0
      {
      get { return (byte)GamePlanBind.PassRun.Value;  }
      set { GamePlanBind.PassRun = value; RaisePropertyChanged("Slider0"); }
      }
    public byte Slider1
      {
      get { return (byte)GamePlanBind.TackleLine.Value; }
      set { GamePlanBind.TackleLine = value; RaisePropertyChanged("Slider1"); }
      }
    public byte Slider2
      {
      get { return (byte)GamePlanBind.DirectFeint.Value; }
      set { GamePlanBind.DirectFeint = value; RaisePropertyChanged("Slider2"); }
      }
    public byte Slider3
      {
      get { return (byte)GamePlanBind.HbFb.Value; }
      set { GamePlanBind.HbFb = value; RaisePropertyChanged("Slider3"); }
      }
    public byte Slider4
      {
      get { return (byte)GamePlanBind.ShortLong.Value; }
      set { GamePlanBind.ShortLong= value; RaisePropertyChanged("Slider4"); }
      }

    public SqlGamePlanLight GamePlanBind;

    /// <summary>
    /// The 50s go into a fresh plan. When this constructor runs under an object initializer that
    /// then replaces GamePlanBind, as GamePlanLightView does, the 50s stay in the replaced plan and
    /// the sliders show the list entry's values.
    /// </summary>
    public SliderBindAtt()
      {
      GamePlanBind = new SqlGamePlanLight();
      Slider0 = Slider1 = Slider2 = Slider3 = Slider4 = 50;
      }

    /// <summary>
    /// Builds the mirror group: each slider holds MAX_VALUE minus the opposite one, so an opposite
    /// of 30 gives 70. Its writes go to a plan it creates itself, not to the opposite group's plan.
    /// </summary>
    public SliderBindAtt(SliderBindAtt sliderBindOpposite)
      {
      GamePlanBind = new SqlGamePlanLight();

      Slider0 = (byte)(MAX_VALUE - sliderBindOpposite.Slider0);
      Slider1 = (byte)(MAX_VALUE - sliderBindOpposite.Slider1);
      Slider2 = (byte)(MAX_VALUE - sliderBindOpposite.Slider2);
      Slider3 = (byte)(MAX_VALUE - sliderBindOpposite.Slider3);
      Slider4 = (byte)(MAX_VALUE - sliderBindOpposite.Slider4);
      }
    }

  /// <summary>
  /// Same pattern as SliderBindAtt for the two defending values, with its own mirror constructor.
  /// </summary>
  public class SliderBindDef : AbstractNotityPropertyChanged
    {
    const byte MAX_VALUE = 100;

    public SqlGamePlanLight GamePlanBind;

    public byte Slider5
      {
      get { return (byte)GamePlanBind.BlitzNoYes.Value; }
      set { GamePlanBind.BlitzNoYes = value; RaisePropertyChanged("Slider5"); }
      }
    public byte Slider6
      {
      get { return (byte)GamePlanBind.ZoneMan.Value; }
      set { GamePlanBind.ZoneMan = value; RaisePropertyChanged("Slider6"); }
      }

    public SliderBindDef()
      {
      GamePlanBind = new SqlGamePlanLight();
      
      Slider5 = Slider6 = 50;
      }

    public SliderBindDef(SliderBindDef sliderBindOpposite)
      {
      GamePlanBind = new SqlGamePlanLight();

      Slider5 = (byte)(MAX_VALUE - sliderBindOpposite.Slider5);
      Slider6 = (byte)(MAX_VALUE - sliderBindOpposite.Slider6);
      }
    }

  public class GamePlanLightView : Client.DataView.DataView
    {
    /// <summary>
    /// Indexes for ClampSlider's int argument: SLIDER0 to SLIDER4 address SliderBindAtt, and
    /// SLIDER5 and SLIDER6 address SliderBindDef.
    /// </summary>
    public enum SliderNumber
      {
      SLIDER0, SLIDER1, SLIDER2, SLIDER3, SLIDER4, SLIDER5, SLIDER6
      };

    private uint _gameplanDayLeft;
    public uint GameplanDayLeft
      {
      get { return _gameplanDayLeft; }
      set { _gameplanDayLeft = value; RaisePropertyChanged("GameplanDayLeft"); }
      }

    private SliderBindAtt _sliderBindAtt;
    public SliderBindAtt SliderBindAtt
      {
      get { return _sliderBindAtt; }
      set
        {
        // Replacing the group rebuilds the mirror from it at once, so its GamePlanBind must be
        // non-null. The setter also hooks the group's change event, so each later slider write
        // rebuilds the mirror through SliderBindAtt_PropertyChanged.
        _sliderBindAtt = value;
        SliderBindAttReverse = new SliderBindAtt(_sliderBindAtt);

        _sliderBindAtt.PropertyChanged += new PropertyChangedEventHandler(SliderBindAtt_PropertyChanged);

        RaisePropertyChanged("SliderBindAtt");
        }
      }

    private SliderBindAtt _sliderBindReverseAtt;
    public SliderBindAtt SliderBindAttReverse
      {
      get { return _sliderBindReverseAtt; }
      set { _sliderBindReverseAtt = value; RaisePropertyChanged("SliderBindAttReverse"); }
      }

    private SliderBindDef _sliderBindDef;
    public SliderBindDef SliderBindDef
      {
      get { return _sliderBindDef; }
      set
        {
        // Same sequence as the SliderBindAtt setter, using SliderBindDef_PropertyChanged.
        _sliderBindDef = value;
        SliderBindDefReverse = new SliderBindDef(_sliderBindDef);
        _sliderBindDef.PropertyChanged += new PropertyChangedEventHandler(SliderBindDef_PropertyChanged);

        RaisePropertyChanged("SliderBindDef");
        }
      }

    private SliderBindDef _sliderBindReverseDef;
    public SliderBindDef SliderBindDefReverse
      {
      get { return _sliderBindReverseDef; }
      set { _sliderBindReverseDef = value; RaisePropertyChanged("SliderBindDefReverse"); }
      }

    private ObservableCollection<TypeGameClass> _listTypePlaybookAtt;
    public ObservableCollection<TypeGameClass> ListTypePlaybookAtt
      {
      get { return _listTypePlaybookAtt; }
      set { _listTypePlaybookAtt = value; RaisePropertyChanged("ListTypePlaybookAtt"); }
      }

    private ObservableCollection<TypeGameClass> _listTypePlaybookDef;
    public ObservableCollection<TypeGameClass> ListTypePlaybookDef
      {
      get { return _listTypePlaybookDef; }
      set { _listTypePlaybookDef = value; RaisePropertyChanged("ListTypePlaybookDef"); }
      }

    private DisplayParameter<TypeGameClass> _selectedPlaybookAtt;
    public DisplayParameter<TypeGameClass> SelectedPlaybookAtt
      {
      get { return _selectedPlaybookAtt; }
      set {
        // The selection must be non-null, since its Value is read at once. If ListClampPlan is
        // still null, ClampPlanAtt keeps its old value until the ListClampPlan setter resolves it;
        // ListGamePlan gets no such check. The info key is INFO_ followed by the selected value's
        // string form.
        _selectedPlaybookAtt = value;

        RaisePropertyChanged("SelectedPlaybookAtt");

        if (ListClampPlan != null)   ClampPlanAtt = ListClampPlan.FirstOrDefault(item => item.TypePlaybook == _selectedPlaybookAtt.Value);

        // The default constructor runs first, and then GamePlanBind is replaced by the
        // ListGamePlan entry whose TypePlaybook matches, so the sliders show that entry's stored
        // values rather than 50.
        SliderBindAtt = new SliderBindAtt()
          {
          GamePlanBind = ListGamePlan.FirstOrDefault(item => item.TypePlaybook == _selectedPlaybookAtt.Value)
          };

        InfoTextAtt = new LocalizedString("INFO_" + _selectedPlaybookAtt.Value);
        }
      }

    private DisplayParameter<TypeGameClass> _selectedPlaybookDef;

    public DisplayParameter<TypeGameClass> SelectedPlaybookDef
      {
      get { return _selectedPlaybookDef; }
      set
        {
        _selectedPlaybookDef = value;

        RaisePropertyChanged("SelectedPlaybookDef");

        if (ListClampPlan != null)
          ClampPlanDef = ListClampPlan.FirstOrDefault(item => item.TypePlaybook == _selectedPlaybookDef.Value);

        SliderBindDef = new SliderBindDef()
          {
          GamePlanBind = ListGamePlan.FirstOrDefault(item => item.TypePlaybook == _selectedPlaybookDef.Value)
          };

        InfoTextDef = new LocalizedString("INFO_" + _selectedPlaybookDef.Value);
        }
      }

    private LocalizedString _infoTextAtt = new LocalizedString("");
    public LocalizedString InfoTextAtt
      {
      get { return _infoTextAtt; }
      set { _infoTextAtt = value; RaisePropertyChanged("InfoTextAtt"); }
      }

    private LocalizedString _infoTextDef = new LocalizedString("");
    public LocalizedString InfoTextDef
      {
      get { return _infoTextDef; }
      set { _infoTextDef = value; RaisePropertyChanged("InfoTextDef"); }
      }

    /// <summary>
    /// Editable plans, looked up per playbook by TypePlaybook; the slider groups write into these
    /// entries directly.
    /// </summary>
    public List<SqlGamePlanLight> ListGamePlan;

    private List<SqlGamePlanLight> _listClampPlan;
    /// <summary>
    /// Reference plans for ClampSlider and the reset methods. Setting the list resolves
    /// ClampPlanAtt and ClampPlanDef again for any playbook already selected, so the list and the
    /// selection can arrive in either order.
    /// </summary>
    public List<SqlGamePlanLight> ListClampPlan
      {
      get { return _listClampPlan; }
      set 
        {
        _listClampPlan = value;
        
        if (_selectedPlaybookAtt != null) ClampPlanAtt = ListClampPlan.FirstOrDefault(item => item.TypePlaybook == _selectedPlaybookAtt.Value);
        if (_selectedPlaybookDef != null) ClampPlanDef = ListClampPlan.FirstOrDefault(item => item.TypePlaybook == _selectedPlaybookDef.Value);
        }
      }

    /// <summary>
    /// Reference entries for the current selections, or null when none match. These are plain
    /// fields, so changing them raises no notification.
    /// </summary>
    public SqlGamePlanLight ClampPlanAtt;
    public SqlGamePlanLight ClampPlanDef;

    private ulong _idTeam;
    public ulong IdTeam
      {
      get { return _idTeam; }
      set { if (_idTeam != value) { _idTeam = value; RaisePropertyChanged("IdTeam"); } }
      }

    private ulong _idTeamOpponent;
    public ulong IdTeamOpponent
      {
      get { return _idTeamOpponent; }
      set { if (_idTeamOpponent != value) { _idTeamOpponent = value; RaisePropertyChanged("IdTeamOpponent"); } }
      }

    public GamePlanLightView()
      {
      ListTypePlaybookAtt = new ObservableCollection<TypeGameClass>();

      // Relies on the offensive enum values being contiguous from POWER_FOOTBALL to
      // I_FORM; the defensive loop below relies on the same.
      for (TypeGameClass i = TypeGameClass.POWER_FOOTBALL; i <= TypeGameClass.I_FORM; i++)
        ListTypePlaybookAtt.Add(i);

      ListTypePlaybookDef = new ObservableCollection<TypeGameClass>();

      for (TypeGameClass i = TypeGameClass.UNIVERSAL; i <= TypeGameClass.THREE_THREE_FIVE; i++)
        ListTypePlaybookDef.Add(i);
      }

    /// <summary>
    /// Copies both team ids from the Identifier singleton and subscribes to it. After this, only
    /// the opponent id follows later changes; IdTeam is read once here.
    /// </summary>
    public void Init()
      {
      IdTeam = Identifier.Instance.IdTeam;
      IdTeamOpponent = Identifier.Instance.IdTeamNextMatch;

      Identifier.Instance.PropertyChanged += new PropertyChangedEventHandler(Instance_PropertyChanged);
      }

    private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
      if (e.PropertyName == "IdTeamNextMatch")
        IdTeamOpponent = Identifier.Instance.IdTeamNextMatch;
      }

    /// <summary>
    /// Rebinds the attacking sliders to the ListGamePlan entry for the given playbook, as the
    /// SelectedPlaybookAtt setter does, but leaves the selection, the reference plan and the info
    /// text alone.
    /// </summary>
    private void BindGamePlanToSlider(TypeGameClass typePlaybook)
      {
      SliderBindAtt = new SliderBindAtt()
      {
        GamePlanBind = ListGamePlan.FirstOrDefault(item => item.TypePlaybook == typePlaybook)
      };
      }

    /// <summary>
    /// Any slider change on the current group replaces the whole mirror with a new object, and
    /// raising SliderBindAttReverse makes bindings pick it up.
    /// </summary>
    private void SliderBindAtt_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
      SliderBindAttReverse = new SliderBindAtt(SliderBindAtt);
      }
    private void SliderBindDef_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
      SliderBindDefReverse = new SliderBindDef(SliderBindDef);
      }

    /// <summary>
    /// Clamps newValue to a band around slider i's reference value and writes it through that
    /// slider's setter, which also rebuilds the mirror. The top is currentValue times clampRatio
    /// and the bottom is 100 minus (100 minus currentValue) times clampRatio. The band's width is
    /// 100 times (clampRatio minus 1): 50 at 1.5, 10 at 1.1. A reference of 40 at 1.5 gives 10 to
    /// 60; without a reference plan, 50 gives 25 to 75.
    /// </summary>
    public void ClampSlider(int i, double newValue)
      {
      double currentValue = 50.0;
      var clampRatio = 1.5;

      // SLIDER0 gets the narrower 1.1 ratio only when ClampPlanAtt exists; otherwise it keeps 1.5
      // and the default of 50, like the others.
      if (ClampPlanAtt != null)
        switch (i)
          {
          case (int)SliderNumber.SLIDER0: currentValue = ClampPlanAtt.PassRun.Value; clampRatio = 1.1; break;
          case (int)SliderNumber.SLIDER1: currentValue = ClampPlanAtt.TackleLine.Value; break;
          case (int)SliderNumber.SLIDER2: currentValue = ClampPlanAtt.DirectFeint.Value; break;
          case (int)SliderNumber.SLIDER3: currentValue = ClampPlanAtt.HbFb.Value; break;
          case (int)SliderNumber.SLIDER4: currentValue = ClampPlanAtt.ShortLong.Value; break;
          }

      if (ClampPlanDef != null)
        switch (i)
          {
          case (int)SliderNumber.SLIDER5: currentValue = ClampPlanDef.BlitzNoYes.Value; break;
          case (int)SliderNumber.SLIDER6: currentValue = ClampPlanDef.ZoneMan.Value; break;
          }

      // The bounds can leave the 0 to 100 range: a reference of 80 at 1.5 gives 70 to 120, so near
      // the ends only one side actually limits. The top stays above the bottom for any ratio over
      // 1, so applying Min before Max is sound.
      var maxValue = (currentValue * clampRatio);
      var minValue = 100 - (100 - currentValue) * clampRatio;

      newValue = Math.Min(newValue, maxValue);
      newValue = Math.Max(newValue, minValue);

      // The byte cast drops the fraction, so 44.9 is stored as 44.
      switch (i)
        {
        case (int)SliderNumber.SLIDER0: SliderBindAtt.Slider0 = (byte)(newValue); break;
        case (int)SliderNumber.SLIDER1: SliderBindAtt.Slider1 = (byte)(newValue); break;
        case (int)SliderNumber.SLIDER2: SliderBindAtt.Slider2 = (byte)(newValue); break;
        case (int)SliderNumber.SLIDER3: SliderBindAtt.Slider3 = (byte)(newValue); break;
        case (int)SliderNumber.SLIDER4: SliderBindAtt.Slider4 = (byte)(newValue); break;
        case (int)SliderNumber.SLIDER5: SliderBindDef.Slider5 = (byte)(newValue); break;
        case (int)SliderNumber.SLIDER6: SliderBindDef.Slider6 = (byte)(newValue); break;
        }
      }

    /// <summary>
    /// Puts the recommended attack values back in place. It writes through GamePlanBind, which
    /// skips the slider setters, so it raises SliderBindAtt itself and rebuilds the mirror here,
    /// since that event does not pass through the handler that rebuilds it.
    /// </summary>
    public void ResetAttack()
      {
      if (ClampPlanAtt != null)
        {
        SliderBindAtt.GamePlanBind.PassRun = ClampPlanAtt.PassRun;
        SliderBindAtt.GamePlanBind.TackleLine = ClampPlanAtt.TackleLine;
        SliderBindAtt.GamePlanBind.DirectFeint = ClampPlanAtt.DirectFeint;
        SliderBindAtt.GamePlanBind.HbFb = ClampPlanAtt.HbFb;
        SliderBindAtt.GamePlanBind.ShortLong = ClampPlanAtt.ShortLong;
        SliderBindAttReverse = new SliderBindAtt(SliderBindAtt);

        RaisePropertyChanged("SliderBindAtt");
        }
      }

    /// <summary>
    /// Defensive counterpart of ResetAttack: copies the two reference values into the bound plan,
    /// then rebuilds the mirror and raises SliderBindDef itself, because writing through
    /// GamePlanBind bypasses the slider setters. Without a reference plan it does nothing.
    /// </summary>
    public void ResetDefense()
      {
      if (ClampPlanDef != null)
        {
        SliderBindDef.GamePlanBind.BlitzNoYes = ClampPlanDef.BlitzNoYes;
        SliderBindDef.GamePlanBind.ZoneMan = ClampPlanDef.ZoneMan;
        SliderBindDefReverse = new SliderBindDef(SliderBindDef);

        RaisePropertyChanged("SliderBindDef");
        }
      }
    }
  }

/*
 * A three-step indicator control. Setting Step stores the value in StepProperty and, for 1 to 3,
 * moves to the visual state named after the matching eStep. Each step's click handler raises
 * StepClick with that step so a parent can react.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using LocalizationLib;

namespace Client
{
    public partial class Steps : UserControl
    {
        public static readonly DependencyProperty StepProperty = DependencyProperty.Register(
        "StepProperty",
        typeof(Int32),
        typeof(UserControl), null);

        public object ControlContent
        {
            get { return this.GetValue(LocalizedControl.ControlContentProperty); }

            set { this.SetValue(LocalizedControl.ControlContentProperty, value); }
        }
        #region Enum
        public enum eStep
        {
            Step1 = 1,
            Step2,
            Step3
        };
        #endregion
        #region Public Event Handling
        public delegate void StepClickHandler(eStep _step);
        public event StepClickHandler StepClick;

        public Int32 Step
        {
            get { return (int)GetValue(StepProperty); }
            set 
            { 
                SetValue(StepProperty, value);
                // Values outside 1 to 3 are stored but change no visual state.
                if (value > 0 && value < 4)
                {
                    GotoStep((eStep)value, true);
                }
            }
            
        }
        #endregion

        #region Public Constructor
        public Steps()
        {
            InitializeComponent();
            // Stores the control's own Content under LocalizedControl.ControlContentProperty,
            // which ControlContent reads and writes.
            this.SetValue(LocalizedControl.ControlContentProperty, this.Content);

        }
        #endregion


        #region Public Method
        public void GotoStep(eStep _step, bool useTransition)
        {
            // The state name is the enum name, so the XAML visual states must be named Step1,
            // Step2 and Step3.
            String stateName = _step.ToString();
            VisualStateManager.GoToState(this, stateName, useTransition);

        }
        #endregion

        #region Events Handling
        private void OnStep1Click(object sender, RoutedEventArgs e)
        {
            // StepClick is null when no one has subscribed, so the check avoids a
            // NullReferenceException.
            if (this.StepClick != null)
            {
                StepClick(eStep.Step1);
            }
        }

        private void OnStep2Click(object sender, RoutedEventArgs e)
        {
            if (this.StepClick != null)
            {
                StepClick(eStep.Step2);
            }
        }

        private void OnStep3Click(object sender, RoutedEventArgs e)
        {
            if (this.StepClick != null)
            {
                StepClick(eStep.Step3);
            }
        }
        #endregion
    }
}

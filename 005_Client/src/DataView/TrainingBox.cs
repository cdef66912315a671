using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Client.DataView
{
    /// <summary>
    /// A training session box of the training page (TrainingView.RegisterBoxes), over TrainingBoxView:
    /// five rows of session, training type and target (a game target opens the game selector),
    /// the chosen training's effects, and a button that saves the box's trainings.
    /// </summary>
    public class TrainingBox : UserControl
    {
        public TrainingBoxView View { get; private set; }

        public TrainingBox()
        {
            View = new TrainingBoxView();
            DataContext = View;
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                return;
            StackPanel panel = new StackPanel();
            for (int i = 0; i < 5; i++)
                panel.Children.Add(Row(i));
            Button save = new Button { Content = "SAVE", HorizontalAlignment = HorizontalAlignment.Left };
            save.Click += (sender, e) => View.RegisterTraining();
            panel.Children.Add(save);
            Content = panel;
        }

        private StackPanel Row(int index)
        {
            string row = "Row" + index + ".";
            StackPanel line = new StackPanel { Orientation = Orientation.Horizontal };
            line.Children.Add(Combo(new ComboBox(), row + "TrainingSessions", row + "SelectedSession", row + "Enabled"));
            line.Children.Add(Combo(new ComboBox(), row + "Trainings", row + "SelectedTraining", row + "TrainingTypeEnabled"));
            TrainingComboBox choices = new TrainingComboBox { MinWidth = 150, DisplayMemberPath = "LocalizedDisplay.LocalizedValue" };
            choices.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(row + "Choices"));
            choices.SetBinding(Selector.SelectedItemProperty, new Binding(row + "SelectedChoice") { Mode = BindingMode.TwoWay });
            choices.SetBinding(IsEnabledProperty, new Binding(row + "TrainChoiceEnabled"));
            choices.OpenDropDown += (sender, e) => View.OpenGameSelector(index, choices);
            line.Children.Add(choices);
            TextBlock effects = new TextBlock();
            effects.SetBinding(TextBlock.TextProperty, new Binding(row + "SelectedEffects.LocalizedValue"));
            line.Children.Add(effects);
            return line;
        }

        /// <summary>
        /// A list of ParameterLocalized: shows their text, selects by their value.
        /// </summary>
        private static ComboBox Combo(ComboBox combo, string items, string selected, string enabled)
        {
            combo.MinWidth = 150;
            combo.DisplayMemberPath = "Display.LocalizedValue";
            combo.SelectedValuePath = "Value";
            combo.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(items));
            combo.SetBinding(Selector.SelectedValueProperty, new Binding(selected) { Mode = BindingMode.TwoWay });
            combo.SetBinding(IsEnabledProperty, new Binding(enabled));
            return combo;
        }
    }
}

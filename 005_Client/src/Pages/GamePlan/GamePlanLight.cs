using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Client.Pages.GamePlan
{
    /// <summary>
    /// The light game plan editor of the GamePlan page, over GamePlanLightView: the offensive
    /// sliders (0 to 4) and the defensive ones (5 and 6).
    /// </summary>
    public class GamePlanLight : UserControl
    {
        public GamePlanLightView View { get; private set; }

        public GamePlanLight()
        {
            View = new GamePlanLightView();
            DataContext = View;
            StackPanel panel = new StackPanel();
            for (int i = 0; i <= 6; i++)
            {
                Slider slider = new Slider { Minimum = 0, Maximum = 100, Width = 200 };
                slider.SetBinding(RangeBase.ValueProperty, new Binding((i < 5 ? "SliderBindAtt.Slider" : "SliderBindDef.Slider") + i) { Mode = BindingMode.TwoWay });
                int index = i;
                slider.ValueChanged += (sender, e) => View.ClampSlider(index, e.NewValue);
                panel.Children.Add(slider);
            }
            Content = panel;
        }

        public void Init()
        {
            View.Init();
        }

        public void Show()
        {
            Visibility = Visibility.Visible;
        }
    }
}

/*
 * Holds seven byte slider values for a plan and criteria pair, and each slider setter calls
 * RaisePropertyChanged with that property's name. One constructor starts every slider at the
 * midpoint 50. The other builds a mirror of another instance, storing 100 minus each of its
 * sliders and setting all ids to zero. Neither constructor sets TypeFormation.
 */
using Client.Utils.Abstract;
using Server.Sql;

namespace Client.DataView
{
    public class SliderBind : AbstractNotityPropertyChanged
    {
        /// <summary>
        /// The mirror constructor subtracts each source slider from this value.
        /// </summary>
        const byte MAX_VALUE = 100;

        public ulong IdPlan { get; set; }
        public ulong IdCriteria { get; set; }
        private byte _slider0;
        public byte Slider0 { get { return _slider0; } set { _slider0 = value; RaisePropertyChanged("Slider0"); } }
        private byte _slider1;
        public byte Slider1 { get { return _slider1; } set { _slider1 = value; RaisePropertyChanged("Slider1"); } }
        private byte _slider2;
        public byte Slider2 { get { return _slider2; } set { _slider2 = value; RaisePropertyChanged("Slider2"); } }
        private byte _slider3;
        public byte Slider3 { get { return _slider3; } set { _slider3 = value; RaisePropertyChanged("Slider3"); } }
        private byte _slider4;
        public byte Slider4 { get { return _slider4; } set { _slider4 = value; RaisePropertyChanged("Slider4"); } }
        private byte _slider5;
        public byte Slider5 { get { return _slider5; } set { _slider5 = value; RaisePropertyChanged("Slider5"); } }
        public ulong IdSpecial { get; set; }
        private byte _slider10;
        public byte Slider10 { get { return _slider10; } set { _slider10 = value; RaisePropertyChanged("Slider10"); } }
        public TypeFormation TypeFormation { get; set; }

        public SliderBind()
        {
            IdPlan = 0;
            IdCriteria = 0;
            Slider0 = 50;
            Slider1 = 50;
            Slider2 = 50;
            Slider3 = 50;
            Slider4 = 50;
            Slider5 = 50;
            IdSpecial = 0;
            Slider10 = 50;
        }

        /// <summary>
        /// The source instance is read, not changed. A source slider of 30 becomes 70, and 50 stays
        /// 50.
        /// </summary>
        public SliderBind(SliderBind sliderBindOpposite)
        {
            IdPlan = 0;
            IdCriteria = 0;
            // The int result is cast to byte. A source value above 100 would go negative and wrap,
            // so 120 gives 236.
            Slider0 = (byte)(MAX_VALUE - sliderBindOpposite.Slider0);
            Slider1 = (byte)(MAX_VALUE - sliderBindOpposite.Slider1);
            Slider2 = (byte)(MAX_VALUE - sliderBindOpposite.Slider2);
            Slider3 = (byte)(MAX_VALUE - sliderBindOpposite.Slider3);
            Slider4 = (byte)(MAX_VALUE - sliderBindOpposite.Slider4);
            Slider5 = (byte)(MAX_VALUE - sliderBindOpposite.Slider5);
            IdSpecial = 0;
            Slider10 = (byte)(MAX_VALUE - sliderBindOpposite.Slider10);
        }
    }
}

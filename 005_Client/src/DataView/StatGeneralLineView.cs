/*
 * Holds one label and value line of a general statistics table for binding, with IsMain telling a
 * main line from a secondary one.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Server.Sql.Object;
using Server.Sql;
using Client.Utils;
using Server.Sql.Filter;
using DataBaseLite;
using SLReplay;
using Client.PageControls;

namespace Client.DataView
{
	public class StatGeneralLineView : DataView
	{
        PropertieDescriptorLocalized _LineContent;
        public PropertieDescriptorLocalized LineContent
        {
            get
            {
                // In the designer the line comes from the sample lines below, chosen by IsMain, so
                // the layout can be previewed without data; at run time the value passed to the
                // setter is returned.
                if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                {
                    if (IsMain)
                        return _FakeMainLine;
                    else
                        return _FakeSecondLine;
                }
                else
                    return _LineContent;
            }

            set
            {
                _LineContent = value;
                RaisePropertyChanged("LineContent");
            }
        }

        bool _IsMain = true;
        public bool IsMain
        {
            get { return _IsMain; }
            set { _IsMain = value; RaisePropertyChanged("IsMain"); }
        }

        PropertieDescriptorLocalized _FakeMainLine = new PropertieDescriptorLocalized("Total Net Yards", "292");
        PropertieDescriptorLocalized _FakeSecondLine = new PropertieDescriptorLocalized("Average Gain per Rushing", "5.0");
    }
}

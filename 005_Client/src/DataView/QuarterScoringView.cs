/*
 * Collects quarter scoring lines and exposes them sorted by quarter, along with a localized label
 * for the current quarter; adding a line tells bindings to re-read the sorted view.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Client.Utils;

namespace Client.DataView
{
	public class QuarterScoringView : DataView
	{
		private ObservableCollection<QuarterLine> _statList;
		private QuarterScoring.QuarterType _quarter = QuarterScoring.QuarterType.FIRST_QUARTER;

		public QuarterScoring.QuarterType Quarter
		{
			get
			{
				return _quarter;
			}
			set
			{
				_quarter = value;
				this.QuarterText.ID = value.ToString();
			}
		}

		public LocalizedString QuarterText	{ get; private set; }

		public IEnumerable<QuarterLine> OrderedStat
		{
			get
			{
				// A new sorted sequence is built on each read, and lines of the same quarter keep
				// their insertion order because LINQ orderby is stable.
				return from stat in _statList
					   orderby stat.StatScore.Quarter
					   select stat;
			}
		}

		public QuarterScoringView()
		{
			this.QuarterText = new LocalizedString(QuarterScoring.QuarterType.FIRST_QUARTER.ToString(), false);
			// QuarterText must exist before this runs, because the Quarter setter writes its ID.
			this.Quarter = QuarterScoring.QuarterType.FIRST_QUARTER;

			_statList = new ObservableCollection<QuarterLine>();

			DesignerProperties.GetIsInDesignMode(new DependencyObject());
		}
		
		public void AddScoringEvent(QuarterLine stat)
		{
			_statList.Add(stat);

			base.RaisePropertyChanged("OrderedStat");
		}
	}
}

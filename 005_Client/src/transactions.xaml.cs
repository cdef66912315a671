using System.Windows.Controls;
using Client.DataView;
using System.Windows.Data;
using System.Windows;

namespace Client
{
	public partial class Transactions : UserControl
	{
        /// <summary>
        /// Looked up in the control's resources on each access; the as-cast gives null if the key
        /// is missing or has another type.
        /// </summary>
        public TransactionsView TransactionsView { get { return this.Resources["TransactionsViewDS"] as TransactionsView; } }
		public DataTemplate ButtonTeamTemplate { get { return this.Resources["ButtonTeamTemplate"] as DataTemplate; } }
        /// <summary>
        /// Points at the second grid column, which Init shows or collapses.
        /// </summary>
        private readonly int _teamNameColumnIndex = 1;
	    
		public Transactions()
		{
			InitializeComponent();
			TransactionsView.OnSelectTransactionDone += OnSelectTransactionDone;
            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
		}
		
		/// <summary>
		/// Called back by the view once a transaction selection completes; CommonView then chooses
		/// between the grid and the no-transaction label based on the list.
		/// </summary>
		public void OnSelectTransactionDone()
        {
            CommonView.HideOrShowOn<TransactionRow>(TransactionsView.TransactionList, _transactionsGrid, this.m_NoTransactionLabel);    
        }

		/// <summary>
		/// Each call appends one more text column, so calling it twice duplicates the transaction
		/// column.
		/// </summary>
		public void Init(bool showAllTeam)
		{
			if (showAllTeam)
			{
				_transactionsGrid.Columns[_teamNameColumnIndex].Visibility = Visibility.Visible;
			}
			else
			{
				_transactionsGrid.Columns[_teamNameColumnIndex].Visibility = Visibility.Collapsed;
			}
			DataGridTextColumn textTransactionsColumn = new DataGridTextColumn();
			textTransactionsColumn.Header = "TRANSACTION_HEADER_TRANSACTION";
			// Binds each row's Text.LocalizedValue, so rows are expected to carry a Text object
			// with that property.
			textTransactionsColumn.Binding = new Binding("Text.LocalizedValue");
			textTransactionsColumn.IsReadOnly = true;
			_transactionsGrid.Columns.Add(textTransactionsColumn);
		}

		#region Visiblity
		public static readonly DependencyProperty IsVisibleProperty =
					DependencyProperty.Register("IsVisible", typeof(bool), typeof(Transactions), new PropertyMetadata(false, OnIsVisibleChanged));
		/// <summary>
		/// Reads and writes only the backing field; setting it from code does not raise
		/// OnIsVisibleChanged or change Visibility. Only setting the dependency property does,
		/// through the callback below.
		/// </summary>
		public bool IsVisible
		{
			get { return _isVisible; }
			set
			{
				_isVisible = value;
			}
		}

		/// <summary>
		/// Copies the new dependency-property value into the field and maps true to Visible and
		/// false to Collapsed.
		/// </summary>
		static void OnIsVisibleChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			Transactions transactionsControl = o as Transactions;
			if (transactionsControl != null)
			{
				transactionsControl.IsVisible = (bool)e.NewValue;
				transactionsControl.Visibility = transactionsControl.IsVisible ? Visibility.Visible : Visibility.Collapsed;
			}
		}
		#endregion


		private void OnSeeTeam(object sender, RoutedEventArgs e)
		{
			// Acts only for a Button whose DataContext is a TransactionRow; any other sender is
			// ignored.
			if (sender is Button && (sender as Button).DataContext is TransactionRow)
			{
				FootUsPage.CurrentPage.ShowTeamSheet(((sender as Button).DataContext as TransactionRow).IdTeam, true);
			}
		}

		private bool _isVisible;
	}
}

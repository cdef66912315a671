// *******************************************************  System    *******************************************************
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DataBaseLite;
using Tool.Money;
using Client.Utils;


namespace Client.DataView
{
    /// <summary>
    /// The view requests a team's budget for the current world and turns the answer into two
    /// bindable row lists, earnings and spendings, plus an available-cash text. Update sends the
    /// request and keeps a callback; GetBudgetDetailCompleted builds the rows, calls the callback
    /// and then sets the cash strings.
    /// </summary>
    public class BudgetView : DataView
    {
        /// <summary>
        /// Receives true only when the earnings total plus the spendings total is strictly above
        /// zero; a balance of exactly 0 gives false.
        /// </summary>
        public delegate void BudgetCalculated(bool PositiveBudget);

        /// <summary>
        /// One display row: a localized label and an amount already formatted and padded by
        /// FormatSalary.
        /// </summary>
        public class BudgetRow
        {
            public LocalizedString Title { get; set; }
            public string StringValue { get; set; }
        }

        private List<BudgetRow> _earningsRows;
        /// <summary>
        /// The list is replaced as a whole on each completed request, so the setter's notification
        /// is what refreshes bound controls; changing items inside the list would not be announced.
        /// </summary>
        public List<BudgetRow> EarningsRows
        {
            get { return _earningsRows; }
            set
            {
                _earningsRows = value;
                RaisePropertyChanged("EarningsRows");
            }
        }

        private List<BudgetRow> _spendingsRows;
        public List<BudgetRow> SpendingsRows
        {
            get { return _spendingsRows; }
            set
            {
                _spendingsRows = value;
                RaisePropertyChanged("SpendingsRows");
            }
        }

        /// <summary>
        /// Public backing field: writing to it directly skips the change notification that the
        /// property raises.
        /// </summary>
        public LocalizedFormatedString _stringAvailableCash;
        public LocalizedFormatedString StringAvailableCash
        {
            get
            {
                return _stringAvailableCash;
            }
            set
            {
                _stringAvailableCash = value ;
                RaisePropertyChanged("StringAvailableCash");
            }
        }

        /// <summary>
        /// Raises no notification; it is set just before StringAvailableCash is built, and that
        /// string is given this view and the name "AvailableCash" to read it from.
        /// </summary>
        public string AvailableCash { get; set; }

        /// <summary>
        /// One request object per view; its Completed handler is attached once in the constructor.
        /// </summary>
        private DataBaseLite.GetBudgetDetail budget = new GetBudgetDetail();

        public BudgetView()
        {
            // In the designer no handler is attached, so no result would ever be processed there.
            if ( !System.ComponentModel.DesignerProperties.GetIsInDesignMode ( new System.Windows.DependencyObject ( ) ) )
            {
                budget.Completed += new EventHandler< GetBudgetDetailCompletedEventArgs > ( GetBudgetDetailCompleted );
            }
        }

        private BudgetCalculated _callbackBudgetCalculated;
        public void Update(BudgetCalculated budgetCalculated)
        {
            // Each call replaces the stored callback, so only the one passed most recently is
            // invoked when a result arrives.
            _callbackBudgetCalculated = budgetCalculated;
            // Waiting begins only when a request is sent; with world id 0 none is.
            if (Identifier.Instance.IdWorld != 0 )
            {
                LoadingManager.Instance.StartWaiting();
                // The view itself is passed as user state so the completion handler can tell its
                // own answers apart.
                budget.DoWork(Identifier.Instance.IdTeam , this , Identifier.Instance.IdWorld );
            }
        }

        public void GetBudgetDetailCompleted ( object sender , GetBudgetDetailCompletedEventArgs e )
        {
            // The wait stops before the user-state and error check, so every completion ends it;
            // on an error no rows are built and the callback is not invoked.
            LoadingManager.Instance.StopWaiting();
            if ( e.UserState == this && e.Error == null )
            {
                BudgetDetail pResult = e.Result;
                int iRemain = 0;
                int iDebts = 0 ;
                // Debts holds one signed balance: a value of 0 or more is carried over as
                // remaining cash into earnings, and a negative one becomes a debt among spendings.
                // For -1500, iRemain stays 0 and iDebts is -1500.
                if ( pResult.sqlBudget.Debts >= 0 )
                {
                    iRemain = (int)pResult.sqlBudget.Debts ;
                }
                else
                {
                    iDebts = (int)pResult.sqlBudget.Debts ;
                }

                int iTTotal = iRemain +
                        pResult.sqlBudget.EarningsBase.Value +
                        pResult.sqlBudget.EarningsDivision.Value +
                        pResult.sqlBudget.EarningsConference.Value +
                        pResult.sqlBudget.EarningsBloodBowl.Value +
                        pResult.sqlBudget.EarningsMatch.Value;

                        // Spendings are summed in their signed form, with the blocked future costs
                        // and the potential cost subtracted; the blocked rows below show the same
                        // amounts negated, so the listed rows add up to this total. With earnings
                        // of 10000 and spendings of -4000, the balance is 6000.
                        int SpendingsTotal = iDebts +
                        pResult.sqlBudget.PaidWagesTitular.Value +
                        pResult.sqlBudget.PaidWagesDevelopment.Value +
                        pResult.sqlBudget.SigningBonusPaid.Value +
                        pResult.sqlBudget.FiringBonusPaid.Value -
                        pResult.FutureCostTitular -
                        pResult.FutureCostDevelopment -
                        pResult.PotentialCost;

                // Row order here is the display order, with the total last.
                EarningsRows = new List<BudgetRow>
                {
                    new BudgetRow { Title = new LocalizedString("BUDGET_REMAIN") , StringValue = FormatSalary ( iRemain ) },
                    new BudgetRow { Title = new LocalizedString("BUDGET_LEAGUE_EARNINGS") , StringValue = FormatSalary ( pResult.sqlBudget.EarningsBase.Value ) },
                    new BudgetRow { Title = new LocalizedString("BUDGET_DIVISION_CHAMPION") , StringValue = FormatSalary ( pResult.sqlBudget.EarningsDivision.Value ) },
                    new BudgetRow { Title = new LocalizedString("BUDGET_CONFERENCE_CHAMPION") , StringValue = FormatSalary ( pResult.sqlBudget.EarningsConference.Value ) },
                    new BudgetRow { Title = new LocalizedString("BUDGET_BOWL_CHAMPION") , StringValue = FormatSalary ( pResult.sqlBudget.EarningsBloodBowl.Value ) },
                    new BudgetRow { Title = new LocalizedString("BUDGET_MATCH_EARNINGS") , StringValue = FormatSalary ( pResult.sqlBudget.EarningsMatch.Value ) },
                    new BudgetRow { Title = new LocalizedString("BUDGET_TOTAL") , StringValue = FormatSalary ( iTTotal ) }
                };

                SpendingsRows = new List<BudgetRow>
                {
                    new BudgetRow { Title = new LocalizedString("BUDGET_DEBTS") , StringValue = FormatSalary ( iDebts ) },
                    new BudgetRow { Title = new LocalizedString("BUDGET_PAID_WAGES_TITULAR") , StringValue = FormatSalary ( pResult.sqlBudget.PaidWagesTitular.Value ) },
                    new BudgetRow { Title = new LocalizedString("BUDGET_BLOCKED_TITULAR") , StringValue = FormatSalary ( -pResult.FutureCostTitular ) },
                    new BudgetRow { Title = new LocalizedString("BUDGET_PAID_WAGES_DEVELOPMENT") , StringValue = FormatSalary ( pResult.sqlBudget.PaidWagesDevelopment.Value ) },
                    new BudgetRow { Title = new LocalizedString("BUDGET_BLOCKED_DEVELOPMENT") , StringValue = FormatSalary ( -pResult.FutureCostDevelopment ) },
                    new BudgetRow { Title = new LocalizedString("BUDGET_SIGNING_BONUS_PAID") , StringValue = FormatSalary ( pResult.sqlBudget.SigningBonusPaid.Value ) },
                    new BudgetRow { Title = new LocalizedString("BUDGET_FIRING_BONUS_PAID") , StringValue = FormatSalary ( pResult.sqlBudget.FiringBonusPaid.Value ) },
                    new BudgetRow { Title = new LocalizedString("BUDGET_BLOCKED_FOR_TRANSACTIONS") , StringValue = FormatSalary ( -pResult.PotentialCost ) },
                    new BudgetRow { Title = new LocalizedString("BUDGET_TOTAL") , StringValue = FormatSalary ( SpendingsTotal ) }
                };

                // Runs before AvailableCash and StringAvailableCash are refreshed, so a callback
                // that reads them still sees the previous values.
                _callbackBudgetCalculated(iTTotal + SpendingsTotal > 0);

                AvailableCash = FormatSalary ( iTTotal + SpendingsTotal );

                string[] args = { "$AVAILABLE_CASH" };
                string[] vars = { "AvailableCash" };
                // $AVAILABLE_CASH in the localized text is bound to the AvailableCash property by
                // its position in the two arrays.
                StringAvailableCash = new LocalizedFormatedString("BUDGET_AVAILABLECASH", args, this, vars);
            }
        }

        /// <summary>
        /// Formats a whole amount as a number grouped in threes by spaces and followed by " $",
        /// then left-pads it to 13 characters so amounts line up in a column.
        /// </summary>
        private string FormatSalary(int iWage)
        {
            // The # placeholders print nothing for zero, so without this case 0 would show as " $"
            // alone.
            if (iWage == 0)
            {   return "0 $" ; }

            // Calcul du montant numérique
            string T = String.Format ( "{0:### ### ###}", iWage ) + " $";

            // Ajout des espaces pour aligner les colonnes facilement
            int iNumberOfSpaces = 13 - T.Length;
            // When the text is already 13 characters or longer, the loop does not run and nothing
            // is trimmed.
            while (iNumberOfSpaces-- > 0)
            {
                T = " " + T;
            }
            return T;
        }

    }
}

/*
 * Dialog that marks, unmarks or excludes scan results by file date. One combo box picks the date
 * field (index 0 for CreationTime, 1 for LastWriteTime). The other picks the period (indices 0 to
 * 9); indices 8 and 9 show a button that opens a DatePicker to fill StartDate, or StartDate and
 * EndDate. Each action button checks that both boxes have a selection, records selectedAction and
 * DoMark, then calls Proceed. Proceed turns the period into one day or an inclusive day range and
 * hands day-level predicates over ScanEngine.duplicatesList to Queries. A positive count sets
 * DialogResult to true, and the count is passed to a UIHelper notify method either way.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DupInOut.Classes;
using static DupInOut.Classes.Enums;
using DupInOut.Data.Constants;
using DupInOut.Data.Settings;

namespace DupInOut.UI
{
    public partial class MarkByDate
    {
        /// <summary>
        /// True marks and false unmarks. It is only read when selectedAction is MarkUnmark, and the
        /// exclude button leaves it unchanged.
        /// </summary>
        public bool DoMark;
        /// <summary>
        /// Filled only by the date picker in btnDatePopUp_Click. It is the single date for period
        /// index 8 and the range start for index 9, and holds DateTime.MinValue until a picker is
        /// confirmed.
        /// </summary>
        public DateTime StartDate;
        /// <summary>
        /// Range end, set only by the two-date picker for index 9. Proceed compares only its Date
        /// part, so the range includes the whole end day.
        /// </summary>
        public DateTime EndDate;
        /// <summary>
        /// Set by each action button immediately before Proceed, which branches on it.
        /// </summary>
        public MarkUnmarkToolDialogResponse selectedAction;

        /// <summary>
        /// In Proceed, 0 selects CreationTime and 1 selects LastWriteTime; any other index leaves
        /// the result count at 0.
        /// </summary>
        public int DateParameter1 => cbDateParameter1.SelectedIndex;
        /// <summary>
        /// Period index: 0 today, 1 yesterday, 2 to 7 computed weeks, months and years, 8 a picked
        /// day, 9 a picked range.
        /// </summary>
        public int DateParameter2 => cbDateParameter2.SelectedIndex;

        readonly Queries queries  = new Queries();
        readonly UIHelper uiHelper = new UIHelper();

        public MarkByDate ()
        {
            this.InitializeComponent();
            uiHelper.OptimizeWindowSize(this, true);
        }

        private void Window_Loaded (object sender, RoutedEventArgs e)
        {
            FocusInputControl();
        }

        private void btnClose_PreviewMouseDown (object sender, MouseButtonEventArgs e)
        {
            // Setting DialogResult on a window shown with ShowDialog closes it, so this both
            // cancels and dismisses the dialog. PreviewMouseDown fires before the button's own
            // click handling.
            this.DialogResult = false;
        }

        private void btnDatePopUp_Click (object sender, RoutedEventArgs e)
        {
            // Only the two custom periods use the picker, and cbDateParameter2_SelectionChanged
            // hides the button for every other index.
            if (cbDateParameter2.SelectedIndex != 8 && cbDateParameter2.SelectedIndex != 9) 
                return;

            if (cbDateParameter2.SelectedIndex == 8)
            {
                // The false argument asks for a single-date picker, and only its StartDate is
                // read.
                var datePicker = new DatePicker (false)
                {
                    Owner = this
                };

                // GetValueOrDefault(false) treats a null result like a cancel, so StartDate and
                // the label change only when the user confirms.
                if (datePicker.ShowDialog ().GetValueOrDefault (false))
                {
                    StartDate    = datePicker.StartDate;
                    // The localized label carries #x1 as a placeholder, which receives the chosen
                    // date in short format.
                    tbDemo.Text = Dictionary.Default.SelectedDate_Label.Replace ("#x1",datePicker.StartDate.Date.ToShortDateString ());
                }
            }
            else if (cbDateParameter2.SelectedIndex == 9)
            {
                // The true argument asks for a two-date picker, whose StartDate and EndDate become
                // the range for index 9.
                var datePicker = new DatePicker (true)
                {
                    Owner = this
                };

                if (datePicker.ShowDialog ().GetValueOrDefault (false))
                {
                    StartDate    = datePicker.StartDate;
                    EndDate      = datePicker.EndDate;
                    // #x1 and #x2 in the localized label receive the start and end dates.
                    tbDemo.Text = Dictionary.Default.DatePeriod_Label.Replace ("#x1",datePicker.StartDate.ToShortDateString ()).Replace ("#x2",datePicker.EndDate.ToShortDateString ());
                }
            }
        }

        private void btnMarkAll_Click (object sender, RoutedEventArgs e)
        {
            if (!CheckForValidInput ()) 
                return;

            // DoMark must be set before Proceed, which passes it as the mark argument.
            selectedAction = MarkUnmarkToolDialogResponse.MarkUnmark;
            DoMark          = true;
            Proceed ();
        }

        private void btnUnmarkAll_Click (object sender, RoutedEventArgs e)
        {
            if (!CheckForValidInput ()) 
                return;

            selectedAction = MarkUnmarkToolDialogResponse.MarkUnmark;
            DoMark          = false;
            Proceed ();
        }

        private void btnExclude_Click (object sender, RoutedEventArgs e)
        {
            if (!CheckForValidInput ()) 
                return;

            // DoMark is left as it was because the exclude branch of Proceed never reads it.
            selectedAction = MarkUnmarkToolDialogResponse.Exclude;
            Proceed ();
        }

        private void cbDateParameter2_SelectionChanged (object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire while InitializeComponent is still building the window,
            // before the other named controls are assigned. A null control therefore means
            // initialization has not finished.
            if (cbDateParameter1 == null ||  cbDateParameter2 == null || btnDatePopUp == null)
                return;

            if (cbDateParameter1.SelectedItem == null || cbDateParameter2.SelectedItem == null)
                return;

            // Both branches clear tbDemo, so a label for an earlier pick does not stay on screen.
            // StartDate and EndDate keep their values.
            if (cbDateParameter2.SelectedIndex == 8 || cbDateParameter2.SelectedIndex == 9)
            {
                btnDatePopUp.Visibility = Visibility.Visible;
                tbDemo.Text                     = string.Empty;
            }
            else
            {
                btnDatePopUp.Visibility = Visibility.Hidden;
                tbDemo.Text                     = string.Empty;
            }
        }

        private bool CheckForValidInput ()
        {
            // Only checks that both combo boxes have a selection; whether a custom date was picked
            // for index 8 or 9 is not checked here.
            if (cbDateParameter1.SelectedItem == null || cbDateParameter2.SelectedItem == null)
            {
                var customMessageBox = new MsgBox_OKOnly(Dictionary.Default.Error_MsgCaption,Dictionary.Default.InvalidDate_Error,MessageBoxIconList.Error, "%dictionary_default%",false, "%no_checkbox%",false)
                {
                    Owner = this
                };
                customMessageBox.ShowDialog();
                // Focus returns to the date-field combo box after the message box closes, so the
                // user can correct the choice.
                FocusInputControl();
                return false;
            }

            return true;                 
        }

        private void FocusInputControl ()
        {
            cbDateParameter1.Focus();
        }

        private void tbDialogTitle_MouseDown (object sender, MouseButtonEventArgs e)
        {
            // Only a left-button press starts DragMove, which needs the left button held down.
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        /// <summary>
        /// Runs the chosen action over the shared ScanEngine lists. It first stops on a null or
        /// empty duplicates list. It then resolves the period to a single day (indices 0, 1 and 8)
        /// or an inclusive range (the rest) and builds predicates on the chosen date field.
        /// </summary>
        private void Proceed ()
        {
            // With nothing to act on, the dialog stays open and DialogResult is left unset.
            if (ScanEngine.duplicatesList == null || !ScanEngine.duplicatesList.Any ())
            {
                var customMessageBox = new MsgBox_OKOnly(Dictionary.Default.Error_MsgCaption,Dictionary.Default.NoFilesForMarking_Error,MessageBoxIconList.Error, "%dictionary_default%",false, "%no_checkbox%",false)
                {
                    Owner = this
                };
                customMessageBox.ShowDialog();
                return;
            }

            var results = 0;

            if (selectedAction == MarkUnmarkToolDialogResponse.MarkUnmark)
            {
                // Single-day periods test the file date's Date part for equality, ignoring time of
                // day.
                if (DateParameter2 == 0 ||DateParameter2 == 1 ||DateParameter2 == 8)
                {
                    DateTime? selectedDate = null;

                    if (DateParameter2 == 0)  selectedDate = DateTime.Today;
                    else if (DateParameter2 == 1)  selectedDate = DateTime.Today.AddDays(-1);
                    else if (DateParameter2 == 8)  selectedDate = StartDate;
                    
                    // With index 0, 1 or 8, one of the three branches above always assigns a value
                    // before this check.
                    if (selectedDate == null) return;

                    if (DateParameter1 == 0)
                    {
                        // Three predicates go to Queries.LinqAlgorithm: files on the day, files
                        // not on the day, and files not on the day that are also unchecked. mark
                        // carries DoMark, and the returned count drives DialogResult and the
                        // notification.
                        results = queries.LinqAlgorithm(ScanEngine.duplicatesList, matchFoundFunction: x => DateTime.Compare (x.CreationTime.Date,selectedDate.Value.Date ) == 0, 
                                                         matchNotFoundFunction: x => DateTime.Compare (x.CreationTime.Date,selectedDate.Value.Date ) != 0, 
                                                         uncheckedMatchNotFoundFunction: x => DateTime.Compare (x.CreationTime.Date,selectedDate.Value.Date ) != 0 &&!x.IsChecked, 
                                                         mark: DoMark);
                    }
                    else if (DateParameter1 == 1)
                    {
                        // Same three predicates as above, applied to LastWriteTime instead.
                        results = queries.LinqAlgorithm(ScanEngine.duplicatesList, matchFoundFunction: x => DateTime.Compare (x.LastWriteTime.Date,selectedDate.Value.Date ) == 0, 
                                                         matchNotFoundFunction: x => DateTime.Compare (x.LastWriteTime.Date,selectedDate.Value.Date ) != 0, 
                                                         uncheckedMatchNotFoundFunction: x => DateTime.Compare (x.LastWriteTime.Date,selectedDate.Value.Date ) != 0 &&!x.IsChecked, 
                                                         mark: DoMark);
                    }
                }
                else
                {
                    DateTime? startDate = null;
                    DateTime? endDate = null;

                    if (DateParameter2 == 2)
                    {
                        var dt = DateTime.Today;
                        // DayOfWeek numbers Sunday 0 to Saturday 6, so adding 6 mod 7 gives Monday
                        // 0 and Sunday 6. On a Wednesday (3) the offset is 2, so the range runs
                        // from the Monday two days back to the following Sunday.
                        var weekStart = ((int) dt.DayOfWeek + 6) % 7; 
                        startDate = dt.AddDays(-weekStart);
                        endDate = startDate.Value.AddDays(6);
                    }
                    else if (DateParameter2 == 3)
                    {
                        var startOfWeek = DayOfWeek.Monday; 
                        var day = DateTime.Today;
                      
                        // Steps back to the most recent Monday, which is today if today is Monday.
                        // The previous week is then the seven days before that Monday, from Monday
                        // to Sunday.
                        while (day.DayOfWeek != startOfWeek) 
                            day = day.AddDays(-1); 
                          
                        startDate =  day.AddDays(-7); 
                        endDate= day.AddDays(-1);           
                    }
                    else if (DateParameter2 == 4)
                    {
                        var dt = DateTime.Today;
                        var rangeStart = new DateTime(dt.Year,dt.Month,1); 
                        startDate = rangeStart;
                        // The first of next month minus one day gives the last day of this month
                        // whatever its length, whether 28, 29, 30 or 31.
                        endDate =  startDate.Value.AddMonths(1).AddDays(-1);           
                    }  
                    else if (DateParameter2 == 5)
                    {
                        var dt = DateTime.Today;
                        var rangeStart = new DateTime(dt.Year,dt.Month,1);

                        // Runs from the first of last month to the day before the first of this
                        // month. In January, AddMonths(-1) rolls back to December of the previous
                        // year.
                        startDate = rangeStart.AddMonths(-1);
                        endDate    = rangeStart.AddDays(-1);                 
                    }
                    else if (DateParameter2 == 6)
                    {
                        // Only the year is taken from DateTime.Now, so its time part has no
                        // effect.
                        var startDateYear = DateTime.Now.Year; 
                        startDate  = new DateTime(startDateYear,1,1);
                        endDate     = new DateTime(startDateYear,12,31);         
                    }
                    else if (DateParameter2 == 7)
                    {
                        var lastYear = DateTime.Now.AddYears(-1).Year; 
                        startDate   = new DateTime(lastYear,1,1);
                        endDate      = new DateTime(lastYear,12,31);
                    }
                    else if (DateParameter2 == 9)
                    {
                        // Range from the two-date picker. If no picker was confirmed, both fields
                        // hold DateTime.MinValue and only files dated that day match.
                        startDate  = StartDate;
                        endDate     = EndDate;
                    }
       
                    // Any index other than 2 to 7 or 9 leaves both values null, so the method
                    // returns without calling Queries or notifying.
                    if (startDate == null || endDate == null) return;

                    if (DateParameter1 == 0)
                    {
                        // The match is inclusive at both ends at day precision. The not-found
                        // predicate is its exact complement (before start or after end), and the
                        // unchecked variant adds !IsChecked.
                        results = queries.LinqAlgorithm(ScanEngine.duplicatesList, matchFoundFunction: x => DateTime.Compare (x.CreationTime.Date,startDate.Value.Date ) >= 0 && DateTime.Compare (x.CreationTime.Date,endDate.Value.Date ) <= 0, 
                                                         matchNotFoundFunction: x => DateTime.Compare (x.CreationTime.Date,startDate.Value.Date ) < 0 || DateTime.Compare (x.CreationTime.Date,endDate.Value.Date ) > 0, 
                                                         uncheckedMatchNotFoundFunction: x => (DateTime.Compare (x.CreationTime.Date,startDate.Value.Date ) < 0 ||DateTime.Compare (x.CreationTime.Date,endDate.Value.Date ) > 0) &&!x.IsChecked, 
                                                         mark: DoMark);
                    }
                    else if (DateParameter1 == 1)
                    {
                        results = queries.LinqAlgorithm(ScanEngine.duplicatesList, matchFoundFunction: x => DateTime.Compare (x.LastWriteTime.Date,startDate.Value.Date ) >= 0 && DateTime.Compare (x.LastWriteTime.Date,endDate.Value.Date ) <= 0, 
                                                         matchNotFoundFunction: x => DateTime.Compare (x.LastWriteTime.Date,startDate.Value.Date ) < 0 || DateTime.Compare (x.LastWriteTime.Date,endDate.Value.Date ) > 0, 
                                                         uncheckedMatchNotFoundFunction: x => (DateTime.Compare (x.LastWriteTime.Date,startDate.Value.Date ) < 0 ||DateTime.Compare (x.LastWriteTime.Date,endDate.Value.Date ) > 0) &&!x.IsChecked, 
                                                         mark: DoMark);
                    }
                }

                // Only a positive count sets DialogResult to true, which closes a dialog shown
                // with ShowDialog; with zero the dialog stays open.
                if (results > 0) 
                    this.DialogResult = true;

                // Called for every count, including zero.
                uiHelper.NotifyMarkUnmarkResults (results, DoMark,this);
            }
            else if (selectedAction == MarkUnmarkToolDialogResponse.Exclude)
            {
                // Exclude resolves the period in the same way as MarkUnmark but passes only the
                // match predicate.
                if (DateParameter2 == 0 ||DateParameter2 == 1 ||DateParameter2 == 8)
                {
                    DateTime? selectedDate = null;

                    if (DateParameter2 == 0) selectedDate = DateTime.Today;
                    else if (DateParameter2 == 1) selectedDate = DateTime.Today.AddDays(-1);
                    else if (DateParameter2 == 8) selectedDate = StartDate;

                    if (selectedDate == null) return;

                    if (DateParameter1 == 0)
                    {
                        // TransferItemsWithCondition receives the source list,
                        // ScanEngine.excludedDuplicatesList and the match predicate, and its count
                        // feeds the result check below.
                        results = queries.TransferItemsWithCondition (ScanEngine.duplicatesList,ScanEngine.excludedDuplicatesList,x => DateTime.Compare (x.CreationTime.Date,selectedDate.Value.Date ) == 0);
                    }
                    else if (DateParameter1 == 1)
                    {
                        results = queries.TransferItemsWithCondition (ScanEngine.duplicatesList,ScanEngine.excludedDuplicatesList,x => DateTime.Compare (x.LastWriteTime.Date,selectedDate.Value.Date ) == 0);
                    }
                }
                else
                {
                    DateTime? startDate = null;
                    DateTime? endDate = null;

                    if (DateParameter2 == 2)
                    {
                        var dt = DateTime.Today;
                        // Same Monday-based offset as the mark branch; the two copies must stay in
                        // step or marking and excluding would use different weeks.
                        var weekStart = ((int) dt.DayOfWeek + 6) % 7; 
                        startDate = dt.AddDays(-weekStart);
                        endDate = startDate.Value.AddDays(6);
                    }
                    else if (DateParameter2 == 3)
                    {
                        var startOfWeek = DayOfWeek.Monday; 
                        var day = DateTime.Today;
                      
                        while (day.DayOfWeek != startOfWeek) 
                            day = day.AddDays(-1); 
                          
                        startDate =  day.AddDays(-7); 
                        endDate= day.AddDays(-1);           
                    }
                    else if (DateParameter2 == 4)
                    {
                        var dt = DateTime.Today;
                        var rangeStart = new DateTime(dt.Year,dt.Month,1); 
                        startDate = rangeStart;
                        endDate =  startDate.Value.AddMonths(1).AddDays(-1);           
                    }  
                    else if (DateParameter2 == 5)
                    {
                        var dt = DateTime.Today;
                        var rangeStart = new DateTime(dt.Year,dt.Month,1);

                        startDate = rangeStart.AddMonths(-1);
                        endDate    = rangeStart.AddDays(-1);                 
                    }
                    else if (DateParameter2 == 6)
                    {
                        var startDateYear = DateTime.Now.Year; 
                        startDate  = new DateTime(startDateYear,1,1);
                        endDate     = new DateTime(startDateYear,12,31);         
                    }
                    else if (DateParameter2 == 7)
                    {
                        var lastYear = DateTime.Now.AddYears(-1).Year; 
                        startDate   = new DateTime(lastYear,1,1);
                        endDate      = new DateTime(lastYear,12,31);
                    }
                    else if (DateParameter2 == 9)
                    {
                        startDate  = StartDate;
                        endDate     = EndDate;
                    }
       
                    if (startDate == null || endDate == null) return;

                    if (DateParameter1 == 0)
                    {
                        results = queries.TransferItemsWithCondition (ScanEngine.duplicatesList,ScanEngine.excludedDuplicatesList,x => DateTime.Compare (x.CreationTime.Date,startDate.Value.Date ) >= 0 && DateTime.Compare (x.CreationTime.Date,endDate.Value.Date ) <= 0);
                    }
                    else if (DateParameter1 == 1)
                    {
                        results = queries.TransferItemsWithCondition (ScanEngine.duplicatesList,ScanEngine.excludedDuplicatesList,x => DateTime.Compare (x.LastWriteTime.Date,startDate.Value.Date ) >= 0 && DateTime.Compare (x.LastWriteTime.Date,endDate.Value.Date ) <= 0);
                    }
                }
                    
                if (results > 0) 
                    this.DialogResult = true;
                
                // Reports the count for every result, including zero.
                uiHelper.NotifyItemsRemovalResults (results,this);    
            }
        }
    }
}

/*
 * Modal dialog that asks for either one date or a start and end date, depending on the constructor
 * flag, and returns them through StartDate and EndDate after DialogResult becomes true. In
 * single-date mode the end-date controls are hidden and the start label is replaced, and
 * CheckForValidInput then requires only the start picker to hold a date; in range mode both must.
 */
using DupInOut.Classes;
using DupInOut.Data.Constants;
using DupInOut.Data.Settings;
using System;
using System.Windows;
using System.Windows.Input;

namespace DupInOut.UI
{
    /// <summary>
    /// Interaction logic for DatePicker.xaml
    /// </summary>
    public partial class DatePicker : Window
    {
        private UIHelper uiHelper = new UIHelper();

        /// <summary>
        /// Set once in the constructor and read by CheckForValidInput to decide whether the end
        /// picker must have a date.
        /// </summary>
        private bool    endDateExists = true;
        /// <summary>
        /// Value throws if no date is selected, so read these only after OK succeeded; the end date
        /// is not validated in single-date mode, so read EndDate only in range mode.
        /// </summary>
        public DateTime StartDate { get { return dpStartDate.SelectedDate.Value; } }
        public DateTime EndDate   { get { return dpEndDate.SelectedDate.Value; } }

        public DatePicker(bool showEndDate)
        {
            InitializeComponent();         

            uiHelper.OptimizeWindowSize(this, true);

            endDateExists = showEndDate;

            // Hide end date items when only a single date is needed
            if (!(showEndDate))
            {
                // Hidden, unlike Collapsed, keeps the space these controls take in the layout.
                tbEndDate.Visibility   = Visibility.Hidden;
                dpEndDate.Visibility   = Visibility.Hidden;

                tbStartDate.Text   = Dictionary.Default.OnThisDate_Label;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            FocusInputControl();
        }      

        private void btnClose_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            DialogResult = false;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckForValidInput()) { return; }

            DialogResult = true;
        }

        private bool CheckForValidInput()
        {
            if (endDateExists == false)
            {
                if (dpStartDate.SelectedDate == null)
                {
                    MsgBox_OKOnly msgBox = new MsgBox_OKOnly(
                    Dictionary.Default.Error_MsgCaption, Dictionary.Default.InvalidDate_Error,
                    MessageBoxIconList.Error,
                    "%dictionary_default%", false, "%no_checkbox%", false) { Owner = this };
                    msgBox.ShowDialog();                 

                    FocusInputControl();
                    return false;
                }
            }
            else if (endDateExists == true)
            {
                // An empty picker on either side fails validation, and focus goes back to the
                // start picker even when only the end date is missing.
                if ((dpStartDate.SelectedDate == null) || (dpEndDate.SelectedDate == null))
                { 
                    MsgBox_OKOnly msgBox = new MsgBox_OKOnly(
                    Dictionary.Default.Error_MsgCaption, Dictionary.Default.InvalidDate_Error,
                    MessageBoxIconList.Error,
                    "%dictionary_default%", false, "%no_checkbox%", false) { Owner = this };
                    msgBox.ShowDialog();                  

                    FocusInputControl();
                    return false;
                }
            }

                return true;
        }

        private void FocusInputControl()
        {
            dpStartDate.Focus();
        }

        private void tbDialogTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left) { DragMove(); }
        }
    }
}

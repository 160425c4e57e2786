/*
 * Dialog that asks for a filter name, a list of extensions and an action choice, either blank for
 * a new filter or prefilled for editing. The caller reads FilterName, Extensions and
 * SelectedActionIndex after ShowDialog returns true. OK sets that result only when both text boxes
 * are non-empty, and Close returns false.
 */
using System.Windows;
using System.Windows.Input;
using DupInOut.Classes;
using DupInOut.Data.Constants;

namespace DupInOut.UI
{
    /// <summary>
    /// Interaction logic for AddNewFilter.xaml
    /// </summary>
    public partial class AddNewFilter : Window
    {
        /// <summary>
        /// Read straight from the controls, so the values stay available after the dialog closes as
        /// long as the instance is kept.
        /// </summary>
        public string Extensions { get { return tbExtesions.Text; } }
        public string FilterName { get { return tbFilterName.Text; } }
        public int SelectedActionIndex { get { return cbFilterOption.SelectedIndex; } }

        /// <summary>
        /// The action index is applied in both modes, but the name and extensions are filled in
        /// only when filterName is non-empty, so a call with extensions and no name still opens
        /// with both boxes empty.
        /// </summary>
        public AddNewFilter(string dialogTitle, string filterName = "", string extensions = "", int selectdActionIndex = 0)
        {
            InitializeComponent();
            uiHelper.OptimizeWindowSize(this, true);

            tbDialogHeader.Text = dialogTitle;
            cbFilterOption.SelectedIndex = selectdActionIndex;
            //Edit UI
            if (string.IsNullOrEmpty(filterName))
                return;
            tbFilterName.Text = filterName;
            tbExtesions.Text = extensions;
        }

        UIHelper uiHelper = new UIHelper();


        //From Loaded
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Puts the cursor in the name box with its text selected as soon as the dialog
            // appears.
            FocusInputControl();
        }

        //Close
        private void btnClose_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.DialogResult = false;
        }

        //OK
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            //check for necessary input
            if (!CheckForValidInput())
                return;
            //Close
            DialogResult = true;
        }

        //Check For Valid Input
        private bool CheckForValidInput()
        {
            // IsNullOrEmpty lets text made only of spaces through.
            if (string.IsNullOrEmpty(tbFilterName.Text) || string.IsNullOrEmpty(tbExtesions.Text))
            {
                new MsgBox_OKOnly(Data.Settings.Dictionary.Default.Error_MsgCaption, Data.Settings.Dictionary.Default.NewFilter_InvalidInput_Error, MessageBoxIconList.Error) { Owner = this }.ShowDialog();
                // Focus returns to the name box even when only the extensions box was empty.
                FocusInputControl();
                return false;
            }
            else
            {
                return true;
            }
        }

        //Focus
        public void FocusInputControl()
        {
            // Selecting before focusing highlights an existing name, so typing replaces it.
            tbFilterName.SelectAll();
            tbFilterName.Focus();
        }

        /// <summary>
        /// DragMove is only valid while the left mouse button is down, hence the button check.
        /// </summary>
        private void tbDialogTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }
    }
}

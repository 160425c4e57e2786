/*
 * A dialog that lets the user pick one of six naming patterns for a shortcut and previews the
 * result. Window_Loaded selects index 1, and every later selection change calls UpdateDemo.
 * UpdateDemo maps the combo index to a pattern kept in selectedPattern, fills in a sample file
 * name, and writes the preview into tbDemo. After the dialog closes, the caller reads
 * ShortcutName, and only the OK button sets DialogResult to true.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DupInOut.Classes;
using DupInOut.Data.Settings;

namespace DupInOut.UI
{
    public partial class Shortcuts : Window
    {
        /// <summary>
        /// This pattern is shared between UpdateDemo, which writes it, and ShortcutName, which
        /// exposes it. It stays null until UpdateDemo first sees an index from 0 to 5, and it keeps
        /// its old value for any other index.
        /// </summary>
        string selectedPattern;
        public string ShortcutName { get { return selectedPattern; } }

        private ErrorLogging errorLogging = new ErrorLogging();
        private UIHelper uiHelper = new UIHelper();
        public Shortcuts()
        {
            InitializeComponent();
            uiHelper.OptimizeWindowSize(this, true);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // If the combo already sits at index 1, this assignment raises no SelectionChanged, so
            // the direct call below is what fills the preview.
            cbShortcutPattern.SelectedIndex = 1;
            UpdateDemo(); //! (ComboBox is initially set to Index = 1)
        }

        private void btnClose_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Assigning DialogResult closes a window shown with ShowDialog, and false tells the
            // caller not to use ShortcutName.
            this.DialogResult = false;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void tbDialogTitle_MouseDown(object sender, MouseButtonEventArgs e)
        { if (e.ChangedButton == MouseButton.Left) { this.DragMove(); } }

        private void UpdateDemo()
        {
            try
            {
                // SelectionChanged can fire while the XAML is still being built and before tbDemo
                // exists, so this check skips that early call.
                if (this.tbDemo == null) { return; }

                if (this.cbShortcutPattern.SelectedIndex == 0) {
                    this.selectedPattern = "{FileName} - Shortcut";
                } else if (this.cbShortcutPattern.SelectedIndex == 1) {
                    this.selectedPattern = "{FileNameNoExtension} - Shortcut";
                } else if (this.cbShortcutPattern.SelectedIndex == 2) {
                    this.selectedPattern = "Shortcut to {FileName}";
                } else if (this.cbShortcutPattern.SelectedIndex == 3) {
                    this.selectedPattern = "Shortcut to {FileNameNoExtension}";
                } else if (this.cbShortcutPattern.SelectedIndex == 4) {
                    this.selectedPattern = "{FileName}";
                } else if (this.cbShortcutPattern.SelectedIndex == 5) {
                    this.selectedPattern = "{FileNameNoExtension}";
                }
                // The "{FileName}" token needs its closing brace right after "Name", so it never
                // matches inside "{FileNameNoExtension}". For index 1, the first Replace changes
                // nothing and the second gives "Document1 - Shortcut".
                var demoFileName = this.selectedPattern.Replace("{FileName}", "Document1.docx")
                                .Replace("{FileNameNoExtension}", "Document1");

                //-- Apply demo text
                this.tbDemo.Text = Dictionary.Default.Demo_Label.Replace("#x1", demoFileName);
            }
            catch (Exception ex) { this.errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString()); }
        }

        private void cbShortcutPattern_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.UpdateDemo();
        }
    }
}

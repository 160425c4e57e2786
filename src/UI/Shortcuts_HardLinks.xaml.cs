/*
 * This is the same dialog flow as Shortcuts, but every pattern names a hard link instead of a
 * shortcut. Window_Loaded selects index 1, and each selection change calls UpdateDemo. UpdateDemo
 * stores the chosen pattern in selectedPattern and previews it with a sample file name in tbDemo.
 * The caller reads ShortcutName once the dialog returns, and DialogResult is true only through OK.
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
    public partial class Shortcuts_HardLinks : Window
    {
        /// <summary>
        /// This field stays null until UpdateDemo handles an index from 0 to 5. An index outside
        /// that range leaves the previous pattern in place.
        /// </summary>
        string selectedPattern;
        public string ShortcutName { get { return selectedPattern; } }

        private ErrorLogging errorLogging = new ErrorLogging();
        private UIHelper uiHelper = new UIHelper();

        public Shortcuts_HardLinks()
        {
            InitializeComponent();
            uiHelper.OptimizeWindowSize(this, true);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting the same index the XAML already holds raises no SelectionChanged, which is
            // why UpdateDemo is also called directly.
            cbShortcutPattern.SelectedIndex = 1;
            UpdateDemo(); //! (ComboBox is initially set to Index = 1)
        }

        private void btnClose_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // This closes the modal dialog with false, so the caller should not use ShortcutName.
            DialogResult = false;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void tbDialogTitle_MouseDown(object sender, MouseButtonEventArgs e)
        { if (e.ChangedButton == MouseButton.Left) { DragMove(); } }

        private void UpdateDemo()
        {
            try
            {
                // This guard covers SelectionChanged firing during InitializeComponent, before the
                // tbDemo element has been created.
                if (tbDemo == null) { return; }

                if (cbShortcutPattern.SelectedIndex == 0) {
                    selectedPattern = "{FileName} - HardLink";
                } else if (cbShortcutPattern.SelectedIndex == 1) {
                    selectedPattern = "{FileNameNoExtension} - HardLink";
                } else if (cbShortcutPattern.SelectedIndex == 2) {
                    selectedPattern = "HardLink to {FileName}";
                } else if (cbShortcutPattern.SelectedIndex == 3) {
                    selectedPattern = "HardLink to {FileNameNoExtension}";
                } else if (cbShortcutPattern.SelectedIndex == 4) {
                    selectedPattern = "{FileName}";
                } else if (cbShortcutPattern.SelectedIndex == 5) {
                    selectedPattern = "{FileNameNoExtension}";
                }
                // For index 3, "HardLink to {FileNameNoExtension}" is not matched by the first
                // Replace and becomes "HardLink to Document1" after the second.
                var demoFileName = selectedPattern.Replace("{FileName}", "Document1.docx")
                                .Replace("{FileNameNoExtension}", "Document1");

                //-- Apply demo text
                tbDemo.Text = Dictionary.Default.Demo_Label.Replace("#x1", demoFileName);
            }
            catch (Exception ex) { errorLogging.WriteToLogFile(ex, GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString()); }
        }

        private void cbShortcutPattern_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateDemo();
        }
    }
}

/*
 * Shows four checkboxes, each labelled with the number of files in one folder-comparison result
 * list, and reports which of those lists the user chose to export. The caller passes the four
 * counts to the constructor, shows the window modally and, after a true result, reads the four
 * Export properties. OK gives true only when at least one box is ticked, while Cancel and the
 * close glyph give false.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DupInOut.Data.Constants;
using DupInOut.Data.Credentials;
using DupInOut.Data.Settings;
using DupInOut.Classes;
using static DupInOut.Classes.Enums;

namespace DupInOut.UI
{
    /// <summary>
    /// Interaction logic for ExportCompareList.xaml
    /// </summary>
    public partial class ExportCompareList : Window
    {
        ErrorLogging errorLogging = new ErrorLogging();
        UIHelper uiHelper = new UIHelper();

        /// <summary>
        /// Reads the checkbox directly, so the answer is still available after the dialog has
        /// closed.
        /// </summary>
        public bool ExportIdenticalFilesList
        {
            get 
            {
                return chkIdenticalFilesList.IsChecked.Value;
            }
        }


        public bool ExportDifferentFilesList
        {
            get
            {
                return chkDifferentFilesList.IsChecked.Value;
            }
        }


        public bool ExportFolder1FilesList
        {
            get
            {
                return chkFolder1List.IsChecked.Value;
            }
        }


        public bool ExportFolder2FilesList
        {
            get
            {
                return chkFolder2List.IsChecked.Value;
            }
        }


        public ExportCompareList(int identicalFilesCount, int differentFilesCount, int folder1OnlyFilesCount, int folder2OnlyFilesCount)
        {
            InitializeComponent();
            uiHelper.OptimizeWindowSize(this, true);
            
            // Every "#x1" in the localized label is replaced by the count, so identicalFilesCount
            // 12 turns "#x1" into "12". A label without "#x1" is shown unchanged.
            this.chkIdenticalFilesList.Content = Dictionary.Default.CompareFoldersIdenticalFiles_Tab.Replace("#x1", identicalFilesCount.ToString());
            this.chkDifferentFilesList.Content = Dictionary.Default.CompareFoldersDifferentFiles_Tab.Replace("#x1", differentFilesCount.ToString());
            this.chkFolder1List.Content = Dictionary.Default.CompareFolder1Only_Tab.Replace("#x1", folder1OnlyFilesCount.ToString());
            this.chkFolder2List.Content = Dictionary.Default.CompareFolder2Only_Tab.Replace("#x1", folder2OnlyFilesCount.ToString());
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }


        private void btnClose_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // WindowStyle None removes the system caption, so this glyph closes the modal dialog
            // instead. Setting DialogResult ends ShowDialog with false, whichever mouse button is
            // pressed.
            this.DialogResult = false;
        }


        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // When nothing is ticked, the message is shown and the window stays open, so the
            // caller never gets true with an empty selection.
            if (!CheckForValidInput())
                return;

            this.DialogResult = true;
        }


        private void tbDialogTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is down, so other buttons are ignored.
            // This header stands in for the missing title bar.
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }


        private bool CheckForValidInput()
        {
            // Only the case where all four boxes are exactly false is rejected. Comparing a bool?
            // with false means a null state counts as ticked.
            if (this.chkIdenticalFilesList.IsChecked == false)
            {
                if (this.chkDifferentFilesList.IsChecked == false)
                {
                    if (this.chkFolder1List.IsChecked == false)
                    {
                        if (this.chkFolder2List.IsChecked == false)
                        {
                            MsgBox_OKOnly msgBox = new MsgBox_OKOnly(Dictionary.Default.Error_MsgCaption, Dictionary.Default.InvalidExportCompareListInput_Error, MessageBoxIconList.Error, "%dictionary_default%", false, "%no_checkbox%", false);
                            msgBox.Owner = this;
                            msgBox.ShowDialog();
                            return false;
                        }
                    }
                }
            }

            return true;
        }
    }
}

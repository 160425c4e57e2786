/*
 * Dialog that marks, unmarks or excludes scan results whose hash equals the text typed or picked
 * in cbHashCodeInput. Window_Loaded fills the combo box from a most-recently-used list kept in
 * settings under MarkByHash_MRU. Each action button rejects empty text, records the action and
 * DoMark, then calls Proceed. Proceed updates the in-memory list and runs Queries over
 * ScanEngine.duplicatesList with case-insensitive ordinal hash comparison. It writes the list back
 * to settings only when at least one item was affected.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DupInOut.Classes;
using static DupInOut.Classes.Enums;
using DupInOut.Data.Constants;
using DupInOut.Data.Settings;
using System.Collections.Generic;

namespace DupInOut.UI
{
    public partial class MarkByFileHash
    {
        public bool DoMark;
        public MarkUnmarkToolDialogResponse selectedAction;
        /// <summary>
        /// Read from the combo box text each time a predicate calls it, not captured once.
        /// </summary>
        public string HashCode => cbHashCodeInput.Text;

        readonly Queries queries  = new Queries();
        readonly UIHelper uiHelper = new UIHelper();

        /// <summary>
        /// In-memory MRU list shared by the load and save calls; it is filled in Window_Loaded and
        /// updated in Proceed.
        /// </summary>
        List<string> MarkByHash_MRU = new List<string>();

        public MarkByFileHash ()
        {
            this.InitializeComponent();
            uiHelper.OptimizeWindowSize (this, true);
        }

        private void Window_Loaded (object sender, RoutedEventArgs e)
        {
            //first we load the MRU list, then we load the MRU instance from that list
            uiHelper.LoadComboBoxMRUFromSettings (MarkByHash_MRU, "MarkByHash_MRU");
            uiHelper.LoadComboBoxMRU (MarkByHash_MRU, cbHashCodeInput, "");
            
            FocusInputControl();
        }    

        private void btnClose_PreviewMouseDown (object sender, MouseButtonEventArgs e)
        {
            // Closes the dialog with a false result.
            this.DialogResult = false;
        }

        private void btnMarkAll_Click (object sender, RoutedEventArgs e)
        {
            if (!CheckForValidInput ()) 
                return;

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

            selectedAction = MarkUnmarkToolDialogResponse.Exclude;
            Proceed ();
        }

        private bool CheckForValidInput ()
        {
            // Only null or empty text is rejected; whitespace passes.
            if (string.IsNullOrEmpty (cbHashCodeInput.Text)) 
            {
                var customMessageBox = new MsgBox_OKOnly (Dictionary.Default.Error_MsgCaption,Dictionary.Default.InvalidHash_Error,MessageBoxIconList.Error, "%dictionary_default%",false, "%no_checkbox%",false)
                {
                    Owner = this
                };
                customMessageBox.ShowDialog();
                FocusInputControl();
                return false;
            }

            return true;                 
        }

        private void FocusInputControl ()
        {
            cbHashCodeInput.Focus();
        }

        private void tbDialogTitle_MouseDown (object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        private void Proceed ()
        {
            if (ScanEngine.duplicatesList == null || !ScanEngine.duplicatesList.Any ())
            {
                var customMessageBox = new MsgBox_OKOnly (Dictionary.Default.Error_MsgCaption,Dictionary.Default.NoFilesForMarking_Error,MessageBoxIconList.Error, "%dictionary_default%",false, "%no_checkbox%",false)
                {
                    Owner = this
                };
                customMessageBox.ShowDialog();
                return;
            }

            // The entered hash goes to SaveComboBoxMRU before any query runs, whether or not
            // anything matches. Only the settings write below depends on the result.
            uiHelper.SaveComboBoxMRU (MarkByHash_MRU, cbHashCodeInput);

            var results = 0;

            if (selectedAction == MarkUnmarkToolDialogResponse.MarkUnmark)
            {
                // OrdinalIgnoreCase lets a hash typed in either letter case match. The predicates
                // are the match, its negation, and the negation combined with !IsChecked.
                results = queries.LinqAlgorithm (ScanEngine.duplicatesList, matchFoundFunction: x => x.Hash.Equals (HashCode, StringComparison.OrdinalIgnoreCase), 
                                                                            matchNotFoundFunction: x => !x.Hash.Equals (HashCode, StringComparison.OrdinalIgnoreCase),
                                                                            uncheckedMatchNotFoundFunction: x => !x.Hash.Equals (HashCode, StringComparison.OrdinalIgnoreCase) &&!x.IsChecked,
                                                                            mark: DoMark);

                if (results > 0) 
                {
                    // Settings are written only after a change, so a hash that affected no item is
                    // not saved to settings.
                    uiHelper.SaveComboBoxMRUToSettings (MarkByHash_MRU, "MarkByHash_MRU");
                    this.DialogResult = true;
                }

                uiHelper.NotifyMarkUnmarkResults (results, DoMark,this);
            }
            else if (selectedAction == MarkUnmarkToolDialogResponse.Exclude)
            {
                // Passes only the match predicate. The settings write follows the same
                // positive-count rule as marking.
                results = queries.TransferItemsWithCondition (ScanEngine.duplicatesList,ScanEngine.excludedDuplicatesList,x => x.Hash.Equals (HashCode, StringComparison.OrdinalIgnoreCase));

                if (results > 0) 
                {
                    uiHelper.SaveComboBoxMRUToSettings (MarkByHash_MRU, "MarkByHash_MRU");
                    this.DialogResult = true;
                }
                
                uiHelper.NotifyItemsRemovalResults (results,this);             
            }            
        }
    }
}

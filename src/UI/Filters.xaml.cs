/*
 * Shows the caller's file-type filter list and passes every user command back to the subscriber
 * instead of acting on it here. Each handler first stores an action code in selectedAction and
 * then raises FilterActionRequested, and the subscriber reads SelectedAction to learn what to do, so the
 * assignment must come before the raise. The event runs synchronously, so an exception thrown by
 * the subscriber lands in the handler's catch, which shows a localized error (except for header
 * clicks) and logs it. OK sends a final CheckActionMismatch action and only then closes with true.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using DupInOut.Data.Constants;
using DupInOut.Data.Credentials;
using DupInOut.Data.Settings;
using DupInOut.Classes;
using static DupInOut.Classes.Enums;

namespace DupInOut.UI
{
    /// <summary>
    /// Interaction logic for Filters.xaml
    /// </summary>
    public partial class Filters : Window
    {
        ErrorLogging errorLogging = new ErrorLogging();
        UIHelper uiHelper = new UIHelper();
        /// <summary>
        /// Holds the enum's zero value until a handler runs, and keeps the last action after the
        /// event returns.
        /// </summary>
        FileTypeFilterAction selectedAction;


        /// <summary>
        /// Wraps a non-nullable field, so it always has a value even though its type is nullable.
        /// </summary>
        public Nullable<FileTypeFilterAction> SelectedAction
        {
            get => selectedAction;
        }


        /// <summary>
        /// The ListView shows the caller's own List instance. List raises no change notifications,
        /// so rows the subscriber adds or removes only appear after the view or ItemsSource is
        /// refreshed.
        /// </summary>
        public Filters(List<MainWindow.FiltersList> list)
        {
            InitializeComponent();
            uiHelper.OptimizeWindowSize(this, true);

            // Populate the already loaded filters into the ListView
            this.lvExtensionsList.ItemsSource = list;
        }


        #region Events

        /// <summary>
        /// Raised synchronously with empty args. With no handler attached, the ?. call does nothing
        /// and the buttons have no effect.
        /// </summary>
        public event EventHandler FilterActionRequested;


        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                selectedAction = FileTypeFilterAction.Add;
                FilterActionRequested?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                MsgBox_OKOnly msgBox = new MsgBox_OKOnly(Dictionary.Default.Error_MsgCaption, Dictionary.Default.AddFilter_Error, MessageBoxIconList.Error, "%dictionary_default%", false, "%no_checkbox%", false);
                msgBox.Owner = this;
                msgBox.ShowDialog();
                // The class's full name and this method's name go to the log, so the entry can be
                // traced back to this handler.
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }


        private void btnClose_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Like Cancel, this closes with false without raising the event, so the subscriber
            // gets no closing action.
            this.DialogResult = false;
        }


        /// <summary>
        /// Also wired to the context menu's first item, so the sender may be a MenuItem; the sender
        /// is not used.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                selectedAction = FileTypeFilterAction.Edit;
                FilterActionRequested?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                MsgBox_OKOnly msgBox = new MsgBox_OKOnly(Dictionary.Default.Error_MsgCaption, Dictionary.Default.EditFilter_Error, MessageBoxIconList.Error, "%dictionary_default%", false, "%no_checkbox%", false);
                msgBox.Owner = this;
                msgBox.ShowDialog();
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }


        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                selectedAction = FileTypeFilterAction.CheckActionMismatch;
                // The subscriber gets one last call before the window closes. If it throws,
                // DialogResult is never set and the window stays open with the error shown.
                FilterActionRequested?.Invoke(this, EventArgs.Empty);

                this.DialogResult = true;
            }
            catch (Exception ex)
            {
                MsgBox_OKOnly msgBox = new MsgBox_OKOnly(Dictionary.Default.Error_MsgCaption, Dictionary.Default.SaveFilter_Error, MessageBoxIconList.Error, "%dictionary_default%", false, "%no_checkbox%", false);
                msgBox.Owner = this;
                msgBox.ShowDialog();
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }


        /// <summary>
        /// Shared with the context menu's second item. Choosing which row to remove is left to the
        /// subscriber, since nothing here reads the selection.
        /// </summary>
        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                selectedAction = FileTypeFilterAction.Remove;
                FilterActionRequested?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                MsgBox_OKOnly msgBox = new MsgBox_OKOnly(Dictionary.Default.Error_MsgCaption, Dictionary.Default.RemoveFilter_Error, MessageBoxIconList.Error, "%dictionary_default%", false, "%no_checkbox%", false);
                msgBox.Owner = this;
                msgBox.ShowDialog();
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }


        private void btnRestoreDefaults_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                selectedAction = FileTypeFilterAction.RestoreDefaults;
                FilterActionRequested?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                MsgBox_OKOnly msgBox = new MsgBox_OKOnly(Dictionary.Default.Error_MsgCaption, Dictionary.Default.DefaultFilters_Error, MessageBoxIconList.Error, "%dictionary_default%", false, "%no_checkbox%", false);
                msgBox.Owner = this;
                msgBox.ShowDialog();
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }


        /// <summary>
        /// The header-click handlers only log failures, with no message box, so a failed sort gives
        /// the user no sign.
        /// </summary>
        public void gridViewExtensions_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                selectedAction = FileTypeFilterAction.SortExtensionsCol;
                FilterActionRequested?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }


        public void gridViewFilterName_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                selectedAction = FileTypeFilterAction.SortFilterNameCol;
                FilterActionRequested?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }


        public void gridViewSelectedAction_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                selectedAction = FileTypeFilterAction.SortSelectedActionCol;
                FilterActionRequested?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }


        /// <summary>
        /// ListView raises MouseDoubleClick for any double-click inside it, including empty space
        /// and column headers. This handler asks for Edit without checking that a row is selected.
        /// </summary>
        private void lvExtensionsList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                selectedAction = FileTypeFilterAction.Edit;
                FilterActionRequested?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                MsgBox_OKOnly msgBox = new MsgBox_OKOnly(Dictionary.Default.Error_MsgCaption, Dictionary.Default.EditFilter_Error, MessageBoxIconList.Error, "%dictionary_default%", false, "%no_checkbox%", false);
                msgBox.Owner = this;
                msgBox.ShowDialog();
                errorLogging.WriteToLogFile(ex, this.GetType().FullName.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
            }
        }

        #endregion


        #region Methods

        private void tbDialogTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Left button only, because DragMove needs it held. The header replaces the title bar
            // that WindowStyle None removes.
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        #endregion
    }
}

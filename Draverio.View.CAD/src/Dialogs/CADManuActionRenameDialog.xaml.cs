/*
 * Dialog content for renaming a manual action. It exposes the action as Core, an IsNew flag and
 * the entered NewName text as dependency properties that XAML can bind. Its click handlers only
 * raise Yes or No and pass this dialog as sender, so a listener can read NewName and IsNew from it
 * and apply the rename itself.
 */
using System;

using System.Windows;
using System.Windows.Controls;

using MC = Draverio.Common;
using MCCR = Draverio.Common.CAD.Routes;
using Draverio.Common.Dialogs;
using App = Draverio.Common.App;

namespace Draverio.View.CAD.Dialogs
{
    /// <summary>
    /// Interaction logic for CADManuActionRenameDialog.xaml
    /// </summary>
    public partial class CADManuActionRenameDialog : UserControl, IDialog
    {
        public CADManuActionRenameDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to null. Each change goes through the static callback to the virtual
        /// OnCoreChanged, which does nothing here and exists for subclasses to override.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(MCCR.ICADManuAction), typeof(CADManuActionRenameDialog), new PropertyMetadata(null, OnPropertyChanged_Core));
        public MCCR.ICADManuAction Core
        {
            get => (MCCR.ICADManuAction)this.GetValue(CoreProperty);
            set => this.SetValue(CoreProperty, value);
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADManuActionRenameDialog) (d as CADManuActionRenameDialog).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {

        }


        /// <summary>
        /// Defaults to false and uses the same static-to-virtual callback pattern as Core.
        /// </summary>
        public static readonly DependencyProperty IsNewProperty = DependencyProperty.Register("IsNew", typeof(bool), typeof(CADManuActionRenameDialog), new PropertyMetadata(false, OnPropertyChanged_IsNew));
        public bool IsNew
        {
            get => (bool)this.GetValue(IsNewProperty);
            set => this.SetValue(IsNewProperty, value);
        }
        private static void OnPropertyChanged_IsNew(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADManuActionRenameDialog) (d as CADManuActionRenameDialog).OnIsNewChanged(e);
        }
        protected virtual void OnIsNewChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Defaults to String.Empty rather than null, so a reader gets an empty string until a
        /// value is set.
        /// </summary>
        public static readonly DependencyProperty NewNameProperty = DependencyProperty.Register("NewName", typeof(String), typeof(CADManuActionRenameDialog), new PropertyMetadata(String.Empty, OnPropertyChanged_NewName));
        public String NewName
        {
            get => (String)this.GetValue(NewNameProperty);
            set => this.SetValue(NewNameProperty, value);
        }
        private static void OnPropertyChanged_NewName(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADManuActionRenameDialog) (d as CADManuActionRenameDialog).OnNewNameChanged(e);
        }
        protected virtual void OnNewNameChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Looks up the App.LS entry each time it is read. The key is fixed.
        /// </summary>
        public object Title
        {
            get => App.LS["Dialog.CAD.ManuAction.Rename"];
        }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        /// <summary>
        /// The sender is replaced with this dialog, so handlers receive the dialog rather than the
        /// button.
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            Yes?.Invoke(this, e);
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }
    }
}

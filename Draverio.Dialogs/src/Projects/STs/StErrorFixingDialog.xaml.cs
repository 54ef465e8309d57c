/*
 * Lets the user pick one of several error-fixing schemes, each shown as a radio button created in
 * SP_Schemes. The selection is kept in CurrentScheme. Assigning Schemes removes the old buttons
 * and preselects the first scheme. Yes is held back with an error message when the settings area
 * holds a non-local variable editor whose address entry reports an error.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Programs.STs;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.STs
{
    /// <summary>
    /// StErrorFixingDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class StErrorFixingDialog : UserControl, IDialog
    {
        public StErrorFixingDialog()
        {
            InitializeComponent();
        }
        public static readonly DependencyProperty SchemesProperty
            = DependencyProperty.Register(nameof(Schemes), typeof(IList<IStFixingScheme>), typeof(StErrorFixingDialog), new PropertyMetadata(null, OnPropertyChanged_Schemes));

        public IList<IStFixingScheme> Schemes
        {
            get { return (IList<IStFixingScheme>)GetValue(SchemesProperty); }
            set { SetValue(SchemesProperty, value); }
        }
        private static void OnPropertyChanged_Schemes(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StErrorFixingDialog)
                ((StErrorFixingDialog)d).OnSchemesChanged(e);
        }
        protected virtual void OnSchemesChanged(DependencyPropertyChangedEventArgs e)
        {
            // Buttons are removed from the end. Their Checked handler is detached and Content
            // cleared, so discarded buttons no longer reference the old schemes or update
            // CurrentScheme.
            while (SP_Schemes.Children.Count > 0)
            {
                var item = SP_Schemes.Children[SP_Schemes.Children.Count - 1] as RadioButton;
                SP_Schemes.Children.RemoveAt(SP_Schemes.Children.Count - 1);

                if (item != null)
                {
                    item.Checked -= OnSchemeChecked;
                    item.Content = null;
                }
            }

            if (Schemes != null)
            {
                // The first scheme is preselected; an empty list sets CurrentScheme to null. A
                // null Schemes leaves CurrentScheme unchanged.
                CurrentScheme = Schemes.FirstOrDefault();

                foreach (var scm in Schemes)
                {
                    RadioButton item = new RadioButton();
                    item.Content = scm;
                    // IsChecked is set before the Checked handler is attached, so the preselection
                    // does not run OnSchemeChecked.
                    item.IsChecked = scm == CurrentScheme;
                    item.IsThreeState = false;
                    item.Margin = new Thickness(4, 2, 4, 2);
                    item.Checked += OnSchemeChecked;
                    // With no GroupName, WPF groups radio buttons by their shared parent, so
                    // checking one unchecks the others in the panel.
                    SP_Schemes.Children.Add(item);
                }
            }
        }
        public static readonly DependencyProperty CurrentSchemeProperty
            = DependencyProperty.Register(nameof(CurrentScheme), typeof(IStFixingScheme), typeof(StErrorFixingDialog), new PropertyMetadata(null, OnPropertyChanged_CurrentScheme));

        public IStFixingScheme CurrentScheme
        {
            get { return (IStFixingScheme)GetValue(CurrentSchemeProperty); }
            set { SetValue(CurrentSchemeProperty, value); }
        }
        private static void OnPropertyChanged_CurrentScheme(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StErrorFixingDialog)
                ((StErrorFixingDialog)d).OnCurrentSchemeChanged(e);
        }
        /// <summary>
        /// No action here; derived classes can override to react to the selected scheme.
        /// </summary>
        protected virtual void OnCurrentSchemeChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        object IDialog.Title => App.LS["Dialog.St.ErrorFixing"];

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        private void OnSchemeChecked(object sender, RoutedEventArgs e)
        {
            // Senders that are not radio buttons, or that carry no scheme, leave CurrentScheme
            // unchanged.
            if (!(sender is RadioButton)) return;
            var rb = (RadioButton)sender;
            if (!(rb.Content is IStFixingScheme)) return;

            CurrentScheme = (IStFixingScheme)rb.Content;
        }
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // Validation applies only when the settings area hosts a StVariableAttributesEditor
            // with IsLocal false. On an address error the message is shown and Yes is not raised;
            // local variables and other content pass straight through.
            if (UI_Setting.Content is StVariableAttributesEditor)
            {
                var ui_vae = (StVariableAttributesEditor)UI_Setting.Content;
                if (ui_vae.IsLocal == false)
                {
                    if (ui_vae.AddressEntry?.Error != null)
                    {
                        App.MW.ShowError(ui_vae.AddressEntry.Error.ToString());
                        return;
                    }
                }
            }

            Yes?.Invoke(this, e);
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }
    }
}

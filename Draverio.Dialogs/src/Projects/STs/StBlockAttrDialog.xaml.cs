/*
 * Edits an ST block's name, function name and program type, and can undo those edits. Whenever
 * Core is assigned, those three values are snapshotted. Yes leaves the edited values in place. No
 * first writes the snapshot back through Restore and then raises its event.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Draverio;
using Draverio.Common;
using Draverio.Common.Programs.STs;
using Draverio.Common.Dialogs;

namespace Draverio.Dialogs.Projects.STs
{
    /// <summary>
    /// StBlockAttrDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class StBlockAttrDialog : UserControl, IDialog
    {
        public StBlockAttrDialog()
        {
            InitializeComponent();
            // The combo gets every value of Enum_StProgramType at construction, so the choices do
            // not depend on which Core is assigned later.
            CB_ProgType.ItemsSource = Enum.GetValues(typeof(Enum_StProgramType)).Cast<Enum_StProgramType>().ToArray();
        }
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        public static readonly DependencyProperty CoreProperty
            = DependencyProperty.Register(nameof(Core), typeof(ISt), typeof(StBlockAttrDialog), new PropertyMetadata(null, OnPropertyChanged_Core));

        public ISt Core
        {
            get { return (ISt)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StBlockAttrDialog)
                ((StBlockAttrDialog)d).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // True only when a core exists and reports IsVisibled as false; a null Core gives
            // false.
            IsToUnvisible = Core?.IsVisibled == false;

            if (Core != null)
            {
                // The snapshot is taken each time Core changes, so Restore returns the values as
                // they were when Core was last assigned, not when the dialog was created.
                old_name = Core.Name;
                old_funcname = Core.FunctionName;
                old_progtype = Core.ProgramType;
            }
        }
        public static readonly DependencyProperty IsNewProperty
            = DependencyProperty.Register(nameof(IsNew), typeof(bool), typeof(StBlockAttrDialog), new PropertyMetadata(false));

        public bool IsNew
        {
            get { return (bool)GetValue(IsNewProperty); }
            set { SetValue(IsNewProperty, value); }
        }
        public static readonly DependencyProperty IsToUnvisibleProperty
            = DependencyProperty.Register(nameof(IsToUnvisible), typeof(bool), typeof(StBlockAttrDialog), new PropertyMetadata(false));

        public bool IsToUnvisible
        {
            get { return (bool)GetValue(IsToUnvisibleProperty); }
            set { SetValue(IsToUnvisibleProperty, value); }
        }
        private string old_name;
        private string old_funcname;
        private Enum_StProgramType old_progtype;
        /// <summary>
        /// Writes the snapshot back into the current Core; does nothing when Core is null, so it
        /// cannot touch an object that was never snapshotted.
        /// </summary>
        public void Restore()
        {
            if (Core != null)
            {
                Core.Name = old_name;
                Core.FunctionName = old_funcname;
                Core.ProgramType = old_progtype;
            }
        }
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // Edits already pushed into Core are kept; listeners decide what to do with them.
            Yes?.Invoke(this, e);
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            // Restore runs before No is raised, so handlers of No already see the original name,
            // function name and program type.
            Restore();
            No?.Invoke(this, e);
        }

        public object Title => App.LS["Dialog.StBlock.Attributes"];
    }
}

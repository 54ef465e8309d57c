/*
 * Keeps a panel of check boxes in step with the Transitions collection of the bound Core, where
 * each box carries its Transition in its Tag. When Core is set, the boxes are ticked to match the
 * collection while a loading flag is raised. After that, each tick or untick adds or removes that
 * Transition on Core.Transitions directly, so edits land on the entry as they are made.
 */
using Draverio.Common.Dialogs;
using Draverio.Common.MotionControls.Bus.Wrappers;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.MotionControls.Dialogs
{
    /// <summary>
    /// 增加或编辑起动项。
    /// </summary>
    public partial class AddOrEditStartupEntry : UserControl, IDialog
    {
        /// <summary>
        /// Set only while OnCoreChanged copies the collection into the boxes, so the Checked and
        /// Unchecked handlers ignore those changes instead of writing them back.
        /// </summary>
        private bool _core_loading;

        #region Core

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            "Core",
            typeof(ICoEInitCmdWrapper),
            typeof(AddOrEditStartupEntry),
            new PropertyMetadata(null, OnPropertyChanged_Core));

        /// <summary>
        /// 获取或设置内核。
        /// </summary>
        public ICoEInitCmdWrapper Core
        {
            get { return (ICoEInitCmdWrapper)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is AddOrEditStartupEntry)
                ((AddOrEditStartupEntry)d).OnCoreChanged(e);
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Core != null)
            {
                // Raised before the loop; without it each IsChecked assignment would fire a
                // handler that adds or removes the same Transition again.
                _core_loading = true;

                // Every child of SP_Transition must be a CheckBox, since the foreach casts each
                // one; boxes whose Tag is not a Transition keep their state.
                foreach (CheckBox _item in SP_Transition.Children)
                {
                    if (_item.Tag is Transition)
                    {
                        Transition transition = (Transition)_item.Tag;
                        _item.IsChecked = Core.Transitions.Contains(transition);
                    }
                }

                _core_loading = false;
            }
        }

        #endregion

        #region Controlls

        public AddOrEditStartupEntry()
        {
            InitializeComponent();
        }

        private void Transition_CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // The change is ignored during loading, with no Core, or when the sender is not a
            // CheckBox tagged with a Transition.
            if (_core_loading)
                return;
            if (Core == null)
                return;
            if (!(sender is CheckBox))
                return;
            CheckBox cb = (CheckBox)sender;
            if (!(cb.Tag is Transition))
                return;

            Core.Transitions.Add((Transition)cb.Tag);
        }

        private void Transition_CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (_core_loading)
                return;
            if (Core == null)
                return;
            if (!(sender is CheckBox))
                return;
            CheckBox cb = (CheckBox)sender;
            if (!(cb.Tag is Transition))
                return;

            Core.Transitions.Remove((Transition)cb.Tag);
        }

        /// <summary>
        /// The entry is edited in place, so closing only raises Yes.
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            Yes?.Invoke(this, e);
        }

        public object Title { get { return Draverio.Common.Properties.Resources.MC_AddOrEditStartupEntry; } }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        #endregion
    }
}

/*
 * Edits the topline command set: LeftList holds available commands and RightList holds the chosen
 * commands in display order. Add or a left double-click copies the left selection into RightList
 * unless a wrapper around the same command is already there. Remove or a right double-click takes
 * an entry out, and Up and Down move the right selection by one place. All edits change RightList
 * in place, so the right list box refreshes only if the supplied list raises collection-change
 * notifications. Yes, No and Help are re-raised for the caller, which reads RightList.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Draverio.Dialogs.Toplines
{
    /// <summary>
    /// ToplineCommandConfigDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class ToplineCommandConfigDialog : UserControl, IDialog
    {
        public ToplineCommandConfigDialog()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty LeftListProperty = DependencyProperty.Register("LeftList", typeof(IList<ToplineCommand>), typeof(ToplineCommandConfigDialog), new PropertyMetadata(new List<ToplineCommand>(), OnPropertyChanged_LeftList));
        public IList<ToplineCommand> LeftList
        {
            get { return (IList<ToplineCommand>)GetValue(LeftListProperty); }
            set { SetValue(LeftListProperty, value); }
        }
        static void OnPropertyChanged_LeftList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ToplineCommandConfigDialog)
            {
                ((ToplineCommandConfigDialog)d).OnLeftListChanged(e);
            }
        }
        /// <summary>
        /// Assigning a list selects its first entry, or null when the list is null or empty.
        /// </summary>
        protected virtual void OnLeftListChanged(DependencyPropertyChangedEventArgs e)
        {
            LeftSelected = LeftList?.FirstOrDefault();
        }

        public static readonly DependencyProperty RightListProperty = DependencyProperty.Register("RightList", typeof(IList<ToplineCommand>), typeof(ToplineCommandConfigDialog), new PropertyMetadata(new List<ToplineCommand>(), OnPropertyChanged_RightList));
        public IList<ToplineCommand> RightList
        {
            get { return (IList<ToplineCommand>)GetValue(RightListProperty); }
            set { SetValue(RightListProperty, value); }
        }
        static void OnPropertyChanged_RightList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ToplineCommandConfigDialog)
            {
                ((ToplineCommandConfigDialog)d).OnRightListChanged(e);
            }
        }
        /// <summary>
        /// Assigning a list selects its first entry, or null when the list is null or empty.
        /// </summary>
        protected virtual void OnRightListChanged(DependencyPropertyChangedEventArgs e)
        {
            RightSelected = RightList?.FirstOrDefault();
        }

        public static readonly DependencyProperty LeftSelectedProperty = DependencyProperty.Register("LeftSelected", typeof(ToplineCommand), typeof(ToplineCommandConfigDialog), new PropertyMetadata(null, OnPropertyChanged_LeftSelected));
        public ToplineCommand LeftSelected
        {
            get { return (ToplineCommand)GetValue(LeftSelectedProperty); }
            set { SetValue(LeftSelectedProperty, value); }
        }
        static void OnPropertyChanged_LeftSelected(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ToplineCommandConfigDialog)
            {
                ((ToplineCommandConfigDialog)d).OnLeftSelectedChanged(e);
            }
        }
        protected virtual void OnLeftSelectedChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty RightSelectedProperty = DependencyProperty.Register("RightSelected", typeof(ToplineCommand), typeof(ToplineCommandConfigDialog), new PropertyMetadata(null, OnPropertyChanged_RightSelected));
        public ToplineCommand RightSelected
        {
            get { return (ToplineCommand)GetValue(RightSelectedProperty); }
            set { SetValue(RightSelectedProperty, value); }
        }
        static void OnPropertyChanged_RightSelected(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ToplineCommandConfigDialog)
            {
                ((ToplineCommandConfigDialog)d).OnRightSelectedChanged(e);
            }
        }
        protected virtual void OnRightSelectedChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Looked up on each read through App.LS using the key Dialog.ToplineSetting.
        /// </summary>
        public object Title { get { return App.LS["Dialog.ToplineSetting"]; } }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        public event RoutedEventHandler Help;

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            if (Yes != null) { Yes(this, e); }
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            if (No != null) { No(this, e); }
        }

        private void BN_Help_Click(object sender, RoutedEventArgs e)
        {
            if (Help != null) { Help(this, e); }
        }

        /// <summary>
        /// Duplicates are detected by comparing the wrapped Command with == on the interface type,
        /// which is reference equality, not by comparing ToplineCommand wrappers. The same wrapper
        /// instance is then added, so both lists hold it.
        /// </summary>
        private void BN_Add_Click(object sender, RoutedEventArgs e)
        {
            if (LeftSelected == null) { return; }
            if (RightList.FirstOrDefault(item => item.Command == LeftSelected.Command) != null) { return; }
            RightList.Add(LeftSelected);
        }

        private void BN_Remove_Click(object sender, RoutedEventArgs e)
        {
            if (RightSelected == null) { return; }
            RightList.Remove(RightSelected);
        }

        /// <summary>
        /// Moves the selection one step toward the top. Example: [A,B,C] with B selected gives
        /// index 1, removal leaves [A,C], and inserting at 0 gives [B,A,C]. A bound list box can
        /// drop the selection when the item is removed, so RightSelected is reassigned afterwards.
        /// </summary>
        private void BN_Up_Click(object sender, RoutedEventArgs e)
        {
            var itemSelected = RightSelected;
            if (itemSelected == null) { return; }
            var indexNow = RightList.IndexOf(itemSelected);
            // The first item cannot move up.
            if (indexNow == 0) { return; }
            RightList.RemoveAt(indexNow);
            RightList.Insert(indexNow - 1, itemSelected);
            RightSelected = itemSelected;
        }

        /// <summary>
        /// Moves the selection one step toward the end, using the same remove, insert and reselect
        /// sequence as BN_Up_Click.
        /// </summary>
        private void BN_Down_Click(object sender, RoutedEventArgs e)
        {
            var itemSelected = RightSelected;
            if (itemSelected == null) { return; }
            var indexNow = RightList.IndexOf(itemSelected);
            // Stops at the last item: with Count 3 and index 2, 2 + 1 >= 3 returns.
            if(indexNow + 1 >= RightList.Count) { return; }
            RightList.RemoveAt(indexNow);
            RightList.Insert(indexNow + 1, itemSelected);
            RightSelected = itemSelected;
        }

        /// <summary>
        /// Same duplicate check and add as BN_Add_Click, but only for the left mouse button.
        /// </summary>
        private void LB_Left_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left) { return; }
            if (LeftSelected == null) { return; }
            if (RightList.FirstOrDefault(item => item.Command == LeftSelected.Command) != null) { return; }
            RightList.Add(LeftSelected);
        }

        /// <summary>
        /// Same removal as BN_Remove_Click, but only for the left mouse button.
        /// </summary>
        private void LB_Right_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left) { return; }
            if (RightSelected == null) { return; }
            RightList.Remove(RightSelected);
        }
    }
}

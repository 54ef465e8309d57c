/*
 * Checkable selection view for a help tree. Assigning Tree rebuilds the shown tree control from
 * that item, and two buttons set the checked state on the control's root object.
 */
using Draverio.Common.Mains.HelpTrees;
using Draverio.Common.Utilitys.PropertyUtility;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Printers.HelpDocs
{
    /// <summary>
    /// HDSelectView.xaml 的交互逻辑
    /// </summary>
    public partial class HDSelectView : UserControl
    {
        public static readonly DependencyProperty TreeProperty =
            DependencyProperty.Register(nameof(Tree), typeof(IHelpTreeItem), typeof(HDSelectView), new PropertyMetadata(null, OnPropertyChanged_Tree));
        public IHelpTreeItem Tree { get { return (IHelpTreeItem)GetValue(TreeProperty); } set { SetValue(TreeProperty, value); } }
        private static void OnPropertyChanged_Tree(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is HDSelectView) (d as HDSelectView).OnTreeChanged(e); }
        protected virtual void OnTreeChanged(DependencyPropertyChangedEventArgs e)
        {
            // IsFreeze is set before the clear and reset after the Setup, so the whole rebuild
            // runs between the two assignments.
            UI_Tree.IsFreeze = true;
            UI_Tree.Core.Clear();
            // A null Tree leaves the control empty after the clear. Otherwise the item itself
            // fills UI_Tree.Core.
            Tree?.Setup(UI_Tree.Core);
            UI_Tree.IsFreeze = false;
        }

        public HDSelectView()
        {
            InitializeComponent();
        }

        private void BN_SelectAll_Click(Object sender, RoutedEventArgs e)
        {
            // Writes true to IsChecked on the root Core object only. BN_Clear_Click below writes
            // false to it in the same way.
            UI_Tree.Core.IsChecked = true;
        }
        private void BN_Clear_Click(Object sender, RoutedEventArgs e)
        {
            UI_Tree.Core.IsChecked = false;
        }
    }
}

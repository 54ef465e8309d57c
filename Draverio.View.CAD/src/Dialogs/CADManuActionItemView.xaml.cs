/*
 * Renders one row of a manual-action list from its DataContext, which is a CADManuActionItem. The
 * row's text runs, button labels and visibility, and an indented left border are chosen from the
 * item's E value and the runtime type of its Action. OnPropertyChanged moves a PropertyChanged
 * subscription from the old DataContext to the new one and then re-renders, and any change raised
 * by a CADManuActionItem runs Update again. The first button toggles group expansion or opens
 * edit, new or rename dialogs through item.Provider.Dialog. The second button removes the action
 * from its parent group, or from App.MC.CADMAM.Actions, and asks for confirmation only when the
 * action is a group.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using MC = Draverio.Common;
using App = Draverio.Common.App;

namespace Draverio.View.CAD.Dialogs
{
    /// <summary>
    /// Interaction logic for CADManuActionItemView.xaml
    /// </summary>
    public partial class CADManuActionItemView : UserControl
    {
        public CADManuActionItemView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds the row from scratch on every call, clearing TL_0's inlines before adding runs,
        /// so repeated calls do not stack text. There are three paths: Edit mode with a non-null
        /// Action shows a description and two buttons; any other CADManuActionItem (New, Name, or
        /// Edit with a null Action) shows a placeholder or no text; any other DataContext hides
        /// everything.
        /// </summary>
        public void Update()
        {
            if (this.DataContext is CADManuActionItem)
            {
                var item = (this.DataContext as CADManuActionItem);
                // Edit with a null Action takes the else path, where no description is written.
                if (item.E == Enum_CADManuActionItem.Edit && item.Action != null)
                {
                    this.TL_0.Visibility = Visibility.Visible;
                    this.BN_0.Visibility = Visibility.Visible;
                    this.BN_1.Visibility = Visibility.Visible;
                    // The default labels are set before the type branches so the group branch can
                    // replace BN_0's label when the group is expanded.
                    this.BN_0.Content = "编辑";
                    this.BN_1.Content = "删除";
                    this.TL_0.Inlines.Clear();

                    #region 编辑TextBlock

                    // The type checks run in order, so an action that implements several of these
                    // interfaces is described by the first match, and ICADComplexAction is checked
                    // first.
                    if (item.Action is MC.CAD.Routes.ICADComplexAction)
                    {
                        var c = (item.Action as MC.CAD.Routes.ICADComplexAction);
                        this.TL_0.Inlines.Add(new Run("动作组："));
                        this.TL_0.Inlines.Add(new Run(c.Name) { FontWeight = FontWeights.Bold });

                        // When the group is expanded, BN_0 shows the collapse label, and clicking
                        // it calls ChangeExpand on the same action.
                        if (item.Provider.IsExpanded(c))
                        {
                            this.BN_0.Content = "折叠";
                        }
                    }
                    else if (item.Action is MC.CAD.Routes.ICADIOAction)
                    {
                        var c = (item.Action as MC.CAD.Routes.ICADIOAction);
                        // These wrapper structs turn enum values into display text through
                        // ToString. For example, CADManuActionTypeItem looks up
                        // "CAD.ManuAction.Type." plus the enum member's name in App.LS.
                        var t = new CADManuActionTypeItem(c.E);
                        var t_io = new CADIOTypeItem(c.IOType);
                        var t_io_m = new CADIOModeItem(c.Mode);
                        this.TL_0.Inlines.Add(new Run(t.ToString()) { FontWeight = FontWeights.Bold });
                        this.TL_0.Inlines.Add(new Run(" 类型："));
                        this.TL_0.Inlines.Add(new Run(t_io.ToString()) { Foreground = Brushes.DarkBlue });
                        this.TL_0.Inlines.Add(new Run(" 端口："));
                        this.TL_0.Inlines.Add(new Run(c.Port.ToString()) { Foreground = Brushes.DarkBlue });
                        this.TL_0.Inlines.Add(new Run(" 模式："));
                        this.TL_0.Inlines.Add(new Run(t_io_m.ToString()) { Foreground = Brushes.DarkBlue });
                        this.TL_0.Inlines.Add(new Run(" 超时时间："));
                        // Timeout is printed as stored, with " (ms)" appended as text and no unit
                        // conversion.
                        this.TL_0.Inlines.Add(new Run(c.Timeout.ToString() + " (ms)") { Foreground = Brushes.DarkBlue });
                    }
                    else if (item.Action is MC.CAD.Routes.ICADDelayAction)
                    {
                        var c = (item.Action as MC.CAD.Routes.ICADDelayAction);
                        var t = new CADManuActionTypeItem(c.E);
                        this.TL_0.Inlines.Add(new Run(t.ToString()) { FontWeight = FontWeights.Bold });
                        this.TL_0.Inlines.Add(new Run("："));
                        this.TL_0.Inlines.Add(new Run(c.Delay.ToString() + " (ms)") { Foreground = Brushes.DarkBlue });
                    }
                    else if (item.Action is MC.CAD.Routes.ICADCustomAction)
                    {
                        var c = (item.Action as MC.CAD.Routes.ICADCustomAction);
                        var t = new CADManuActionTypeItem(c.E);
                        this.TL_0.Inlines.Add(new Run(t.ToString()) { FontWeight = FontWeights.Bold });
                    }
                    else if (item.Action is MC.CAD.Routes.ICADReferenceAction)
                    {
                        var c = (item.Action as MC.CAD.Routes.ICADReferenceAction);
                        var t = new CADManuActionTypeItem(c.E);
                        this.TL_0.Inlines.Add(new Run(t.ToString()) { FontWeight = FontWeights.Bold });
                        // A reference whose target is not a group shows only its type label and no
                        // name.
                        if (c.Reference is MC.CAD.Routes.ICADComplexAction)
                        {
                            this.TL_0.Inlines.Add(new Run(" 名称："));
                            this.TL_0.Inlines.Add(new Run(((c.Reference as MC.CAD.Routes.ICADComplexAction).Name).ToString()) { Foreground = Brushes.DarkBlue });
                        }
                    }

                    #endregion

                    #region 编辑布局

                    // A group row sits flush with its border hidden. Every other action row is
                    // indented 12 on the left and 2 on the right, with a 1-wide left border.
                    if (item.Action is MC.CAD.Routes.ICADComplexAction)
                    {
                        this.BD_0.Margin = new Thickness(0d);
                        this.BD_0.BorderThickness = new Thickness(0d);
                        this.BD_0.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        this.BD_0.Margin = new Thickness(12d, 0d, 2d, 0d);
                        this.BD_0.BorderThickness = new Thickness(1d, 0d, 0d, 0d);
                        this.BD_0.Visibility = Visibility.Visible;
                    }

                    #endregion
                }
                else
                {
                    this.TL_0.Visibility = Visibility.Visible;
                    this.TL_0.Inlines.Clear();

                    #region 编辑TextBlock

                    // Outside Edit mode, a group Action marks a row inside that group. In New mode
                    // the row shows a gray prompt with the group's name, and the border gains a
                    // 1-wide bottom edge and a 2 bottom margin. Otherwise the row keeps the plain
                    // left border.
                    if (item.Action is MC.CAD.Routes.ICADComplexAction)
                    {
                        if (item.E == Enum_CADManuActionItem.New)
                        {
                            this.TL_0.Inlines.Add(new Run(String.Format("<在动作组{0}内添加一个动作...>", (item.Action as MC.CAD.Routes.ICADComplexAction).Name)) { Foreground = Brushes.Gray });
                            this.BD_0.Margin = new Thickness(12d, 0d, 2d, 2d);
                            this.BD_0.BorderThickness = new Thickness(1d, 0d, 0d, 1d);
                            this.BD_0.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            this.BD_0.Margin = new Thickness(12d, 0d, 2d, 0d);
                            this.BD_0.BorderThickness = new Thickness(1d, 0d, 0d, 0d);
                            this.BD_0.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        // Without a group Action the row is top level. New mode shows the prompt
                        // for adding a group, and in every case the border is hidden.
                        if (item.E == Enum_CADManuActionItem.New)
                        {
                            this.TL_0.Inlines.Add(new Run("<添加一个动作组...>") { Foreground = Brushes.Gray });
                        }
                        this.BD_0.Margin = new Thickness(0d);
                        this.BD_0.BorderThickness = new Thickness(0d);
                        this.BD_0.Visibility = Visibility.Collapsed;
                    }

                    #endregion

                    #region 编辑按钮

                    // For any mode other than New or Name, BN_0 and BN_1 keep the content and
                    // visibility left by the previous Update call.
                    if (item.E == Enum_CADManuActionItem.New)
                    {
                        this.BN_0.Content = "新建";
                        this.BN_1.Content = String.Empty;
                        this.BN_0.Visibility = Visibility.Visible;
                        this.BN_1.Visibility = Visibility.Collapsed;
                    }
                    else if (item.E == Enum_CADManuActionItem.Name)
                    {
                        this.BN_0.Content = "编辑";
                        this.BN_1.Content = String.Empty;
                        this.BN_0.Visibility = Visibility.Visible;
                        this.BN_1.Visibility = Visibility.Collapsed;
                    }

                    #endregion
                }
            }
            else
            {
                // A DataContext that is not a CADManuActionItem, including null, hides all four
                // elements.
                this.TL_0.Visibility = Visibility.Collapsed;
                this.BN_0.Visibility = Visibility.Collapsed;
                this.BN_1.Visibility = Visibility.Collapsed;
                this.BD_0.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The handler is detached from the old context before it is attached to the new one, so a
        /// replaced item no longer triggers Update. Update then runs at once to show the new item.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == FrameworkElement.DataContextProperty)
            {
                if (e.OldValue is System.ComponentModel.INotifyPropertyChanged)
                {
                    (e.OldValue as System.ComponentModel.INotifyPropertyChanged).PropertyChanged -= OnDataContextPropertyChanged;
                }
                if (e.NewValue is System.ComponentModel.INotifyPropertyChanged)
                {
                    (e.NewValue as System.ComponentModel.INotifyPropertyChanged).PropertyChanged += OnDataContextPropertyChanged;
                }
                this.Update();
            }
        }

        private void OnDataContextPropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Every property name triggers a full Update, because no filtering by property is
            // done.
            if (sender is CADManuActionItem)
            {
                this.Update();
            }
        }

        /// <summary>
        /// The action depends on E. Edit toggles expansion for a group or opens the edit dialog for
        /// any other non-null action. New opens the sub-action dialog for a group, or the new-group
        /// dialog otherwise. Name opens the rename dialog only for a group.
        /// </summary>
        private void BN_0_Click(object sender, RoutedEventArgs e)
        {
            var item = this.DataContext as CADManuActionItem;
            if (item == null) return;
            switch(item.E)
            {
                case Enum_CADManuActionItem.Edit:
                {
                    if(item.Action is MC.CAD.Routes.ICADComplexAction)
                    {
                        item.Provider.ChangeExpand(item.Action);
                    }
                    else if(item.Action != null)
                    {
                        item.Provider.Dialog.ShowEditDialog(item.Action);
                    }
                    break;
                }
                case Enum_CADManuActionItem.New:
                {
                    if (item.Action is MC.CAD.Routes.ICADComplexAction)
                    {
                        item.Provider.Dialog.ShowNewSubactionDialog(item.Action as MC.CAD.Routes.ICADComplexAction);
                    }
                    else
                    {
                        item.Provider.Dialog.ShowNewComplexActionDialog();
                    }
                    break;
                }
                case Enum_CADManuActionItem.Name:
                {
                    if (item.Action is MC.CAD.Routes.ICADComplexAction)
                    {
                        item.Provider.Dialog.ShowRenameDialog(item.Action as MC.CAD.Routes.ICADComplexAction);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Only a group is deleted after a YESNO_YES answer to the prompt. Any other action is
        /// removed at once.
        /// </summary>
        private void BN_1_Click(object sender, RoutedEventArgs e)
        {
            var item = this.DataContext as CADManuActionItem;
            if (item == null) return;
            if(item.Action is MC.CAD.Routes.ICADComplexAction && App.MW.ShowYesNo("确认删除？删除后不可恢复。") != MC.MessageBoxs.Enum_MessageBoxResult.YESNO_YES)
            {
                return;
            }
            // The action is removed from the Parent group's Actions list when Parent is a group,
            // and otherwise from the top-level App.MC.CADMAM.Actions list.
            if (item.Parent is MC.CAD.Routes.ICADComplexAction)
            {
                (item.Parent as MC.CAD.Routes.ICADComplexAction).Actions.Remove(item.Action);
            }
            else
            {
                App.MC.CADMAM.Actions.Remove(item.Action);
            }
        }
    }
}

/*
 * Builds the flat row list for the action virtual stack from the top-level complex actions of the
 * manual-action manager. A complex action that is in the expanded set adds its children
 * recursively, followed by its own "New" row, and the whole list ends with one global "New" row.
 * The provider subscribes to the manager's action collection and to each top-level complex
 * action's sub-action collection. Any change rebuilds the list and raises Changed. The evbinds set
 * remembers which collections carry a handler, so they can be detached later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;

using Draverio.Common;
using Draverio.Common.UI.VirStacks;
using Draverio.Core.CAD.Routes;
using Draverio.Common.CAD.Routes;
using System.Windows;

namespace Draverio.View.CAD.Dialogs
{
    /// <summary>
    ///     虚拟栈资源
    /// </summary>
    public partial class CADManuActionItemProvider : IMVirStackItemProvider
    {
        #region 字段
        /// <summary>
        ///     窗口
        /// </summary>
        private CADManuActionManageDialog dialog = null;
        /// <summary>
        ///     核心
        /// </summary>
        private CADManuActionManager core = null;
        /// <summary>
        ///     列表
        /// </summary>
        private List<CADManuActionItem> list = null;
        /// <summary>
        ///     绑定了事件的复合Action
        /// </summary>
        private HashSet<ICADComplexAction> evbinds = null;
        /// <summary>
        ///     展开的Action
        /// </summary>
        private HashSet<ICADManuAction> expands = null;
        #endregion

        #region 构造函数
        /// <summary>
        ///     构造函数
        /// </summary>
        public CADManuActionItemProvider(CADManuActionManageDialog _dialog) : base()
        {
            this.dialog = _dialog;
            // The manager comes from the application container; the dialog reference lets rows
            // reach the dialog's Show methods.
            this.core = App.MC.CADMAM as CADManuActionManager;
            this.list = new List<CADManuActionItem>();
            this.expands = new HashSet<ICADManuAction>();
            this.evbinds = new HashSet<ICADComplexAction>();
            // Handlers are bound before the first build, and the manager subscription comes last,
            // so every later change triggers a rebuild.
            this.ResetEvents();
            this.UpdateList();
            if (this.core != null) this.core.Actions.CollectionChanged += OnActionsChanged;
        }
        #endregion

        #region 内部方法
        /// <summary>
        ///     重新绑定事件
        /// </summary>
        protected void ResetEvents()
        {
            // Every earlier subscription is detached before the set is cleared, so a removed
            // action no longer triggers rebuilds.
            foreach (ICADComplexAction action in evbinds)
            {
                ((CADComplexAction)action).Actions.CollectionChanged -= OnComplexSubactionsChanged;
            }
            evbinds.Clear();
            // Only top-level CADComplexAction items are bound; complex actions nested inside
            // another one get no handler here.
            foreach (ICADManuAction action in core.Actions.Where(_action => _action is CADComplexAction))
            {
                ((CADComplexAction)action).Actions.CollectionChanged += OnComplexSubactionsChanged;
                evbinds.Add((ICADComplexAction)action);
            }
        }
        /// <summary>
        ///     更新列表
        /// </summary>
        protected void UpdateList()
        {
            list.Clear();
            // Only complex actions become top-level rows; other top-level actions are left out of
            // the list.
            foreach (ICADManuAction action in core.Actions.Where(_action => _action is CADComplexAction))
            {
                this.AddList(action, null);
            }
            // The closing row has a null action and the New kind, so it stands for creating a new
            // top-level complex action.
            this.list.Add(new CADManuActionItem(this, null, null, Enum_CADManuActionItem.New));
            // Changed is raised after every rebuild so the stack re-reads YCount and its rows.
            this.Changed?.Invoke(this, new MVirStackEventArgs());
        }
        /// <summary>
        ///     向列表中添加
        /// </summary>
        protected void AddList(ICADManuAction action, ICADManuAction parent)
        {
            // Example: an expanded A holding B and C gives the rows A, B (parent A), C (parent A)
            // and New (action A).
            this.list.Add(new CADManuActionItem(this, action, parent));
            // Children appear only when the action is complex and marked expanded; the recursion
            // also opens expanded nested complex actions.
            if (action is ICADComplexAction && this.expands.Contains(action))
            {
                foreach (ICADManuAction caction in ((ICADComplexAction)action).Actions)
                {
                    this.AddList(caction, action);
                }
                // This New row carries the expanded action, so a click on it can add a child to
                // that action.
                this.list.Add(new CADManuActionItem(this, action, parent, Enum_CADManuActionItem.New));
            }
        }
        #endregion

        #region 接口事件
        /// <summary>
        ///     数据通知已经改变
        /// </summary>
        public event MVirStackEventHandler Changed;
        #endregion

        #region 内部事件
        /// <summary>
        ///     核心的Action项目集合发生变化
        /// </summary>
        private void OnActionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Reset event carries no OldItems, so every binding is rebuilt from the current
            // collection.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                this.ResetEvents();
            }
            else
            {
                // Removed complex actions lose their handler and leave the tracking set; a Replace
                // event fills both lists and is handled in both branches.
                if (e.OldItems != null)
                {
                    foreach (ICADManuAction action in e.OldItems)
                    {
                        if (action is CADComplexAction)
                        {
                            ((CADComplexAction)action).Actions.CollectionChanged -= OnComplexSubactionsChanged;
                            evbinds.Remove((ICADComplexAction)action);
                        }
                    }
                }
                // Added complex actions are bound, so edits to their children also rebuild the
                // list.
                if (e.NewItems != null)
                {
                    foreach (ICADManuAction action in e.NewItems)
                    {
                        if (action is CADComplexAction)
                        {
                            ((CADComplexAction)action).Actions.CollectionChanged += OnComplexSubactionsChanged;
                            evbinds.Add((ICADComplexAction)action);
                        }
                    }
                }
            }
            // The list is rebuilt after every kind of change, including moves that change no
            // binding.
            this.UpdateList();
        }
        /// <summary>
        ///     核心的复合Action的子Action列表发生变化
        /// </summary>
        private void OnComplexSubactionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change to a sub-action list rebuilds the whole list rather than patching single
            // rows.
            this.UpdateList();
        }
        #endregion
    }
}

/*
 * Read-only record for one row of the action stack. It pairs an action with its parent action, a
 * row kind and the provider that created it.
 */
using System;

using Draverio.Common.CAD.Routes;

namespace Draverio.View.CAD.Dialogs
{
    /// <summary>
    ///     单元信息
    /// </summary>
    public class CADManuActionItem
    {
        #region 字段
        /// <summary>
        ///     所属
        /// </summary>
        private CADManuActionItemProvider provider = null;
        /// <summary>
        ///     父级Action
        /// </summary>
        private ICADManuAction parent = null;
        /// <summary>
        ///     Action
        /// </summary>
        private ICADManuAction action = null;
        /// <summary>
        ///     动作类型
        /// </summary>
        private Enum_CADManuActionItem e;
        #endregion

        #region 构造函数
        /// <summary>
        ///     构造函数
        /// </summary>
        public CADManuActionItem(CADManuActionItemProvider _provider, ICADManuAction _action, ICADManuAction _parent) : this(_provider, _action, _parent, Enum_CADManuActionItem.Edit)
        {
        }
        /// <summary>
        ///     构造函数
        /// </summary>
        public CADManuActionItem(CADManuActionItemProvider _provider, ICADManuAction _action, ICADManuAction _parent, Enum_CADManuActionItem _e) : base()
        {
            // The three-argument constructor gives the Edit kind. New rows hold either a null
            // action (the global row) or the complex action whose child list they close.
            this.provider = _provider;
            this.parent = _parent;
            this.action = _action;
            this.e = _e;
        }
        #endregion

        #region 属性
        /// <summary>
        ///     所属对象
        /// </summary>
        public CADManuActionItemProvider Provider { get { return this.provider; } }
        /// <summary>
        ///     父级Action
        /// </summary>
        public ICADManuAction Parent { get { return this.parent; } }
        /// <summary>
        ///     Action
        /// </summary>
        public ICADManuAction Action { get { return this.action; } }
        /// <summary>
        ///     动作类型
        /// </summary>
        public Enum_CADManuActionItem E { get { return this.e; } }
        #endregion
    }
}

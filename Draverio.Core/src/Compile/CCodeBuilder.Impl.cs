/*
 * Raises the property change events for this builder. The setters in the other part of the class
 * call IvProp0 before they store a new value and IvProp1 after it. A handler therefore sees the
 * old value, then the new one. When no handler is attached, nothing is raised.
 */
using System.ComponentModel;
using System.Diagnostics.Contracts;
using static Draverio.Common.App;
using Draverio.Common.Compile;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Values;

namespace Draverio.Core.Compile
{
    public partial class CCodeBuilder : ICCodeBuilder
    {
        #region 事件

        #region 依赖属性事件
        /// <summary>
        /// 依赖属性正在变更事件。
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;
        /// <summary>
        /// 依赖属性已经变更事件。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 触发依赖属性正在变更事件。
        /// </summary>
        /// <param name="name">属性名称。</param>
        protected void IvProp0(string name)
        {
            // This is raised before the field is assigned, so a handler reading the property still
            // gets the previous value.
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }
        /// <summary>
        /// 触发依赖属性已经变更事件。
        /// </summary>
        /// <param name="name">属性名称。</param>
        protected void IvProp1(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion

        #endregion
    }
}

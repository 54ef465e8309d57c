/*
 * Holds the two find options, ignore-case and whole-word. Every write goes through a protected
 * setter that stores the value and raises PropertyChanged with the property's name, so bound
 * controls refresh. The event fires even when the new value equals the old one. Derived classes
 * can call the setters or IvProp directly.
 */
using Draverio.Common.Mains.Finds;

namespace Draverio.View.Mains.Finds
{
    /// <summary>
    /// 查找设置体
    /// </summary>
    public class FindSetting : System.ComponentModel.INotifyPropertyChanged
    {
        #region 属性

        private bool ignorecase;
        private bool fullword;

        /// <summary>
        /// 获取或设置忽略大小写
        /// </summary>
        public bool IgnoreCase { get { return this.ignorecase; } set { this._SetIgnoreCase(value); } }

        /// <summary>
        /// 获取或设置全词命中
        /// </summary>
        public bool FullWord { get { return this.fullword; } set { this._SetFullWord(value); } }

        #endregion

        #region 属性刷新

        /// <summary>
        /// The name strings must match the public property names, or bindings will not see the
        /// change.
        /// </summary>
        protected void _SetIgnoreCase(bool value) { this.ignorecase = value; this.IvProp("IgnoreCase"); }
        protected void _SetFullWord(bool value) { this.fullword = value; this.IvProp("FullWord"); }

        #endregion

        #region IvProp

        /// <summary>
        /// 属性发生变化
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 通知属性变化
        /// </summary>
        protected void IvProp(string name) { if (this.PropertyChanged != null) this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name)); }

        #endregion
    }
}

/*
 * Pairs one device value with the instruction units that reference it; the list starts empty, and
 * callers add units through Units, which returns the internal list itself.
 */
using System.Collections.Generic;

namespace Draverio.Translators.XD
{
    /// <summary>
    /// 软元件与引用该软元件的实例的关系
    /// </summary>
    public class XDValueInteractItem
    {
        private XDValue value;
        private List<XDUnit> units;

        public XDValueInteractItem(XDValue _value)
        {
            this.value = _value;
            this.units = new List<XDUnit>();
        }

        public XDValue Value { get { return this.value; } }
        /// <summary>
        /// 引用了该软原件的实例，若该实例为计数类，只有在输入是该软元件时才算入其中
        /// </summary>
        public IList<XDUnit> Units { get { return this.units; } }
    }
}

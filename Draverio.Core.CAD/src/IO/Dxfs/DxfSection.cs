/*
 * A DXF section node. TypeName holds the section name, such as ENTITIES or HEADER, and Children
 * holds its nested elements. ForEachElements runs the base implementation and then calls the
 * callback on each child.
 */
using System;
using System.Collections.Generic;

namespace Draverio.Core.CAD.IO.Dxfs
{
    /// <summary>
    /// 表示 DXF 的节区。
    /// </summary>
    public class DxfSection : DxfElement
    {
        /// <summary>
        /// 以字符串的形式返回此对象。
        /// </summary>
        /// <returns>返回字符串。</returns>
        public override string ToString()
        {
            return "DXF SECTION : " + TypeName;
        }
        /// <summary>
        /// 节区类型。
        /// </summary>
        public string TypeName
        {
            get => typename;
            set
            {
                typename = value;
            }
        }
        /// <summary>
        /// 子元素。
        /// </summary>
        public IList<DxfElement> Children
        {
            // Returns the live list, so the reader and writer add to and clear the section's
            // children directly.
            get => children;
        }
        /// <summary>
        /// 遍历全部的元素引用委托对象。
        /// </summary>
        /// <param name="_child_invoke">子元素引用的委托对象。</param>
        public override void ForEachElements(Func<DxfElement, bool> _child_invoke)
        {
            base.ForEachElements(_child_invoke);
            // Stops at the first child for which the callback returns true. Grandchildren are not
            // visited here.
            foreach (var item in this.children)
                if (_child_invoke(item))
                    break;
        }
        private string typename = string.Empty;
        private List<DxfElement> children = new List<DxfElement>();
    }
}

/*
 * Holds one DXF layer as a DxfElement, with a name that starts empty and an integer index that
 * starts at zero; ToString shows both.
 */
using System;

namespace Draverio.Core.CAD.IO.Dxfs
{
    /// <summary>
    /// 图层元素
    /// </summary>
    public class DxfLayer : DxfElement
    {
        private string name = string.Empty;
        private int index = 0;

        public override string ToString()
        {
            return string.Format("Dxf Layer({0},{1})", name, index);
        }

        public string Name { get { return name; } set { name = value;} }
        public int Index { get { return index; } set { index = value;} }
    }
}

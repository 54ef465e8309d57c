/*
 * Holds one DXF class record as a DxfElement, with DxfRecord, Name and ClassType strings that
 * start empty; ToString shows the name and class type, such as "Dxf Class(A,B)".
 */
namespace Draverio.Core.CAD.IO.Dxfs
{
    /// <summary>
    /// 类元素
    /// </summary>
    public class DxfClass : DxfElement
    {
        public override string ToString()
        {
            return string.Format("Dxf Class({0},{1})", name, classtype);
        }

        private string dxfrecord = string.Empty;
        private string name = string.Empty;
        private string classtype = string.Empty;

        public string DxfRecord { get { return dxfrecord; } set { dxfrecord = value; } }
        public string Name { get { return name; } set { name = value; } }
        public string ClassType { get { return classtype; } set { classtype = value; } }
        
    }
}

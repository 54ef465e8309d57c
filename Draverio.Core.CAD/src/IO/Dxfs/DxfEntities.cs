/*
 * Holds one DXF entity as a DxfElement, with its type name, name, handle and layer as strings that
 * start empty; ToString shows the name then the type name, such as "Dxf Entities(,LINE)" when no
 * name is set.
 */
namespace Draverio.Core.CAD.IO.Dxfs
{
    /// <summary>
    /// 实体元素
    /// </summary>
    public class DxfEntities : DxfElement
    {
        public override string ToString()
        {
            return string.Format("Dxf Entities({0},{1})", name, typename);
        }

        private string typename = string.Empty;
        private string name = string.Empty;
        private string handle = string.Empty;
        private string layer = string.Empty;

        public string TypeName { get { return typename; } set { typename = value; } }
        public string Name { get { return name; } set { name = value; } }
        public string Handle { get { return handle; } set { handle = value; } }
        public string Layer { get { return layer; } set { layer = value; } }
    }
}

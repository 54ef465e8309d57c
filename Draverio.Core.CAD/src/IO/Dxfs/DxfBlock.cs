/*
 * Holds one DXF block record as a DxfElement, with its name, handle and layer kept as strings that
 * start empty; ToString shows only the name, such as "Dxf Block(A)".
 */
namespace Draverio.Core.CAD.IO.Dxfs
{
    /// <summary>
    /// 块元素
    /// </summary>
    public class DxfBlock : DxfElement
    {
        public override string ToString()
        {
            return string.Format("Dxf Block({0})", this.name);
        }

        private string name = string.Empty;
        private string handle = string.Empty;
        private string layer = string.Empty;

        public string Name { get { return name; } set { name = value; } }
        public string Handle { get { return handle; } set { handle = value; } }
        public string Layer { get { return layer; } set { layer = value; } }
    }
}

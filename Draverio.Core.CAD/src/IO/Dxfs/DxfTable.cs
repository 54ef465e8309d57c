/*
 * A DXF table node holding its name, a type name, and the DxfLayer records created for LAYER
 * statements. Both names default to empty strings.
 */
using System.Collections.Generic;

namespace Draverio.Core.CAD.IO.Dxfs
{
    /// <summary>
    /// 表示 DXF 表。
    /// </summary>
    public class DxfTable : DxfElement
    {
        /// <summary>
        /// 获取当前对象的文本表示形式。
        /// </summary>
        /// <returns>返回文本。</returns>
        public override string ToString()
        {
            return $"Dxf Table({name},{typename})";
        }
        /// <summary>
        /// 名称。
        /// </summary>
        public string Name
        {
            get => name;
            set
            {
                name = value;
            }
        }
        /// <summary>
        /// 类型名。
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
        /// 图层列表。
        /// </summary>
        public List<DxfLayer> Layers
        {
            // Returns the live list: LoadElems appends each LAYER record to it and LoadCADs reads
            // it.
            get => layers;
        }
        private string name = string.Empty;
        private string typename = string.Empty;
        private List<DxfLayer> layers = new List<DxfLayer>();
    }
}

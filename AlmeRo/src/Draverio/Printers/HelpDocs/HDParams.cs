/*
 * Bundles a help document's layout settings and catalog settings, and stores them in XML as two
 * child elements named "Layout" and "Catalog", each handled by its matching sub-object. Both
 * sub-objects are created in the constructor and never replaced. Load therefore fills the existing
 * instances instead of swapping them.
 */
using Draverio.Common.Printers.HelpDocs;

using System.Xml.Linq;

namespace Draverio.Printers.HelpDocs
{
    /// <summary>
    /// 帮助文档打印参数
    /// </summary>
    public class HDParams : IHDParams
    {
        /// <summary>
        /// 基础参数
        /// </summary>
        private HDLayoutParams layout;
        /// <summary>
        /// 目录打印参数
        /// </summary>
        private HDCatalogParams catalog;
        /// <summary>
        /// 初始化参数
        /// </summary>
        public HDParams()
        {
            layout = new HDLayoutParams();
            catalog = new HDCatalogParams();
        }
        /// <summary>
        /// 基础参数
        /// </summary>
        public HDLayoutParams Layout => layout;
        /// <summary>
        /// The explicit interface members return the same instances as the public properties, only
        /// typed as interfaces.
        /// </summary>
        IHDLayoutParams IHDParams.Layout => Layout;
        /// <summary>
        /// 目录打印参数
        /// </summary>
        public HDCatalogParams Catalog => catalog;
        IHDCatalogParams IHDParams.Catalog => Catalog;
        /// <summary>
        /// 把当前参数保存到配置文件
        /// </summary>
        /// <param name="xe">xml元素对象</param>
        public void Save(XElement xe)
        {
            // A null element turns Save into a no-op, so nothing is written.
            if (xe == null)
            {
                return;
            }
            XElement xel = xe.AddC("Layout");
            XElement xec = xe.AddC("Catalog");

            layout.Save(xel);
            catalog.Save(xec);
        }
        /// <summary>
        /// 从配置文件导入参数
        /// </summary>
        /// <param name="xe">xml元素对象</param>
        public void Load(XElement xe)
        {
            if (xe == null)
            {
                return;
            }
            // A missing child yields null from Element, and that null is handed on unchanged to
            // the sub-object's Load.
            XElement xel = xe.Element("Layout");
            XElement xec = xe.Element("Catalog");

            layout.Load(xel);
            catalog.Load(xec);
        }
    }
}

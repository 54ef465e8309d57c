/*
 * Wraps the variable-table export filter: the constructor creates one ExportValFilter, and the
 * read-only Filter property lets callers configure it in place.
 */
using Draverio.Common.Dialogs.Exports.Configs;

namespace Draverio.Dialogs.Projects.Exports.Configs
{
    /// <summary>
    /// 变量表格导出控制
    /// </summary>
    public class ExportValConfig
    {
        /// <summary>
        /// 过滤变量值
        /// </summary>
        ExportValFilter filter;

        public ExportValConfig()
        {
            filter = new ExportValFilter();
        }

        public ExportValFilter Filter { get { return filter; } }
    }
}

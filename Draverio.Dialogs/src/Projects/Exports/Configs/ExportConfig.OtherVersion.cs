/*
 * Holds which export type an export uses, as a plain get/set property with no validation or change
 * notification.
 */
using Draverio.Common.Dialogs.Exports.Configs;
using System;

namespace Draverio.Dialogs.Projects.Exports.Configs
{
    /// <summary>
    /// 导出控制
    /// </summary>
    public class ExportConfig
    {
        /// <summary>
        /// 目标类型
        /// </summary>
        protected ExportType type;

        public ExportType Type
        {
            get { return type; }
            set { type = value; }
        }
    }
}

/*
 * Holds the export type chosen for one export configuration, readable and settable through the
 * Type property.
 */
namespace Draverio.Dialogs.Projects.Exports.Configs
{
    public class ExportConfig
    {
        protected ExportType type;

        /// <summary>
        /// 导出类型。
        /// </summary>
        public ExportType Type { get => type; set => type = value; }
    }
}

/*
 * Gives each value-export configuration its own filter object, created once in the constructor and
 * exposed read-only, so callers change the filter's contents but never replace it.
 */
namespace Draverio.Dialogs.Projects.Exports.Configs
{
    public class ExportValConfig
    {
        private ExportValFilter filter;

        public ExportValConfig()
        {
            filter = new ExportValFilter();
        }

        /// <summary>
        /// 过滤器具体类。
        /// </summary>
        public ExportValFilter Filter => filter;
    }
}

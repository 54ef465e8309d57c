/*
 * Checks a web page for a newer release and returns its version and download link. Check loads the
 * page on a worker task, then walks the shared static step lists DownloadPath and VersionPath
 * through the HTML tree with HtmlGetText. HtmlHit decides whether an element matches one step. A
 * missing page, missing value, unparsable version or any exception gives null. With empty lists
 * both lookups return null, so the lists must be filled before Check runs.
 */
using Draverio.Common;
using Draverio.Html;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Draverio.Upgrates
{
    /// <summary>
    /// 升级处理类
    /// </summary>
    public class Upgrater
    {
        /// <summary>
        /// 下载页面链接
        /// </summary>
        public static string DownloadPageUrl = "http://updates.example/plc/plc-pc-sourcecode/download";

        /// <summary>
        /// 下载路径
        /// </summary>
        public static List<XElement> DownloadPath = new List<XElement>();

        /// <summary>
        /// 版本路径
        /// </summary>
        public static List<XElement> VersionPath = new List<XElement>();

        #region Construction

        #endregion Construction

        /// <summary>
        /// 异步反馈是否有更新
        /// </summary>
        public async Task<LaterVersion> Check()
        {
            return await Task.Factory.StartNew<LaterVersion>(() =>
            {
                try
                {
                    Task<MHDocument> html_doc_task = MHDocument.LoadFromUrl(DownloadPageUrl);
                    // Blocking here only holds the worker task, not the caller of Check.
                    html_doc_task.Wait();
                    MHDocument html_doc = html_doc_task.Result;
                    if (html_doc == null)
                    {
                        return null;
                    }

                    String downloadurl = HtmlGetText(html_doc, DownloadPath);
                    String version_txt = HtmlGetText(html_doc, VersionPath);

                    if (string.IsNullOrEmpty(downloadurl))
                    {
                        return null;
                    }
                    System.Version parsed;
                    // TryParse takes two to four numeric parts; "2.5" parses with Build -1, which
                    // the next step lifts to 0, giving 2.5.0.
                    if (version_txt == null || !System.Version.TryParse(version_txt.Trim(), out parsed))
                    {
                        return null;
                    }
                    // 仅当新于当前版本时才提示更新
                    Common.Version version = new Common.Version(parsed.Major, parsed.Minor, Math.Max(parsed.Build, 0));
                    // A version equal to or older than the running one counts as no update.
                    return version > Common.App.Version_App ? new LaterVersion(version, downloadurl) : null;
                }
                catch (Exception)
                {
                    // Network and parse failures end the same way as "no update".
                    return null;
                }
            });
        }

        /// <summary>
        /// Starts at the first top-level element, so the first step matches among its children. A
        /// step named "attribute_target" returns that attribute of the current element, or moves on
        /// to the next step on the same element if the attribute is absent. A miss or a spent path
        /// returns null.
        /// </summary>
        protected string HtmlGetText(MHDocument html_doc, IList<XElement> path)
        {
            MHElement element = html_doc.Elements.FirstOrDefault();
            MHAttribute attribute = null;
            foreach (XElement xe in path)
            {
                if (element == null)
                {
                    break;
                }

                // 查找属性
                if (xe.Name.LocalName.Equals("attribute_target"))
                {
                    attribute = element.Attributes.FirstOrDefault(_ma => _ma.LocalName.Equals(xe.Value, StringComparison.CurrentCultureIgnoreCase));
                    if (attribute == null)
                    {
                        continue;
                    }
                    return attribute.Value;
                }
               
                // 查找元素
                element = element.Elements.FirstOrDefault(_me => HtmlHit(_me, xe));
                if (element == null)
                {
                    break;
                }
            }
            return null;
        }

        protected bool HtmlHit(MHElement me, XElement xe)
        {
            // Names compare case-insensitively; each attribute on the step must exist on the
            // element with exactly the same value, and extra element attributes are ignored.
            if (!me.LocalName.Equals(xe.Name.LocalName, StringComparison.CurrentCultureIgnoreCase))
            { 
                return false;
            }
            foreach (var v in xe.Attributes())
            {
                /// 是否命中特定属性元素
                bool bhit = false;
                foreach (MHAttribute a in me.Attributes)
                {
                    if (a.LocalName.Equals(v.Name.LocalName, StringComparison.CurrentCultureIgnoreCase) && a.Value.Equals(v.Value))
                    {
                        bhit = true;
                        break;
                    }
                }
                if (!bhit)
                {
                    return false;
                }
            }
            return true;
        }
    }
}

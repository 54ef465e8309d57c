/*
 * Checks a download page for a newer release of the running application. Check loads the page,
 * then HtmlGetText walks it twice: once along DownloadPath for the download link and once along
 * VersionPath for the version text, with HtmlHit matching each step against child elements. Both
 * paths are static lists that all instances share and that start empty, so they must be filled
 * before Check can find anything. A LaterVersion comes back only when both values are found and
 * the parsed version is greater than App.Version_App. Every other outcome, including any
 * exception, yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Draverio.Common;
using Draverio.Html;

namespace Draverio.Upgrates
{
    /// <summary>
    /// Upgrater
    /// </summary>
    public class Upgrater
    {
        #region 属性

        /// <summary>
        /// download page url
        /// </summary>
        public static string DownloadPageUrl = @"http://downloads.example/plc/plc-pc-sourcecode/calnorio2020";
        /// <summary>
        /// get the download path
        /// </summary>
        public static List<XElement> DownloadPath = new List<XElement>();
        /// <summary>
        /// the version path
        /// </summary>
        public static List<XElement> VersionPath = new List<XElement>();

        #endregion

        #region 刀

        /// <summary>
        /// check for update
        /// </summary>
        /// <returns></returns>
        public async Task<LaterVersion> Check()
        {
            // The blocking page load and the parsing run on a worker task, so the awaiting caller
            // is not held.
            return await Task.Factory.StartNew(() =>
            {
                try
                {
                    var kdoc = MHDocument.LoadFromUrl(DownloadPageUrl);

                    // wait
                    kdoc.Wait();

                    var kresult = kdoc.Result;
                    if (kresult == null)
                    {
                        return null;
                    }
                    // A path that is empty or fails to match yields null for its value.
                    string kdownloadurl = HtmlGetText(kresult, DownloadPath);
                    string kversiontext = HtmlGetText(kresult, VersionPath);

                    if (string.IsNullOrEmpty(kdownloadurl))
                    {
                        return null;
                    }
                    else
                    {
                        System.Version kparsed;
                        // System.Version reports Build as -1 when the text has only two parts, so
                        // "2.3" becomes Version(2, 3, 0) through the Math.Max below.
                        if (kversiontext != null && System.Version.TryParse(kversiontext.Trim(), out kparsed))
                        {
                            // offered only when newer than the running version
                            var kversion = new Draverio.Common.Version(kparsed.Major, kparsed.Minor, Math.Max(kparsed.Build, 0));
                            return kversion > Draverio.Common.App.Version_App ? new LaterVersion(kversion, kdownloadurl) : null;
                        }
                        return null;
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            });
        }

        /// <summary>
        /// html get text
        /// </summary>
        /// <param name="html_doc"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        protected string HtmlGetText(MHDocument html_doc, IList<XElement> path)
        {
            // The walk starts at the document's first top-level element, so the first element step
            // must match one of that element's children, not the element itself.
            var kelem = html_doc.Elements.FirstOrDefault();
            MHAttribute kattr = null;

            for (int ki = 0; ki < path.Count; ki++)
            {
                var kxe = path[ki];

                if (kelem == null)
                {
                    break;
                }

                // A step named attribute_target reads, from the current element, the attribute its
                // text names. Only such a step can return a value, so a path that never reaches
                // one returns null.
                if (kxe.Name.LocalName.Equals("attribute_target"))
                {
                    // attribute
                    kattr = kelem.Attributes.FirstOrDefault(_ma => _ma.LocalName.Equals(kxe.Value, StringComparison.CurrentCultureIgnoreCase));

                    // if null
                    if (kattr == null)
                    {
                        // A missing attribute keeps the current element and moves on to the next
                        // step.
                        continue;
                    }
                    else
                    {
                        return kattr.Value;
                    }
                }
                else
                {
                    // the others
                    kelem = kelem.Elements.FirstOrDefault(_me => HtmlHit(_me, kxe));
                    // Each other step descends to the first child that HtmlHit accepts, and later
                    // matching siblings are never tried.
                    if (kelem == null)
                    {
                        break;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// html - hit
        /// </summary>
        /// <param name="me"></param>
        /// <param name="xe"></param>
        /// <returns></returns>
        protected bool HtmlHit(MHElement me, XElement xe)
        {
            // Tag names are compared ignoring case, and a step with no attributes matches on its
            // name alone.
            if (!me.LocalName.Equals(xe.Name.LocalName, StringComparison.CurrentCultureIgnoreCase))
            {
                return false;
            }
            foreach (var kxattr in xe.Attributes())
            {
                // Every attribute on the step must appear on the element with a name equal
                // ignoring case and a value equal by exact, case-sensitive comparison. For
                // example, a step <div class="main"> matches class="main" but not class="Main".
                bool kisvalueidentical = false;

                foreach (var kattr in me.Attributes)
                {
                    // compare
                    if (kattr.LocalName.Equals(kxattr.Name.LocalName, StringComparison.CurrentCultureIgnoreCase) && kattr.Value.Equals(kxattr.Value))
                    {
                        kisvalueidentical = true;
                        break;
                    }
                }
                if (!kisvalueidentical)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}

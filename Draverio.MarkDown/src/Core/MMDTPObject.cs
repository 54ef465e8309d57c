/*
 * Abstract base for inline objects that render either as a WPF TextElement or as a
 * View.Booster.MDVTPObject, each started with an out subIndex and carried on through a ref
 * subIndex; plain-text output and range combining are optional hooks.
 */
using System.Text;
using System.Windows;
using System.Windows.Documents;

namespace Draverio.MarkDown.Core
{
    public abstract class MMDTPObject : MMDInline
    {
        protected MMDTPObject(MMDInline _parent) : base(_parent)
        {
        }

        public abstract TextElement CreateUIElement(out int subIndex);
        public abstract View.Booster.MDVTPObject CreateMDVElement(out int subIndex);
        public abstract void ContinueUIElement(TextElement uie, ref int subIndex);
        public abstract void ContinueMDVElement(View.Booster.MDVTPObject mdv, ref int subIndex);

        internal override void BuildPlainText(StringBuilder sb)
        {
            this.BuildPlainTextOverrides(sb);
        }

        protected virtual void BuildPlainTextOverrides(StringBuilder sb)
        {
        }

        /// <summary>
        /// Default clears every out value and returns false, and CombineRange below does nothing
        /// unless overridden.
        /// </summary>
        public virtual bool NeedCombineRange(
            MMDParagraph para, out int coms, out bool coms_here,
            out View.Booster.IProvider_MDVParagraph mdv_provider)
        {
            coms = 0; coms_here = false; mdv_provider = null;
            return false;
        }
        public virtual void CombineRange(MMDParagraph para, int start, int count)
        {

        }
    }
}

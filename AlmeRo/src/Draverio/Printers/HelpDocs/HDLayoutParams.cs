/*
 * Holds the header and footer settings for printing the help document and reads and writes them as
 * XML. The constructor sets defaults, the properties expose each field without checks, and Load
 * and Save map the fields to the child elements PageTop, PageBottom, PageSplitLevel and
 * IgnoreDirectory. The paginator in this folder reads UsedPageTop, UsedPageBottom and the text
 * properties. Their texts may contain <%...%> macros, which it expands when drawing.
 */
using System.Xml.Linq;
using Draverio.Common.Printers.HelpDocs;


namespace Draverio.Printers.HelpDocs
{
    /// <summary>
    /// 帮助手册文档页布局信息
    /// </summary>
    public class HDLayoutParams : IHDLayoutParams
    {

        /// <summary>
        /// When either flag is false, the paginator adds no visual for that part of the page.
        /// </summary>
        private bool   usedpagetop;
        private bool   usedpagebottom;

        private bool   pagebottomalternative;

        /// <summary>
        /// The 0 and 1 header texts form two rows: the paginator draws row 1 just above the header
        /// rule and row 0 above it, each with a left and a right text.
        /// </summary>
        private string pagetoplefttext0;
        private string pagetoplefttext1;

        private string pagetoprighttext0;
        private string pagetoprighttext1;

        /// <summary>
        /// Footer texts share one row, aligned left, centre and right across the content width.
        /// </summary>
        private string pagebottomlefttext;
        private string pagebottommiddletext;
        private string pagebottomrighttext;

        private int pagesplitlevel;
        private bool ignoredirectory;



        /// <summary>
        /// By default both header and footer are shown, with a fixed title at top left, a Title0
        /// macro at top right and the page number macro at bottom right. The remaining texts are
        /// empty, so their positions print nothing.
        /// </summary>
        public HDLayoutParams()
        {
            this.usedpagetop = true;
            this.usedpagebottom = true;

            this.pagebottomalternative = false;

            this.pagetoplefttext0 = "Contoso帮助手册";
            this.pagetoplefttext1 = string.Empty;

            this.pagetoprighttext0 = "<%Title0%>";
            this.pagetoprighttext1 = string.Empty;

            this.pagebottomlefttext = string.Empty;
            this.pagebottommiddletext = string.Empty;
            this.pagebottomrighttext = "<%PageNumber%>";

            this.pagesplitlevel = 0;
            this.ignoredirectory = false;
        }


        public bool UsedPageTop
        {
            get { return this.usedpagetop; }
            set { this.usedpagetop = value; }
        }
        public bool UsedPageBottom
        {
            get { return this.usedpagebottom; }
            set { this.usedpagebottom = value; }
        }
        public bool PageBottomAlternative
        {
            get { return this.pagebottomalternative; }
            set { this.pagebottomalternative = value; }
        }
        public string PageTopLeftText0
        {
            get { return this.pagetoplefttext0; }
            set { this.pagetoplefttext0 = value; }
        }
        public string PageTopLeftText1
        {
            get { return this.pagetoplefttext1; }
            set { this.pagetoplefttext1 = value; }
        }
        public string PageTopRightText0
        {
            get { return this.pagetoprighttext0; }
            set { this.pagetoprighttext0 = value; }
        }
        public string PageTopRightText1
        {
            get { return this.pagetoprighttext1; }
            set { this.pagetoprighttext1 = value; }
        }
        public string PageBottomLeftText
        {
            get { return this.pagebottomlefttext; }
            set { this.pagebottomlefttext = value; }
        }
        public string PageBottomMiddleText
        {
            get { return this.pagebottommiddletext; }
            set { this.pagebottommiddletext = value; }
        }
        public string PageBottomRightText
        {
            get { return this.pagebottomrighttext; }
            set { this.pagebottomrighttext = value; }
        }
        public int PageSplitLevel
        {
            get { return this.pagesplitlevel; }
            set { this.pagesplitlevel = value; }
        }
        public bool IgnoreDirectory
        {
            get { return this.ignoredirectory; }
            set { this.ignoredirectory = value; }
        }


        /// <summary>
        /// Only elements present in xe overwrite a field, so missing settings keep their current
        /// values, defaults included; a null xe changes nothing. A text element replaces its field
        /// with its Value even when that is empty.
        /// </summary>
        public void Load(XElement xe)
        {
            if (xe == null)
                return;

            var x_pagetop = xe.Element("PageTop");
            var x_pagebottom = xe.Element("PageBottom");
            var x_pagesplitlevel = xe.Element("PageSplitLevel");
            var x_ignoredirectory = xe.Element("IgnoreDirectory");

            if (x_pagetop != null)
            {
                var left0 = x_pagetop.Element("Left0");
                var left1 = x_pagetop.Element("Left1");
                var right0 = x_pagetop.Element("Right0");
                var right1 = x_pagetop.Element("Right1");

                // Used is read through GetB whenever a PageTop element exists, rather than being
                // guarded by its own presence check like the texts.
                this.usedpagetop     = x_pagetop.GetB("Used");
                if (left0 != null) this.pagetoplefttext0 = left0.Value;
                if (left1 != null) this.pagetoplefttext1 = left1.Value;
                if (right0 != null) this.pagetoprighttext0 = right0.Value;
                if (right1 != null) this.pagetoprighttext1 = right1.Value;
            }

            if (x_pagebottom != null)
            {
                var left = x_pagebottom.Element("Left");
                var middle = x_pagebottom.Element("Middle");
                var right = x_pagebottom.Element("Right");

                this.usedpagebottom = x_pagebottom.GetB("Used");
                this.pagebottomalternative = x_pagebottom.GetB("Alternative");
                if (left != null) this.pagebottomlefttext = left.Value;
                if (middle != null) this.pagebottommiddletext = middle.Value;
                if (right != null) this.pagebottomrighttext = right.Value;
            }

            // A value that does not parse, such as "two", leaves pagesplitlevel unchanged;
            // bool.TryParse likewise accepts "true" or "false" in any letter case and otherwise
            // leaves ignoredirectory alone.
            if (x_pagesplitlevel != null)
            {
                int result;
                if (int.TryParse(x_pagesplitlevel.Value, out result))
                    this.pagesplitlevel = result;
            }
            if (x_ignoredirectory != null)
            {
                bool result;
                if (bool.TryParse(x_ignoredirectory.Value, out result))
                    this.ignoredirectory = result;
            }
        }
        /// <summary>
        /// Writes every setting under children obtained through AddC, using the same element names
        /// Load reads. Null texts skip SetValue, and a null xe writes nothing.
        /// </summary>
        public void Save(XElement xe)
        {
            if (xe == null)
                return;

            var x_pagetop = xe.AddC("PageTop");
            var x_pagebottom = xe.AddC("PageBottom");
            var x_pagesplitlevel = xe.AddC("PageSplitLevel");
            var x_ignoredirectory = xe.AddC("IgnoreDirectory");

            if (x_pagetop != null)
            {
                var left0 = x_pagetop.AddC("Left0");
                var left1 = x_pagetop.AddC("Left1");
                var right0 = x_pagetop.AddC("Right0");
                var right1 = x_pagetop.AddC("Right1");

                x_pagetop.SetB("Used", this.usedpagetop);
                if (this.pagetoplefttext0 != null) left0.SetValue(this.pagetoplefttext0);
                if (this.pagetoplefttext1 != null) left1.SetValue(this.pagetoplefttext1);
                if (this.pagetoprighttext0 != null) right0.SetValue(this.pagetoprighttext0);
                if (this.pagetoprighttext1 != null) right1.SetValue(this.pagetoprighttext1);
            }

            if (x_pagebottom != null)
            {
                var left = x_pagebottom.AddC("Left");
                var middle = x_pagebottom.AddC("Middle");
                var right = x_pagebottom.AddC("Right");

                x_pagebottom.SetB("Used", this.usedpagebottom);
                x_pagebottom.SetB("Alternative", this.pagebottomalternative);
                if (this.pagebottomlefttext != null) left.SetValue(this.pagebottomlefttext);
                if (this.pagebottommiddletext != null) middle.SetValue(this.pagebottommiddletext);
                if (this.pagebottomrighttext != null) right.SetValue(this.pagebottomrighttext);
            }

            // XElement.SetValue writes the int and bool in XML form, such as "3" and "true", which
            // the TryParse calls in Load accept.
            if (x_pagesplitlevel != null)
                x_pagesplitlevel.SetValue(this.pagesplitlevel);
            if (x_ignoredirectory != null)
                x_ignoredirectory.SetValue(this.ignoredirectory);
        }
    }
}

/*
 * Previews the print font settings by showing four sample paragraphs, each in one of the
 * configured print fonts. The constructor builds the document once. It creates a section holding
 * four paragraphs, and each paragraph holds one run whose text comes from string resources. Update
 * then restyles those same paragraphs from an IAppConfig without rebuilding them. The document
 * must therefore exist before Update is called.
 */
using Draverio.Common.Configs;
using Draverio.Common.Properties;
using Draverio.Common.UI.Fonts;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.Dialogs.Configs.Demos
{
    /// <summary>
    /// DemoPrinterView.xaml 的交互逻辑
    /// </summary>
    public partial class DemoPrinterView : UserControl
    {
        public DemoPrinterView()
        {
            InitializeComponent();
            // Runs after InitializeComponent, because it adds to UI_Doc, which comes from the
            // markup.
            InitializeDocument();
        }

        #region Document / Fonts
        /// <summary>
        /// Kept as fields so Update can reach the paragraphs later. Index n of a paragraph matches
        /// its run and its font usage: 0 to 2 are the three title levels, 3 is body text.
        /// </summary>
        private Section section;
        private Paragraph para0;
        private Paragraph para1;
        private Paragraph para2;
        private Paragraph para3;
        private Run run0;
        private Run run1;
        private Run run2;
        private Run run3;

        protected void InitializeDocument()
        {
            // 创建
            section = new Section();
            para0 = new Paragraph();
            para1 = new Paragraph();
            para2 = new Paragraph();
            para3 = new Paragraph();
            run0 = new Run();
            run1 = new Run();
            run2 = new Run();
            run3 = new Run();

            // 设置文本
            run0.Text = Draverio.Common.Properties.Resources.Font_MainTitle;
            run1.Text = Draverio.Common.Properties.Resources.Font_SubTitle;
            run2.Text = Draverio.Common.Properties.Resources.Font_ParagraphTitle;
            run3.Text = Draverio.Common.Properties.Resources.Font_Text;

            // 添加到容器
            section.Blocks.Add(para0);
            section.Blocks.Add(para1);
            section.Blocks.Add(para2);
            section.Blocks.Add(para3);

            // 添加到段
            para0.Inlines.Add(run0);
            para1.Inlines.Add(run1);
            para2.Inlines.Add(run2);
            para3.Inlines.Add(run3);

            // 添加到文档
            UI_Doc.Blocks.Add(section);
        }

        public void Update(IAppConfig cfg)
        {
            FontUnit fu;
            fu = cfg.GetFont(Enum_FontUsage.PrintTitle0);
            // Fonts go on the paragraph, not the run; the run sets none of these values itself, so
            // its text shows the paragraph's font.
            ApplyFont(para0, fu);
            fu = cfg.GetFont(Enum_FontUsage.PrintTitle1);
            ApplyFont(para1, fu);
            fu = cfg.GetFont(Enum_FontUsage.PrintTitle2);
            ApplyFont(para2, fu);
            fu = cfg.GetFont(Enum_FontUsage.PrintText);
            ApplyFont(para3, fu);
        }

        /// <summary>
        /// Copies all seven font attributes of fu onto the element, including any null brush. fu
        /// must not be null, since its members are read without a check.
        /// </summary>
        protected void ApplyFont(TextElement te, FontUnit fu)
        {
            te.FontFamily = fu.Family;
            te.FontSize = fu.FontSize;
            te.FontWeight = fu.Weight;
            te.FontStretch = fu.Stretch;
            te.FontStyle = fu.Style;
            te.Foreground = fu.Foreground;
            te.Background = fu.Background;
        }
        #endregion
    }
}

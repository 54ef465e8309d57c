/*
 * Lets the user pick a Markdown file, builds it into a document shown by UI_Reader, and sets the
 * SD_SI slider's range from the text it holds. Mouse moves over the reader show the pointer's
 * coordinates in TL_Pos.
 */
using Draverio.Common.Dialogs;
using System;
using System.Linq;
using System.Windows.Controls;

namespace Draverio.Test.MarkDowns
{
    using MarkDown.Core;
    using MarkDown.View;
    using MarkDown.View.Booster;
    using Microsoft.Win32;
    using System;
    using System.Windows;
    using System.Windows.Input;
    using LLM = Draverio.LLM.MarkDown.LLM_MarkDown;

    /// <summary>
    /// MDVTestView.xaml 的交互逻辑
    /// </summary>
    public partial class MDVTestView : System.Windows.Controls.UserControl
    {
        public MDVTestView()
        {
            InitializeComponent();
        }

        private void BN_Open_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "MarkDown 文件(*.md)|*.md";
            if (dialog.ShowDialog() == true)
            {
                // FileNames[0] is the first selected file; with the dialog's default settings only
                // one file can be chosen.
                string path = dialog.FileNames[0];
                TX_FileName.Text = path;
                if (true)
                {
                    MMDTranslator ccc = new MMDTranslator(path, null);
                    MDVParagraph ddd = new MDVParagraph(ccc.Translate());
                    ccc.ThirdParty = new LLM();
                    ddd.Build();

                    UI_Reader.Core = ddd;

                    int max = 0;
                    // The walk starts at the first leaf at offset 0 and, being a do-while, checks
                    // that position before the first NextLine call; it stops when NextLine returns
                    // false.
                    MDVElementPointer pointer = new MDVElementPointer(ddd.FirstLeaf(), 0);
                    do
                    {
                        if(pointer.Element is MDVTextLine)
                        {
                            // Only text lines with raw text and a non-negative RawTextIndex count:
                            // a line at index 120 with 30 characters raises max to at least 150,
                            // the furthest end offset seen.
                            if(pointer.Element.Inline?.RawText != null && pointer.Element.Inline.RawTextIndex >= 0)
                            {
                                var eee = (MDVTextLine)pointer.Element;
                                if(eee.Text != null)
                                {
                                    max = Math.Max(max, pointer.Element.Inline.RawTextIndex + eee.Text.Text.Length);
                                }
                            }   // if(测试 行中元素 是否有 文本)
                        }   // if(行元素是否是 文本行)
                    } while (pointer.NextLine());
                    SD_SI.Minimum = 0;
                    SD_SI.Maximum = max;
                    SD_SI.Value = 0;
                }   // 建立文档
            }   // if(选取文件)
        }

        private void UI_Reader_MouseMove(object sender, MouseEventArgs e)
        {
            Point pos = e.GetPosition(UI_Reader);
            TL_Pos.Text = string.Format("(X={0}, Y={1})", pos.X, pos.Y);
        }
    }
}

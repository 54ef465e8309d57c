/*
 * An error pane that appends each line as a run to a single paragraph and then raises ScrollToEnd
 * so the host can scroll down.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Win32;
using Draverio.Common.Files.Pys;
using System.Runtime.CompilerServices;

namespace Draverio.View.Mains.LLM
{
    /// <summary>
    /// LLM_ChatsErr.xaml 的交互逻辑
    /// </summary>
    public partial class LLM_ChatsErr : UserControl
    {
        public LLM_ChatsErr()
        {
            InitializeComponent();
        }

        internal void Append(string line)
        {
            // The appended newline keeps each line on its own line inside the one shared
            // paragraph.
            Run run = new Run(line + '\n');
            UI_Para.Inlines.Add(run);
            ScrollToEnd?.Invoke(this, new EventArgs());
        }

        //由外部添加的。
        public event EventHandler ScrollToEnd;
    }
}

using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Draverio.MarkDown.Core;
using Draverio.MarkDown.View;
using Draverio.MarkDown.View.Booster;

namespace Draverio.MarkDown
{
    /// <summary>
    /// A clicked link of the document.
    /// </summary>
    public delegate void MarkDownHyperlinkedEventHandler(object sender, MarkDownHyperlinkedEventArgs e);

    /// <summary>
    /// What the help view looks for in its page.
    /// </summary>
    public class FindStartInfo
    {
        public FindStartInfo(string _text)
        {
            this.Text = _text;
        }

        public string Text { get; private set; }
    }

    /// <summary>
    /// The markdown view. A help page (Url, a .md file, translated with Provider) is printed into a
    /// flow document; an answer of the AI chats, which grows while it streams, is drawn by the
    /// high-performance reader (UpdateAIChats), with the answer's tool buttons and, for a deep
    /// thinking, the button that saves the reasoning.
    /// </summary>
    public class MMarkDown : UserControl
    {
        public static readonly DependencyProperty UrlProperty = DependencyProperty.Register(
            "Url", typeof(string), typeof(MMarkDown), new PropertyMetadata(null, OnPropertyChanged_Url));
        public static readonly DependencyProperty ProviderProperty = DependencyProperty.Register(
            "Provider", typeof(IMMarkDownProvider), typeof(MMarkDown), new PropertyMetadata(null));
        public static readonly DependencyProperty IsAIChatsToolEnabledProperty = DependencyProperty.Register(
            "IsAIChatsToolEnabled", typeof(bool), typeof(MMarkDown), new PropertyMetadata(false, OnPropertyChanged_IsAIChatsToolEnabled));

        private readonly FlowDocumentScrollViewer viewer;
        private readonly MDVFlowDocumentReader reader;
        private readonly StackPanel tools;
        private readonly StackPanel deepthinking;

        public MMarkDown()
        {
            viewer = new FlowDocumentScrollViewer() { Visibility = Visibility.Collapsed };
            viewer.AddHandler(Hyperlink.ClickEvent, new RoutedEventHandler(Viewer_HyperlinkClick));
            reader = new MDVFlowDocumentReader() { Visibility = Visibility.Collapsed };

            tools = new StackPanel() { Orientation = Orientation.Horizontal, Visibility = Visibility.Collapsed };
            tools.Children.Add(ToolButton(Common.Properties.Resources.LLM_Save, () => AIChats_Saved));
            tools.Children.Add(ToolButton(Common.Properties.Resources.LLM_Copy, () => AIChats_Copied));
            tools.Children.Add(ToolButton(Common.Properties.Resources.LLM_Refresh, () => AIChats_Refreshed));
            tools.Children.Add(ToolButton(Common.Properties.Resources.LLM_Remove, () => AIChats_Removed));

            deepthinking = new StackPanel() { Orientation = Orientation.Horizontal, Visibility = Visibility.Collapsed };
            deepthinking.Children.Add(new TextBlock() { Text = Common.Properties.Resources.LLM_DeepThinkingComplete, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 0, 8, 0) });
            deepthinking.Children.Add(ToolButton(Common.Properties.Resources.LLM_SaveReasoningProcess, () => ReasoningProcessSaved));

            // The answer and its buttons stack at the top; a help page fills the rest.
            var panel = new DockPanel();
            foreach (var top in new UIElement[] { reader, deepthinking, tools })
            {
                DockPanel.SetDock(top, Dock.Top);
                panel.Children.Add(top);
            }
            panel.Children.Add(viewer);
            Content = panel;
        }

        private Button ToolButton(string text, Func<RoutedEventHandler> handler)
        {
            var button = new Button() { Content = text, Margin = new Thickness(0, 2, 4, 2), Padding = new Thickness(6, 1, 6, 1) };
            button.Click += (s, e) => handler()?.Invoke(this, e);
            return button;
        }

        /// <summary>
        /// The .md file shown; the page is printed again when it changes.
        /// </summary>
        public string Url
        {
            get => (string)GetValue(UrlProperty);
            set => SetValue(UrlProperty, value);
        }

        /// <summary>
        /// Makes the EXCEL macro tables and the program views of the pages.
        /// </summary>
        public IMMarkDownProvider Provider
        {
            get => (IMMarkDownProvider)GetValue(ProviderProperty);
            set => SetValue(ProviderProperty, value);
        }

        /// <summary>
        /// Shows the answer's save, copy, refresh and remove buttons.
        /// </summary>
        public bool IsAIChatsToolEnabled
        {
            get => (bool)GetValue(IsAIChatsToolEnabledProperty);
            set => SetValue(IsAIChatsToolEnabledProperty, value);
        }

        public event MarkDownHyperlinkedEventHandler Hyperlinked;
        public event RoutedEventHandler AIChats_Saved;
        public event RoutedEventHandler AIChats_Copied;
        public event RoutedEventHandler AIChats_Refreshed;
        public event RoutedEventHandler AIChats_Removed;
        public event RoutedEventHandler ReasoningProcessSaved;

        private static void OnPropertyChanged_Url(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MMarkDown md) md.LoadUrl();
        }

        private static void OnPropertyChanged_IsAIChatsToolEnabled(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MMarkDown md) md.tools.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Translates the file at Url and prints it; a missing file leaves the view empty.
        /// </summary>
        protected void LoadUrl()
        {
            var url = Url;
            if (string.IsNullOrEmpty(url) || !File.Exists(url))
            {
                viewer.Document = null;
                viewer.Visibility = Visibility.Collapsed;
                return;
            }
            MMDParagraph root;
            using (var translator = new MMDTranslator(url, Provider))
                root = translator.Translate();
            var doc = new FlowDocument();
            using (var printer = new MMDPrinter(this))
                printer.Convert(doc, root, null);
            viewer.Document = doc;
            viewer.Visibility = Visibility.Visible;
        }

        private void Viewer_HyperlinkClick(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is MMDHyperlinkView link)
                Hyperlinked?.Invoke(this, new MarkDownHyperlinkedEventArgs(link.Core));
        }

        /// <summary>
        /// Selects the first place of the page that holds the text and scrolls to it.
        /// </summary>
        public void FindStart(FindStartInfo info)
        {
            var doc = viewer.Document;
            if (doc == null || string.IsNullOrEmpty(info?.Text)) return;
            for (var p = doc.ContentStart; p != null; p = p.GetNextContextPosition(LogicalDirection.Forward))
            {
                if (p.GetPointerContext(LogicalDirection.Forward) != TextPointerContext.Text) continue;
                int at = p.GetTextInRun(LogicalDirection.Forward).IndexOf(info.Text, StringComparison.CurrentCultureIgnoreCase);
                if (at < 0) continue;
                var start = p.GetPositionAtOffset(at);
                var end = start.GetPositionAtOffset(info.Text.Length);
                viewer.Selection?.Select(start, end);
                start.Paragraph?.BringIntoView();
                return;
            }
        }

        /// <summary>
        /// The reader that draws the AI chats' answers.
        /// </summary>
        public MDVFlowDocumentReader GetHighPerformanceReader()
        {
            return reader;
        }

        /// <summary>
        /// Draws what the answer root holds so far: a new root is laid out anew, a growing one
        /// adds its new items.
        /// </summary>
        public void UpdateAIChats(MMDParagraph root, MMDPrinter printer)
        {
            if (root == null) return;
            reader.Visibility = Visibility.Visible;
            if (reader.Core == null || reader.Core.Inline != root)
            {
                reader.Core = MDVElement.BuildFromMarkDown(root);
                return;
            }
            reader.Core.Build();
            reader.Update();
        }

        /// <summary>
        /// The answer is complete: its last items are drawn and the whole of it is shown.
        /// </summary>
        public void UpdateAIChatsEnd(MMDParagraph root, MMDPrinter printer)
        {
            UpdateAIChats(root, printer);
            reader.SetScrollIndexToEnd();
        }

        /// <summary>
        /// The deep thinking has ended: it is shown whole, with the button that saves it.
        /// </summary>
        public void DeepThinkingComplete()
        {
            reader.SetScrollIndexToEnd();
            deepthinking.Visibility = Visibility.Visible;
        }
    }
}

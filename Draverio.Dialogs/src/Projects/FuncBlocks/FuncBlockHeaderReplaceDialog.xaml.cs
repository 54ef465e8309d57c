/*
 * Asks the user to confirm replacing a function header, showing the old and new headers together
 * in an AvalonEdit code box. Construction loads a custom syntax highlighting definition from an
 * embedded resource, registers it with the global highlighting manager, and sets C# style
 * indentation on the editor. SetHeaderCouple fills the text, and Yes or No hand the decision to
 * the host.
 */
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.LLM.Gens;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Values;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace Draverio.Dialogs.Projects.FuncBlocks
{
    /// <summary>
    /// FuncBlockHeaderReplace:
    /// 替换确认窗口。
    /// </summary>
    public partial class FuncBlockHeaderReplaceDialog : UserControl, IDialog
    {
        public FuncBlockHeaderReplaceDialog()
        {
            InitializeComponent();

            InitializeTextEditor();
        }

        protected void InitializeTextEditor()
        {
            var a = Assembly.GetExecutingAssembly();
            Console.WriteLine(a.GetManifestResourceNames());
            // The resource name must match the embedded file exactly, otherwise the stream is
            // null.
            using (var s = a.GetManifestResourceStream("Draverio.Dialogs.Configs.Demos.CustomHighlighting.xshd"))
            {
                // A missing resource throws InvalidOperationException, so the dialog can't be
                // constructed without it.
                if (s == null)
                    throw new InvalidOperationException("Could not find embedded resource");
                using (XmlReader reader = new XmlTextReader(s))
                {
                    var c = HighlightingLoader.Load(reader, HighlightingManager.Instance);
                    // Registration goes to the global HighlightingManager under this name and the
                    // .cool extension, and each new dialog loads and registers the definition
                    // again.
                    HighlightingManager.Instance.RegisterHighlighting("Custom Highlighting", new string[] { ".cool" }, c);
                }
            }

            CodeTextBox.TextArea.IndentationStrategy = new ICSharpCode.AvalonEdit.Indentation.CSharp.CSharpIndentationStrategy(CodeTextBox.Options);
        }

        public void SetHeaderCouple(string oldhead, string newhead)
        {
            // The text has a localized caption, the old header, a second caption and the new
            // header, one per line; multi-line headers add more lines.
            CodeTextBox.Text = $"{Common.Properties.Resources.FunctionHeaderReplacingCertify_0}\n{oldhead}\n{Common.Properties.Resources.FunctionHeaderReplacingCertify_1}\n{newhead}";
        }

        public object Title => Common.Properties.Resources.FunctionHeaderReplacingCertify;

        /// <summary>
        /// 当按下确定按钮时触发。
        /// </summary>
        public event RoutedEventHandler? Yes;
        /// <summary>
        /// 当按下否定按钮时触发。
        /// </summary>
        public event RoutedEventHandler? No;

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            Yes?.Invoke(this, e);
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }
    }
}

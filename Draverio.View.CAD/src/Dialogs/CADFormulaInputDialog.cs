/*
 * Reads a formula typed as "X=..." or "Y=...", parses the text after the two-character prefix with
 * CADFormula.Parse, and keeps the result in Formula. IsY2X records which side was given: true for
 * "X=", false for "Y=". Yes is raised only after a successful parse. Empty input, a missing prefix
 * or a parser error is shown through App.MW.ShowError instead, and the dialog stays open.
 */
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Routes;
using Draverio.Common.UI;
using Draverio.Core.CAD;
using Draverio.Core.CAD.Shapes;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.CAD.Dialogs
{
    /// <summary>
    /// CADFormulaInputDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CADFormulaInputDialog : UserControl, Draverio.Common.Dialogs.IDialog
    {
        /// <summary>
        /// 创建 CADFormulaInputDialog 。
        /// </summary>
        public CADFormulaInputDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 对话框标题。
        /// </summary>
        public object Title { get => "公式填写"; }

        /// <summary>
        /// 运算公式。
        /// </summary>
        public CADFormula Formula { get => formula; }
        /// <summary>
        /// 运算公式。
        /// </summary>
        private CADFormula formula;

        /// <summary>
        /// 使用 x = f(y) 运算。
        /// </summary>
        public bool IsY2X { get => isy2x; }
        /// <summary>
        /// 使用 x = f(y) 运算。
        /// </summary>
        private bool isy2x;

        /// <summary>
        /// 当确认编辑时执行
        /// </summary>
        public event RoutedEventHandler Yes;
        /// <summary>
        /// 当放弃编辑时执行
        /// </summary>
        public event RoutedEventHandler No;

        private void UI_Yes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string text = TX_Formula.Text;
                // Null or whitespace-only text is rejected before Trim is called, so an empty box
                // shows a message instead of parsing nothing.
                if (string.IsNullOrWhiteSpace(text))
                    throw new Exception("请输入公式。");
                // Trimming lets leading spaces pass the prefix test; for example "  x=y+1" becomes
                // "x=y+1", which matches "X=" with case ignored.
                text = text.Trim();
                if (text.StartsWith("X=", StringComparison.CurrentCultureIgnoreCase))
                {
                    isy2x = true;
                    // Offset 2 and length Length-2 skip the prefix. For "x=y+1", the parser is
                    // given the three characters "y+1" with IsY2X set to true.
                    formula = CADFormula.Parse(text, 2, text.Length - 2);
                }
                else if (text.StartsWith("Y=", StringComparison.CurrentCultureIgnoreCase))
                {
                    isy2x = false;
                    formula = CADFormula.Parse(text, 2, text.Length - 2);
                }
                else
                    throw new Exception("公式前面必须有 'X=' 或者 'Y='。");
                // This is reached only if no exception was thrown above, so a Yes handler always
                // sees the newly parsed Formula and IsY2X.
                Yes?.Invoke(this, e);
            }
            catch(CADFormula.CompileException ex)
            {
                // A compile error from the parser and every other exception, including the two
                // thrown above, are both shown as a plain error message.
                App.MW.ShowError(ex.Message);
            }
            catch (Exception ex)
            {
                App.MW.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Cancelling leaves Formula and IsY2X as they were before the click.
        /// </summary>
        private void UI_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }
    }
}

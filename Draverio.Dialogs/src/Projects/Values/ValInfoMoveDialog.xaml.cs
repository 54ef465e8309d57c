/*
 * Previews moving labels and comments from Count consecutive source entries to the same offsets in
 * a destination block. Only the first and last source entries that have a label or comment are
 * shown. The destination lines display the source's label and comment, which shows what each
 * target will carry after the move. When the first and last entries differ, the two lines are
 * separated by "......". Yes and No only raise their events.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Programs.Values;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.Values
{
    /// <summary>
    /// ValInfoMoveDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class ValInfoMoveDialog : UserControl, IDialog
    {
        public ValInfoMoveDialog()
        {
            InitializeComponent();
        }
        public static readonly DependencyProperty CoreProperty
            = DependencyProperty.Register(nameof(Core), typeof(IValInfoMove), typeof(ValInfoMoveDialog), new PropertyMetadata(null, OnPropertyChanged_Core));

        public IValInfoMove Core
        {
            get { return (IValInfoMove)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ValInfoMoveDialog)
                ((ValInfoMoveDialog)d).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Without a Core or App.VS, TX_From and TX_To keep their previous text.
            if (Core == null) return;
            if (App.VS == null) return;

            IValInfo found_vi_src = null;
            IValInfo found_vi_dst = null;
            IValInfo last_vi_src = null;
            IValInfo last_vi_dst = null;

            // The forward scan stops at the first offset n from 0 to Count-1 whose source entry
            // has a label or comment. Example: Src.Idx 100, Count 5, only 102 and 104 annotated
            // gives found at 102 and last at 104.
            for (int n = 0; n < Core.Count; n++)
            {
                var com = App.VS.GetInfo(Core.Src.Bas, Core.Src.Idx + n);
                if (com == null) continue;
                if (string.IsNullOrEmpty(com.Label) && string.IsNullOrEmpty(com.Comment)) continue;

                found_vi_src = com;
                // The destination uses the same offset n from Dst.Idx; with Dst.Idx 200 and n 2,
                // it looks up 202. A null result simply adds no line.
                found_vi_dst = App.VS.GetInfo(Core.Dst.Bas, Core.Dst.Idx + n);
                break;
            }
            // Mirrors the forward scan from the far end to find the last annotated source entry.
            for (int n = Core.Count - 1; n >= 0; n--)
            {
                var com = App.VS.GetInfo(Core.Src.Bas, Core.Src.Idx + n);
                if (com == null) continue;
                if (string.IsNullOrEmpty(com.Label) && string.IsNullOrEmpty(com.Comment)) continue;

                last_vi_src = com;
                last_vi_dst = App.VS.GetInfo(Core.Dst.Bas, Core.Dst.Idx + n);
                break;
            }
            var sb_src = new StringBuilder();
            var sb_dst = new StringBuilder();
            // The two match when exactly one entry is annotated, or when none are and both are
            // null. In that case Append writes nothing and both boxes end up empty.
            if (found_vi_src == last_vi_src)
            {
                Append(sb_src, found_vi_src, found_vi_src?.Label, found_vi_src?.Comment);
                Append(sb_dst, found_vi_dst, found_vi_src?.Label, found_vi_src?.Comment);
            }
            else
            {
                // 存在すればだが...

                Append(sb_src, found_vi_src, found_vi_src?.Label, found_vi_src?.Comment);
                Append(sb_dst, found_vi_dst, found_vi_src?.Label, found_vi_src?.Comment);

                // The marker stands for the entries between the first and last, which are not
                // listed.
                sb_src.AppendLine("......");
                sb_dst.AppendLine("......");

                Append(sb_src, last_vi_src, last_vi_src?.Label, last_vi_src?.Comment);
                Append(sb_dst, last_vi_dst, last_vi_src?.Label, last_vi_src?.Comment);
            }

            TX_From.Text = sb_src.ToString();
            TX_To.Text = sb_dst.ToString();
        }
        /// <summary>
        /// Writes the address, then "(" + label resource + ":" + label + ")" and the same form for
        /// the comment, each only when non-empty, then a line break.
        /// </summary>
        protected void Append(StringBuilder sb, IValInfo vi, string label, string comment)
        {
            // A null entry adds nothing at all, not even the line break.
            if (vi == null) return;

            sb.Append(vi.Address);
            if (!string.IsNullOrEmpty(label))
            {
                sb.Append("(");
                sb.Append(Draverio.Common.Properties.Resources.ValElemExcel_Label);
                sb.Append(":");
                sb.Append(label);
                sb.Append(")");
            }
            if (!string.IsNullOrEmpty(comment))
            {
                sb.Append("(");
                sb.Append(Draverio.Common.Properties.Resources.ValElemExcel_Comment);
                sb.Append(":");
                sb.Append(comment);
                sb.Append(")");
            }
            sb.AppendLine();
        }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        public object Title => App.LS["Dialog.ValElem.MoveInfos"];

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

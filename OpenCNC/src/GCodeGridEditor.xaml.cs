/*
 * Shows a program as a flat list of G-code items and writes that list back as text. Load walks the
 * program tree and turns each G or M word in an action group into one item. The other words that
 * follow become that item's arguments. ToGCode prints one line per item. The host editor reads
 * Items directly to build download data, so Items reflects whichever program was loaded last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using Draverio.Common.MotionControls.GCode;


namespace OpenCNC
{
    /// <summary>
    /// GCodeGridEditor.xaml 的交互逻辑
    /// </summary>
    public partial class GCodeGridEditor : UserControl
    {
        /// <summary>
        /// 构建
        /// </summary>
        public GCodeGridEditor()
        {
            InitializeComponent();
            // Each instance gets its own growable collection. The registered default is a
            // zero-length array shared by every instance, which Load could not clear or add to.
            Items = new System.Collections.ObjectModel.ObservableCollection<GCodeItem>();
        }


        #region 属性

        /// <summary>
        /// GCode条目
        /// </summary>
        public IList<GCodeItem> Items
        {
            get { return (IList<GCodeItem>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }
        /// <summary>
        /// GCode条目
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(IList<GCodeItem>), typeof(GCodeGridEditor), new PropertyMetadata(new GCodeItem[0]));


        GCodeContext itemcontext;



        #endregion



        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="prog"></param>
        public void Load(IGProgram prog)
        {
            // Load replaces all items; a null program or a program without a root leaves the list
            // empty.
            Items.Clear();
            itemcontext = new GCodeContext();
            if (prog?.Root != null) LoadGObject(prog.Root);
        }
        /// <summary>
        /// 加载节点
        /// </summary>
        /// <param name="gobj"></param>
        protected void LoadGObject(IGObject gobj)
        {
            // Blocks are walked depth first in index order. The two checks are independent, so an
            // object that is both a block and an action group is handled by both.
            if (gobj is IGBlock)
            {
                var block = (IGBlock)gobj;
                for (int i = 0; i < block.Count; i++) LoadGObject(block[i]);
            }
            if (gobj is IGActionGroup)
            {
                var actgroup = (IGActionGroup)gobj;
                char? indicator;
                int mainindex = 0;
                int subindex = 0;
                // needgorge marks that no G or M word has been seen yet in this group, and words
                // before the first one are copied into the first item. For example, X10 Y5 G1 F100
                // gives one item G1 with X10, Y5 and F100.
                bool needgorge = true;
                GCodeItem lastitem = null;
                for (int i = 0; i < actgroup.Count; i++)
                {
                    var act = actgroup[i];
                    // Null words are skipped, both here and when the leading words are copied.
                    if (act == null) { }
                    else
                    {
                        switch (act.E)
                        {
                            case Enum_GAction.G:
                                indicator = 'G';
                                break;
                            case Enum_GAction.M:
                                indicator = 'M';
                                break;
                            default:
                                indicator = null;
                                break;
                        }
                        if (indicator != null)
                        {
                            if (act.V is IGIntConst)
                            {
                                // An integer constant gives the main index with sub index 0. Any
                                // other constant is split into its integer part and first decimal
                                // digit, so 17.1 gives 17 and 1. A value of any other kind gives
                                // index 0.
                                mainindex = ((IGIntConst)act.V).GetInt();
                                subindex = 0;
                            }
                            else if (act.V is IGConst)
                            {
                                var dv = ((IGConst)act.V).GetDouble();
                                mainindex = (Int32)dv;
                                subindex = ((Int32)(dv * 10)) % 10;
                            }
                            else
                            {
                                mainindex = 0;
                                subindex = 0;
                            }
                            // An item is finished only when the next G or M word starts a new one,
                            // or after the loop. A group with no G or M word adds nothing.
                            if (lastitem != null) Items.Add(lastitem);
                            lastitem = new GCodeItem();
                            lastitem.Type = new GCodeItemType(indicator.Value, mainindex, subindex);
                            lastitem.Args.Clear();
                            if (needgorge && i > 0)
                            {
                                for (int j = 0; j < i; j++)
                                {
                                    var act2 = actgroup[j];
                                    LoadGArgument(lastitem, act2);
                                }
                            }
                            needgorge = false;
                        }
                        else if (lastitem != null) LoadGArgument(lastitem, act);
                    }
                }
                if (lastitem != null) Items.Add(lastitem);

            }
        }
        /// <summary>
        /// 加载参数
        /// </summary>
        /// <param name="item"></param>
        /// <param name="act"></param>
        protected void LoadGArgument(GCodeItem item, IGAction act)
        {
            if (act == null) return;
            // The argument letter is the first letter of the action's enum name in upper case. A
            // value that is not a constant is stored as 0.
            char head = act.E.ToString().ToUpper()[0];
            var val = 0d;
            if (act.V is IGIntConst) val = ((IGIntConst)act.V).GetInt();
            else if (act.V is IGConst) val = ((IGConst)act.V).GetDouble();
            item.Args.Add(new KeyValuePair<Char, Double>(head, val));
        }


        /// <summary>
        /// 导出GCode
        /// </summary>
        /// <returns></returns>
        public String ToGCode()
        {
            var sb = new StringBuilder();
            foreach (var item in Items)
            {
                sb.Append(item.Type.Head);
                // A non-zero sub index follows the number, so G17.1 is saved as G17.1.
                sb.Append(item.Type.Index);
                if (item.Type.SubIndex != 0) sb.Append('.').Append(item.Type.SubIndex);
                sb.Append(" ");
                // Arguments are printed in the order they were stored, each followed by a space,
                // so every line ends with a trailing space.
                foreach (var arg in item.Args)
                {
                    sb.Append(arg.Key);
                    // Values are formatted with the invariant culture, so the decimal separator
                    // is always a period.
                    sb.Append(arg.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    sb.Append(" ");
                }
                sb.AppendLine();
            }
            return sb.ToString();
        }

    }
}

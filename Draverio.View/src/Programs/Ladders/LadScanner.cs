/*
 *  文件名：    LadScanner.cs
 *  功能：      梯形图扫描器
 *  
 *  当前版本：  1.0.0.0
 *  创建时间：  2016-09-15
 *  修改时间：  2016-09-15
 *  
 */

using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.UI.VirStacks;
using Draverio.View.Programs.STLs;
using Draverio.View.Programs.FBDs;

namespace Draverio.View.Programs.Ladders
{
    /// <summary>
    /// 梯形图扫描器
    /// </summary>
    public class LadScanner : ILadScanner, IMVirStackItemProvider, IMVirStackActualSizer
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_lad">程序</param>
        /// <param name="_isout">输出</param>
        public LadScanner(ILad _lad, bool _isout)
        {
            // The scan items are created before Lad is assigned because the Lad setter runs
            // IvChanged, and its Reset writes into laditem, stlitem and fbditem. _lad is
            // dereferenced here for Stl and Fbd, so the constructor needs a non-null program even
            // though the Lad setter itself accepts null.
            laditem = new LadScanItem(Enum_ILadScanItem.ProgramTitle, _lad);
            stlitem = new StlScanItem(Enum_IStlScanItem.ProgramTitle, _lad.Stl);
            fbditem = new FbdScanItem(Enum_IFbdScanItem.ProgramTitle, _lad.Fbd);

            // isout is written to the field directly, so no separate rebuild runs for it. The
            // single rebuild happens when Lad is assigned on the next line, which also hooks the
            // program's events.
            isout = _isout;
            Lad = _lad;
        }



        /// <summary>
        /// 程序
        /// </summary>
        public ILad Lad
        {
            get { return lad; }
            // Assigning moves the event subscriptions from the old program to the new one, then
            // rebuilds cursors and row totals through _SetLad and IvChanged.
            set { _SetLad(value); }
        }



        /// <summary>
        /// 输出
        /// </summary>
        public bool IsOut
        {
            get { return isout; }
            // Changing the output flag rebuilds through IvChanged, because XCount collapses to a
            // single column while the flag is set.
            set { _SetIsOut(value); }
        }



        /// <summary>
        /// 横向单元数
        /// </summary>
        public int XCount
        {
            get
            {
                // In output mode the grid is one column wide whatever the program type.
                if (isout) return 1;

                // The column count follows ProgType. Lad uses the program's own Width, and STL and
                // FBD use the Width of the linked Stl or Fbd object. A null program or any other
                // type gives 0 columns.
                switch (lad?.ProgType)
                {
                    case Enum_ProgramType.Lad:
                        return lad.Width;

                    case Enum_ProgramType.STL:
                        return lad.Stl.Width;

                    case Enum_ProgramType.FBD:
                        return lad.Fbd.Width;
                }
                return 0;
            }
        }



        /// <summary>
        /// 横向延伸长度
        /// </summary>
        public double ExtendWidth { get { return XCount * LadViewItem.UnitWidth; } }



        /// <summary>
        /// 纵向行数
        /// </summary>
        public int YCount { get { return ycount; } }



        /// <summary>
        /// 纵向延伸长度
        /// </summary>
        public double ExtendHeight { get { return extendheight; } }



        /// <summary>
        /// 项目宽度是否一致
        /// </summary>
        public bool IsItemWidthUniform { get { return true; } }



        /// <summary>
        /// 项目高度是否一致
        /// </summary>
        public bool IsItemHeightUniform { get { return false; } }



        /// <summary>
        /// 项目宽度
        /// </summary>
        public double ItemWidth { get { return LadViewItem.UnitWidth; } }



        /// <summary>
        /// 项目高度
        /// </summary>
        public double ItemHeight { get { return System.Math.Min(System.Math.Min(LadViewItem.TitleHeight, LadViewItem.UnitHeight), System.Math.Min(LadViewItem.CommentHeight, LadViewItem.TableHeight)); } }



        /// <summary>
        /// 是否SFC
        /// </summary>
        public bool IsSfc { get { return lad?.Sfc != null; } }



        /// <summary>
        /// 单元
        /// </summary>
        public ISfcUnit SfcUnit
        {
            get { return sfcunit; }
            // When the program has an Sfc, a selected unit limits every row count and walk to its
            // networks, NetStart up to NetStart + NetCount. Setting it rebuilds through IvChanged.
            set { _SetSfcUnit(value); }
        }




        /// <summary>
        /// 设置梯形图
        /// </summary>
        /// <param name="value"></param>
        protected void _SetLad(ILad value)
        {
            // Handlers are detached from the old program before the field is replaced, so events
            // from a program no longer shown cannot shift this scanner's cached heights.
            if (lad != null)
            {
                //断开设置
                lad.RowCommentHeightChanged -= OnLadRowCommentHeightChanged;
                lad.NetActualHeightChanged -= OnLadNetActualHeightChanged;
                lad.PropertyChanging -= OnLadPropertyChanging;
                lad.PropertyChanged -= OnLadPropertyChanged;
                // The Fbd comment-height handler sits on the Fbd object, which can be swapped on
                // its own; OnLadPropertyChanging and OnLadPropertyChanged keep that subscription
                // on the current Fbd.
                if (lad.Fbd != null)
                {
                    lad.Fbd.RowCommentHeightChanged -= OnFbdRowCommentHeightChanged;
                }
            }

            lad = value;

            // These handlers patch extendheight, index_ay and a2i_ay by deltas instead of
            // rescanning. A null program stays unhooked, and Reset and UpdateYCount then return
            // early.
            if (lad != null)
            {
                //连接设置
                lad.RowCommentHeightChanged += OnLadRowCommentHeightChanged;
                lad.NetActualHeightChanged += OnLadNetActualHeightChanged;
                lad.PropertyChanging += OnLadPropertyChanging;
                lad.PropertyChanged += OnLadPropertyChanged;
                if (lad.Fbd != null)
                {
                    lad.Fbd.RowCommentHeightChanged += OnFbdRowCommentHeightChanged;
                }
            }

            // IvChanged runs even for null, so listeners still get a Reset event; with a null
            // program YCount and ExtendHeight keep their earlier values because UpdateYCount
            // returns before clearing them.
            IvChanged();
        }



        /// <summary>
        /// 设置是否输出
        /// </summary>
        /// <param name="value"></param>
        protected void _SetIsOut(bool value)
        {
            isout = value;
            IvChanged();
        }



        /// <summary>
        /// 设置单元
        /// </summary>
        protected void _SetSfcUnit(ISfcUnit value)
        {
            sfcunit = value;
            IvChanged();
        }




        /// <summary>
        /// 梯形图
        /// </summary>
        private ILad lad;

        /// <summary>
        /// 输出
        /// </summary>
        private bool isout;

        /// <summary>
        /// 纵向行数
        /// </summary>
        private int ycount;

        /// <summary>
        /// 纵向延伸高度
        /// </summary>
        private double extendheight;

        /// <summary>
        /// 单元
        /// </summary>
        private ISfcUnit sfcunit;




        /// <summary>
        /// 创建视图
        /// </summary>
        /// <returns></returns>
        public UIElement CreateView()
        {
            // Views come from LadViewItem.Create and are handed back through DisposeView to
            // LadViewItem.Dispose. The output flag is copied onto the view at creation time.
            LadViewItem ret = LadViewItem.Create();
            ret.IsOut = IsOut;
            return ret;
        }



        /// <summary>
        /// 销毁视图
        /// </summary>
        /// <param name="ue"></param>
        public void DisposeView(UIElement ue)
        {
            // Elements that are not LadViewItem instances are ignored rather than passed to
            // LadViewItem.Dispose.
            if (!(ue is LadViewItem))
            {
                return;
            }
            LadViewItem.Dispose((LadViewItem)ue);
        }



        /// <summary>
        /// 通知视图
        /// </summary>
        /// <param name="ue"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void NotifyView(UIElement ue, int x, int y)
        {
        }



        /// <summary>
        /// 索引
        /// </summary>
        private int index;

        /// <summary>
        /// 索引累计高度
        /// </summary>
        private double index_ay;

        /// <summary>
        /// 梯形图扫描项目
        /// </summary>
        private LadScanItem laditem;

        /// <summary>
        /// 语句表扫描项目
        /// </summary>
        private StlScanItem stlitem;

        /// <summary>
        /// 功能图扫描项目
        /// </summary>
        private FbdScanItem fbditem;



        /// <summary>
        /// 重置
        /// </summary>
        public void Reset()
        {
            // Rewinds both cursors to the top of the program. The row cursor is index, index_ay
            // and the three scan items, used by GetItem and GetTop. The pixel cursor is a2i_ni,
            // a2i_iy and a2i_ay, used by GetIndexOfY. With a null program nothing is touched.
            if (Lad == null) return;
            index = 0;
            index_ay = 0.0;
            a2i_iy = 0;
            a2i_ni = 0;
            a2i_ay = 0.0;

            // All three scan items are rewound together, so each starts from the same place
            // whichever form GetItem later walks.
            laditem.Lad = Lad;
            laditem.Net = null;
            laditem.Y = 0;
            laditem.YI = 0;

            stlitem.Stl = Lad.Stl;
            stlitem.StlNet = null;
            stlitem.Y = 0;
            stlitem.YI = 0;

            fbditem.Fbd = Lad.Fbd;
            fbditem.FbdNet = null;
            fbditem.Y = 0;
            fbditem.YI = 0;

            // When the program title is shown, row 0 is that title. The row cursor sits on it, and
            // the pixel cursor starts just after it, at row 1 with a2i_ay equal to the title's
            // ActualHeight.
            if ((Lad.ShowMode & Enum_ShowMode.ProgramTitle) != Enum_ShowMode.None)
            {
                laditem.E = Enum_ILadScanItem.ProgramTitle;
                stlitem.E = Enum_IStlScanItem.ProgramTitle;
                fbditem.E = Enum_IFbdScanItem.ProgramTitle;

                a2i_iy++;
                a2i_ay += Lad.ActualHeight;
                return;
            }

            // Without a title row, row 0 is the first title row of the first network. That network
            // is SfcUnit.NetStart when an SFC unit is selected and 0 otherwise. The STL and FBD
            // items take the nets linked from that Lad network.
            if (Lad.Count > 0)
            {
                laditem.E = Enum_ILadScanItem.NetworkTitle;
                stlitem.E = Enum_IStlScanItem.NetworkTitle;
                fbditem.E = Enum_IFbdScanItem.NetworkTitle;

                if (IsSfc && SfcUnit != null)
                {
                    laditem.Net = Lad[SfcUnit.NetStart];
                }
                else
                {
                    laditem.Net = Lad[0];
                }

                // If the indexer yields null, StlNet and FbdNet stay null, and GetStlItem or
                // GetFbdItem return null once their walk reaches the NetworkTitle state.
                if (laditem.Net != null)
                {
                    stlitem.StlNet = laditem.Net.StlNet;
                    fbditem.FbdNet = laditem.Net.FbdNet;
                }
            }
            else
            {
                // With no networks there is nothing to point at, so the items stay in ProgramTitle
                // state even though no title row is shown.
                laditem.E = Enum_ILadScanItem.ProgramTitle;
                stlitem.E = Enum_IStlScanItem.ProgramTitle;
                fbditem.E = Enum_IFbdScanItem.ProgramTitle;
            }
        }



        /// <summary>
        /// 更新纵向行数
        /// </summary>
        public void UpdateYCount()
        {
            // Recomputes YCount and ExtendHeight from scratch by summing each shown network's rows
            // (_GetYCount) and pixels (_GetActualHeight). The event handlers later patch
            // extendheight by deltas, so both paths must follow the same layout rules. A null
            // program keeps the old totals.
            if (Lad == null) return;
            ycount = 0;
            extendheight = 0;

            if ((Lad.ShowMode & Enum_ShowMode.ProgramTitle) != Enum_ShowMode.None)
            {
                ycount++;
                extendheight += Lad.ActualHeight;
            }

            // For an SFC program only the selected unit's networks count. With no unit selected,
            // only the program title row remains, if it is shown.
            if (IsSfc)
            {
                if (SfcUnit != null)
                {
                    // The same index j is used on Lad, Lad.Stl and Lad.Fbd, so net j of each form
                    // is treated as the same network. Only the form matching ProgType adds to the
                    // totals.
                    for (int j = SfcUnit.NetStart; j < SfcUnit.NetStart + SfcUnit.NetCount; j++)
                    {
                        if (Lad.ProgType == Enum_ProgramType.Lad)
                        {
                            ycount += _GetYCount(Lad[j]);
                            extendheight += _GetActualHeight(Lad[j]);
                        }
                        if (Lad.ProgType == Enum_ProgramType.FBD)
                        {
                            ycount += _GetYCount(Lad.Fbd[j]);
                            extendheight += _GetActualHeight(Lad.Fbd[j]);
                        }
                        if (Lad.ProgType == Enum_ProgramType.STL)
                        {
                            ycount += _GetYCount(Lad.Stl[j]);
                            extendheight += _GetActualHeight(Lad.Stl[j]);
                        }
                    }
                }
            }
            else
            {
                // Outside SFC the loop runs to Lad.Count for every form, so the STL and FBD lists
                // are read with the program's network count.
                for (int j = 0; j < Lad.Count; j++)
                {
                    if (Lad.ProgType == Enum_ProgramType.Lad)
                    {
                        ycount += _GetYCount(Lad[j]);
                        extendheight += _GetActualHeight(Lad[j]);
                    }
                    if (Lad.ProgType == Enum_ProgramType.FBD)
                    {
                        ycount += _GetYCount(Lad.Fbd[j]);
                        extendheight += _GetActualHeight(Lad.Fbd[j]);
                    }
                    if (Lad.ProgType == Enum_ProgramType.STL)
                    {
                        ycount += _GetYCount(Lad.Stl[j]);
                        extendheight += _GetActualHeight(Lad.Stl[j]);
                    }
                }
            }
        }



        /// <summary>
        /// 获得网络纵向行数
        /// </summary>
        protected int _GetYCount(ILadNet net)
        {
            // Row layout of one Lad network. First come its title rows. If it is expanded, they
            // are followed either by one placeholder row when its type differs from the program's,
            // or by three unit rows per row of Height, a comment row per row when comments are
            // shown, one more row, and the table rows. Example: 2 comment lines, Height 2,
            // comments and table on, TableCount 3 gives 2 + 6 + 2 + 1 + 4 = 15.
            if (net == null) return 0;

            int num = 1;

            // A network without comment lines still gets one title row; with n lines it gets n
            // rows.
            if (net.CommentLines.Count > 0)
            {
                num--;
                num += net.CommentLines.Count;
            }

            // A collapsed network shows only its title rows.
            if (!net.IsExpand)
            {
                return num;
            }
            // A network of another type gets one extra row after its title, which GetLadItem
            // reports as NoneConv.
            if (net.ProgType != lad.ProgType)
            {
                return num + 1;
            }

            num += net.Height * 3;

            if ((Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
            {
                num += net.Height;
            }

            // This single row lies between the unit block and the table; _GetRowID reports it as
            // Unit with Y equal to net.Count.
            num++;

            // A shown, non-empty table adds TableCount + 1 rows, one more than its entry count.
            if ((Lad.ShowMode & Enum_ShowMode.Table) != Enum_ShowMode.None && net.TableCount > 0)
            {
                num += net.TableCount + 1;
            }
            return num;
        }



        /// <summary>
        /// 获得网络纵向行数
        /// </summary>
        protected int _GetYCount(IStlNet net)
        {
            // Same layout as the Lad overload, but each STL row takes one grid row instead of
            // three. The title lines, expand flag, type and table count are read from the linked
            // LadNet. Example: no comment lines, Height 3, comments on, table off gives 1 + 3 + 3
            // + 1 = 8.
            if (net == null) return 0;

            ILadNet ln = net.LadNet;

            int num = 1;

            if (ln.CommentLines.Count > 0)
            {
                num--;
                num += ln.CommentLines.Count;
            }

            if (!ln.IsExpand)
            {
                return num;
            }
            if (net.LadNet.ProgType != lad.ProgType)
            {
                return num + 1;
            }

            num += net.Height;

            if ((Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
            {
                num += net.Height;
            }

            num++;

            if ((Lad.ShowMode & Enum_ShowMode.Table) != Enum_ShowMode.None && net.LadNet.TableCount > 0)
            {
                num += net.LadNet.TableCount + 1;
            }
            return num;
        }



        /// <summary>
        /// 获得网络纵向行数
        /// </summary>
        protected int _GetYCount(IFbdNet net)
        {
            // Same layout as the STL overload, using the FBD net's Height and its linked LadNet.
            if (net == null) return 0;

            ILadNet ln = net.LadNet;

            int num = 1;

            if (ln.CommentLines.Count > 0)
            {
                num--;
                num += ln.CommentLines.Count;
            }

            if (!ln.IsExpand)
            {
                return num;
            }
            if (net.LadNet.ProgType != lad.ProgType)
            {
                return num + 1;
            }

            num += net.Height;

            if ((Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
            {
                num += net.Height;
            }

            num++;

            if ((Lad.ShowMode & Enum_ShowMode.Table) != Enum_ShowMode.None && net.LadNet.TableCount > 0)
            {
                num += net.LadNet.TableCount + 1;
            }
            return num;
        }



        /// <summary>
        /// 获得网络实际高度
        /// </summary>
        protected double _GetActualHeight(ILadNet net)
        {
            // Pixel counterpart of _GetYCount. It starts from the network's ActualHeight, which
            // covers the title rows, and adds the same blocks measured in UnitHeight, comment
            // heights and TableHeight.
            if (net == null) return 0.0;

            double ret = net.ActualHeight;
            if (!net.IsExpand)
            {
                return ret;
            }
            // A network of another type adds one UnitHeight for its placeholder row after the
            // title.
            if (net.ProgType != lad.ProgType)
            {
                return ret + LadViewItem.UnitHeight;
            }

            ret += net.Height * LadViewItem.UnitHeight * 3;

            // Each comment row counts as UnitHeight by default, and rows whose comment has been
            // measured swap that default for their measured height. Example: Height 4, UnitHeight
            // 20 and two measured rows totalling 70 give 80 - 40 + 70 = 110.
            if ((Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
            {
                ret += net.Height * LadViewItem.UnitHeight;

                ret -= net.RowCommentMeasuredCount * LadViewItem.UnitHeight;
                ret += net.RowCommentMeasuredHeight;
            }

            ret += LadViewItem.UnitHeight;

            // The table adds TableMargin above and below plus TableCount + 1 rows of TableHeight.
            if ((Lad.ShowMode & Enum_ShowMode.Table) != Enum_ShowMode.None && net.TableCount > 0)
            {
                ret += LadViewItem.TableMargin * 2;
                ret += LadViewItem.TableHeight * (net.TableCount + 1);
            }
            return ret;
        }



        /// <summary>
        /// 获得网络实际高度
        /// </summary>
        protected double _GetActualHeight(IStlNet net)
        {
            // Same sum as the Lad overload with one UnitHeight per STL row. Every comment row
            // counts as UnitHeight and the table has no margin, matching _GetRowTop(IStlNet) and
            // GetHeight, which also use fixed heights for STL comment rows.
            if (net == null) return 0.0;

            ILadNet ln = net.LadNet;

            double ret = ln.ActualHeight;
            if (!ln.IsExpand)
            {
                return ret;
            }
            if (net.LadNet.ProgType != lad.ProgType)
            {
                return ret + LadViewItem.UnitHeight;
            }

            ret += net.Height * LadViewItem.UnitHeight;

            if ((Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
            {
                ret += net.Height * LadViewItem.UnitHeight;
            }

            ret += LadViewItem.UnitHeight;

            if ((Lad.ShowMode & Enum_ShowMode.Table) != Enum_ShowMode.None && net.LadNet.TableCount > 0)
            {
                ret += LadViewItem.TableHeight * (ln.TableCount + 1);
            }
            return ret;
        }



        /// <summary>
        /// 获得网络实际高度
        /// </summary>
        protected double _GetActualHeight(IFbdNet net)
        {
            // Like the STL sum, but as in the Lad overload, measured row comment heights replace
            // the defaults. The table has no margin here.
            if (net == null) return 0.0;

            ILadNet ln = net.LadNet;

            double ret = ln.ActualHeight;
            if (!ln.IsExpand)
            {
                return ret;
            }
            if (net.LadNet.ProgType != lad.ProgType)
            {
                return ret + LadViewItem.UnitHeight;
            }

            ret += net.Height * LadViewItem.UnitHeight;

            if ((Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
            {
                ret += net.Height * LadViewItem.UnitHeight;

                ret -= net.RowCommentMeasuredCount * LadViewItem.UnitHeight;
                ret += net.RowCommentMeasuredHeight;
            }

            ret += LadViewItem.UnitHeight;

            if ((Lad.ShowMode & Enum_ShowMode.Table) != Enum_ShowMode.None && net.LadNet.TableCount > 0)
            {
                ret += LadViewItem.TableHeight * (ln.TableCount + 1);
            }
            return ret;
        }



        /// <summary>
        /// 获得行号
        /// </summary>
        protected int _GetRowID(ILadNet net, int offset, out Enum_ILadScanItem e, out int yi)
        {
            // Maps a row offset inside one network, where 0 is its first title row, to a row kind,
            // a row number and a sub-row. The offset is expected to lie within the rows _GetYCount
            // counts for that network. A null network maps to Unit row 0.
            if (net == null)
            {
                e = Enum_ILadScanItem.Unit;
                yi = 0;
                return 0;
            }

            // num is the number of title rows: one per comment line, and at least one.
            int num = 1;
            if (net.CommentLines.Count > 0)
            {
                num = net.CommentLines.Count;
            }

            // Offsets inside the title give NetworkTitle, with yi naming the comment line.
            if (offset < num)
            {
                e = Enum_ILadScanItem.NetworkTitle;
                yi = offset;
                return 0;
            }

            // k is the height of one logical row in grid rows: three unit rows, plus its comment
            // row when comments are shown.
            int k = 3;
            if ((Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
            {
                k++;
            }
            // Example with one title row and k 4: offset 7 gives ret 1 and yi 2, the third unit
            // row of row 1, while offset 8 gives ret 1 and yi 3, which is row 1's comment.
            int ret = (offset - num) / k;
            yi = (offset - num) % k;

            // The single row right after the last block (ret equal to net.Count and yi 0) is
            // reported as Unit with Y = net.Count.
            if (ret < net.Count || (ret == net.Count && yi == 0))
            {
                e = yi < 3 ? Enum_ILadScanItem.Unit : Enum_ILadScanItem.Comment;
                return ret;
            }

            // Anything past that row is table. With one title row, Count 2 and k 4, offset 10
            // gives Y -1 and offset 11 gives Y 0, so the first table row carries -1 and GetY adds
            // the same Y back.
            e = Enum_ILadScanItem.Table;
            ret = offset - 2 - num - net.Count * k;
            yi = 0;
            return ret;
        }



        /// <summary>
        /// 获得行号
        /// </summary>
        protected int _GetRowID(IStlNet net, int offset, out Enum_IStlScanItem e, out int yi)
        {
            // Same mapping with one grid row per STL row (k is 1, or 2 with comments). yi only
            // chooses Unit (0) or Comment (1) and is then cleared. Example: one title row, Height
            // 3, k 2: offset 7 is the single row after the block (Unit, Y 3), and offset 8 is the
            // first table row with Y -1.
            if (net == null)
            {
                e = Enum_IStlScanItem.Unit;
                yi = 0;
                return 0;
            }

            int num = 1;
            if (net.LadNet.CommentLines.Count > 0)
            {
                num = net.LadNet.CommentLines.Count;
            }

            if (offset < num)
            {
                e = Enum_IStlScanItem.NetworkTitle;
                yi = offset;
                return 0;
            }

            int k = 1;
            if ((Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
            {
                k++;
            }
            int ret = (offset - num) / k;
            yi = (offset - num) % k;

            if (ret < net.Height || (ret == net.Height && yi == 0))
            {
                e = yi == 0 ? Enum_IStlScanItem.Unit : Enum_IStlScanItem.Comment;
                yi = 0;
                return ret;
            }

            e = Enum_IStlScanItem.Table;
            yi = 0;
            return offset - 2 - num - net.Height * k;
        }



        /// <summary>
        /// 获得行号
        /// </summary>
        protected int _GetRowID(IFbdNet net, int offset, out Enum_IFbdScanItem e, out int yi)
        {
            // Same mapping as the STL overload, using the FBD net's Height.
            if (net == null)
            {
                e = Enum_IFbdScanItem.Unit;
                yi = 0;
                return 0;
            }

            int num = 1;
            if (net.LadNet.CommentLines.Count > 0)
            {
                num = net.LadNet.CommentLines.Count;
            }

            if (offset < num)
            {
                e = Enum_IFbdScanItem.NetworkTitle;
                yi = offset;
                return 0;
            }

            int k = 1;
            if ((Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
            {
                k++;
            }
            int ret = (offset - num) / k;
            yi = (offset - num) % k;

            if (ret < net.Height || (ret == net.Height && yi == 0))
            {
                e = yi == 0 ? Enum_IFbdScanItem.Unit : Enum_IFbdScanItem.Comment;
                yi = 0;
                return ret;
            }

            e = Enum_IFbdScanItem.Table;
            yi = 0;
            return offset - 2 - num - net.Height * k;
        }



        /// <summary>
        /// 获得行顶部
        /// </summary>
        protected double _GetRowTop(ILadNet net, Enum_ILadScanItem e, int y, int yi)
        {
            // Returns a row's pixel offset from the top of its network, the pixel form of
            // _GetRowID. GetLadItem adds it to the network's top when landing and subtracts it
            // when rewinding, so both calls must pass the same E, y and yi.
            if (net == null) return 0.0;

            // The first switch measures from the end of the title (ActualHeight) to the start of
            // logical row y, or to the end of the whole unit block for table rows.
            double ret = net.ActualHeight;
            switch (e)
            {
                case Enum_ILadScanItem.Unit:
                case Enum_ILadScanItem.Comment:
                    {
                        ret += y * LadViewItem.UnitHeight * 3;
                        if ((Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
                        {
                            // Comment rows above row y use their measured height when
                            // TryGetCommentHeight returns one and UnitHeight otherwise; null rows
                            // add nothing.
                            for (int i = 0; i < y; i++)
                            {
                                ILadRow lr = net[i];
                                if (lr != null)
                                {
                                    ret += lr.TryGetCommentHeight() ?? LadViewItem.UnitHeight;
                                }
                            }
                        }
                        break;
                    }

                case Enum_ILadScanItem.Table:
                    {
                        ret += net.Height * LadViewItem.UnitHeight * 3;

                        if ((Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
                        {
                            ret += net.Height * LadViewItem.UnitHeight;

                            ret -= net.RowCommentMeasuredCount * LadViewItem.UnitHeight;
                            ret += net.RowCommentMeasuredHeight;
                        }

                        break;
                    }
            }

            // The second switch adds the offset inside the row. Title rows remove the title height
            // again and add the first yi comment line heights, unit sub-rows add yi UnitHeights, a
            // comment row skips three unit rows, and table rows add y TableHeights. Example:
            // ActualHeight 30, UnitHeight 20, default comments, Unit y 1 yi 2 gives 30 + 60 + 20 +
            // 40 = 150.
            switch (e)
            {
                case Enum_ILadScanItem.NetworkTitle:
                    {
                        ret -= net.ActualHeight;
                        for (int i = 0; i < yi && i < net.CommentLineHeights.Count; i++)
                        {
                            ret += net.CommentLineHeights[i];
                        }
                        break;
                    }

                case Enum_ILadScanItem.Unit:
                    {
                        ret += yi * LadViewItem.UnitHeight;
                        break;
                    }

                case Enum_ILadScanItem.Comment:
                    {
                        ret += 3.0 * LadViewItem.UnitHeight;
                        break;
                    }

                case Enum_ILadScanItem.Table:
                    {
                        ret += y * LadViewItem.TableHeight;
                        break;
                    }
            }
            return ret;
        }



        /// <summary>
        /// 获得行顶部
        /// </summary>
        protected double _GetRowTop(IStlNet net, Enum_IStlScanItem e, int y, int yi)
        {
            // Same as the Lad overload, with one UnitHeight per STL row and every comment row at
            // UnitHeight. Unit rows need no inner offset. Example: ActualHeight 30, UnitHeight 20,
            // comments on, Comment row y 2 gives 30 + 40 + 40 + 20 = 130.
            if (net == null) return 0.0;

            double ret = net.LadNet.ActualHeight;
            switch (e)
            {
                case Enum_IStlScanItem.Unit:
                case Enum_IStlScanItem.Comment:
                    {
                        ret += y * LadViewItem.UnitHeight;
                        if ((Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
                        {
                            ret += y * LadViewItem.UnitHeight;
                        }
                        break;
                    }

                case Enum_IStlScanItem.Table:
                    {
                        ret += net.Height * LadViewItem.UnitHeight;

                        if ((Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
                        {
                            ret += net.Height * LadViewItem.UnitHeight;
                        }

                        break;
                    }
            }

            switch (e)
            {
                case Enum_IStlScanItem.NetworkTitle:
                    {
                        ret -= net.LadNet.ActualHeight;
                        for (int i = 0; i < yi && i < net.LadNet.CommentLineHeights.Count; i++)
                        {
                            ret += net.LadNet.CommentLineHeights[i];
                        }
                        break;
                    }

                case Enum_IStlScanItem.Comment:
                    {
                        ret += LadViewItem.UnitHeight;
                        break;
                    }

                case Enum_IStlScanItem.Table:
                    {
                        ret += y * LadViewItem.TableHeight;
                        break;
                    }
            }
            return ret;
        }



        /// <summary>
        /// 获得行顶部
        /// </summary>
        protected double _GetRowTop(IFbdNet net, Enum_IFbdScanItem e, int y, int yi)
        {
            // Same as the STL overload, but comment rows above y use TryGetCommentHeight with
            // UnitHeight as the fallback, and the table case uses the measured adjustment, as in
            // the Lad overload.
            if (net == null) return 0.0;

            double ret = net.LadNet.ActualHeight;
            switch (e)
            {
                case Enum_IFbdScanItem.Unit:
                case Enum_IFbdScanItem.Comment:
                    {
                        ret += y * LadViewItem.UnitHeight;
                        if ((Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
                        {
                            for (int i = 0; i < y; i++)
                            {
                                IFbdRow lr = net[i];
                                if (lr != null)
                                {
                                    ret += lr.TryGetCommentHeight() ?? LadViewItem.UnitHeight;
                                }
                            }
                        }
                        break;
                    }

                case Enum_IFbdScanItem.Table:
                    {
                        ret += net.Height * LadViewItem.UnitHeight;

                        if ((Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
                        {
                            ret += net.Height * LadViewItem.UnitHeight;

                            ret -= net.RowCommentMeasuredCount * LadViewItem.UnitHeight;
                            ret += net.RowCommentMeasuredHeight;
                        }

                        break;
                    }
            }

            switch (e)
            {
                case Enum_IFbdScanItem.NetworkTitle:
                    {
                        ret -= net.LadNet.ActualHeight;
                        for (int i = 0; i < yi && i < net.LadNet.CommentLineHeights.Count; i++)
                        {
                            ret += net.LadNet.CommentLineHeights[i];
                        }
                        break;
                    }

                case Enum_IFbdScanItem.Comment:
                    {
                        ret += LadViewItem.UnitHeight;
                        break;
                    }
                case Enum_IFbdScanItem.Table:
                    {
                        ret += y * LadViewItem.TableHeight;
                        break;
                    }
            }
            return ret;
        }



        /// <summary>
        /// 获得项目
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public object GetItem(int x, int y)
        {
            // Dispatches on ProgType. Each call moves the row cursor of that form, so GetTop and
            // GetHeight, which call it, reposition the cursor too.
            if (Lad == null) return null;
            if (Lad.ProgType == Enum_ProgramType.Lad)
            {
                return GetLadItem(x, y);
            }
            if (Lad.ProgType == Enum_ProgramType.STL)
            {
                return GetStlItem(x, y);
            }
            if (Lad.ProgType == Enum_ProgramType.FBD)
            {
                return GetFbdItem(x, y);
            }
            return null;
        }



        /// <summary>
        /// 获得项目
        /// </summary>
        /// <returns></returns>
        public ILadScanItem GetLadItem(int x, int y)
        {
            // Finds row y by walking a cursor from its last position rather than from the top, so
            // nearby requests take few steps. index is the cursor's row, index_ay its pixel top,
            // and laditem its kind, network, row and sub-row. Each step moves to a neighbouring
            // network or lands on the target, and any non-title state is first rewound to its
            // network's first title row. Exceptions give null.
            try
            {
                if (Lad == null)
                {
                    return null;
                }

                // Out-of-range coordinates give null without moving the cursor.
                if (x < 0 || x >= XCount)
                {
                    return null;
                }
                if (y < 0 || y >= YCount)
                {
                    return null;
                }

                int c = 0;

                // Network bounds come from the SFC unit only when the program has an Sfc and a
                // unit is set.
                ISfcUnit su = IsSfc ? SfcUnit : null;

                int i = 0;
                // The step limit is at least 100 and grows with the network count. If the limit is
                // reached before index equals y, the loop ends and the item at the cursor's
                // current place is returned.
                int mMAX_TEST_COUNT = System.Math.Max(100, Lad.Count + 10);

                for (; index != y && i++ <= mMAX_TEST_COUNT;)
                {
                    if (index < 0 || index >= YCount)
                    {
                        return null;
                    }

                    // dis is the number of title rows of the cursor's network, needed to rewind
                    // from inside the network to its first row.
                    int dis = 1;
                    if (laditem.Net != null)
                    {
                        if (laditem.Net.CommentLines.Count > 0)
                        {
                            dis = laditem.Net.CommentLines.Count;
                        }
                    }

                    switch (laditem.E)
                    {
                        // Leaving the program title moves to the first title row of the first
                        // network (NetStart under SFC) and adds the title's height.
                        case Enum_ILadScanItem.ProgramTitle:
                            {
                                index++;
                                index_ay += Lad.ActualHeight;

                                if (su != null)
                                {
                                    laditem.E = Enum_ILadScanItem.NetworkTitle;
                                    laditem.Net = Lad[su.NetStart];
                                    laditem.YI = 0;
                                }
                                else
                                {
                                    laditem.E = Enum_ILadScanItem.NetworkTitle;
                                    laditem.Net = Lad[0];
                                    laditem.YI = 0;
                                }

                                break;
                            }
                        case Enum_ILadScanItem.NetworkTitle:
                            {
                                if (laditem.Net == null)
                                {
                                    return null;
                                }

                                // The cursor may sit on a later title line. Subtracting YI rows
                                // and those lines' heights puts it back on the network's first
                                // row, so index and index_ay describe the network's top.
                                if (laditem.YI > 0)
                                {
                                    for (int p = 0; p < laditem.YI && p < laditem.Net.CommentLineHeights.Count; p++)
                                    {
                                        index_ay -= laditem.Net.CommentLineHeights[p];
                                    }
                                    index -= laditem.YI;
                                    laditem.YI = 0;
                                }

                                // c is the full row count of the current network, so its rows run
                                // from index to index + c - 1.
                                c = _GetYCount(laditem.Net);

                                if (index > y)
                                {
                                    // A target above this network steps back one network, or onto
                                    // the program title when this is the first network of the
                                    // range, and the loop repeats.
                                    if (su != null)
                                    {
                                        if (laditem.Net.ID <= su.NetStart)
                                        {
                                            index -= 1;
                                            index_ay -= Lad.ActualHeight;

                                            laditem.E = Enum_ILadScanItem.ProgramTitle;
                                            laditem.Net = null;
                                            laditem.YI = 0;
                                        }
                                        else
                                        {
                                            ILadNet ln = Lad[laditem.Net.ID - 1];
                                            if (ln == null)
                                            {
                                                return null;
                                            }

                                            index -= _GetYCount(ln);
                                            index_ay -= _GetActualHeight(ln);

                                            laditem.Net = ln;
                                            laditem.YI = 0;
                                        }
                                    }
                                    else
                                    {
                                        if (laditem.Net.ID == 0)
                                        {
                                            index -= 1;
                                            index_ay -= Lad.ActualHeight;

                                            laditem.E = Enum_ILadScanItem.ProgramTitle;
                                            laditem.Net = null;
                                            laditem.YI = 0;
                                        }
                                        else
                                        {
                                            ILadNet ln = Lad[laditem.Net.ID - 1];
                                            if (ln == null)
                                            {
                                                return null;
                                            }

                                            index -= _GetYCount(ln);
                                            index_ay -= _GetActualHeight(ln);

                                            laditem.Net = ln;
                                            laditem.YI = 0;
                                        }
                                    }
                                }
                                else if (index + c <= y)
                                {
                                    // The target lies past this network, so the cursor advances by
                                    // the network's whole row count and height. Running off the
                                    // last network of the range gives null.
                                    if (su != null)
                                    {
                                        if (laditem.Net.ID + 1 >= su.NetStart + su.NetCount)
                                        {
                                            return null;
                                        }
                                    }
                                    else
                                    {
                                        if (laditem.Net.ID + 1 >= Lad.Count)
                                        {
                                            return null;
                                        }
                                    }

                                    ILadNet ln = Lad[laditem.Net.ID + 1];
                                    if (ln == null)
                                    {
                                        return null;
                                    }

                                    index += c;
                                    index_ay += _GetActualHeight(laditem.Net);

                                    laditem.Net = ln;
                                    laditem.YI = 0;
                                }
                                else if (laditem.Net.ProgType != lad.ProgType && y == index + dis)
                                {
                                    // For a network of another type, the row right after the title
                                    // is the placeholder. Targeting it yields NoneConv with
                                    // index_ay moved past the title.
                                    index += dis;
                                    index_ay += laditem.Net.ActualHeight;

                                    laditem.E = Enum_ILadScanItem.NoneConv;
                                    laditem.Y = 0;
                                    laditem.YI = 0;
                                }
                                else
                                {
                                    // Otherwise the target lies inside this network. _GetRowID
                                    // decodes the offset y - index, the cursor jumps straight to
                                    // y, and _GetRowTop turns the decoded row into pixels.
                                    // Example: one title row, k 4, index 1 and y 9 give offset 8,
                                    // a Comment row with Y 1.
                                    int yi1;
                                    Enum_ILadScanItem e1;
                                    c = _GetRowID(laditem.Net, y - index, out e1, out yi1);
                                    laditem.E = e1;
                                    laditem.Y = c;
                                    laditem.YI = yi1;

                                    index = y;

                                    index_ay += _GetRowTop(laditem.Net, laditem.E, laditem.Y, laditem.YI);
                                }
                                break;
                            }

                        case Enum_ILadScanItem.Unit:
                        case Enum_ILadScanItem.Comment:
                            {
                                // Rewinds from a unit or comment row to the network's first title
                                // row; a Comment row carries YI 3, so the same sum covers it.
                                // Example: dis 1, comments on, Unit Y 1 YI 2 gives 1*3 + 2 + 1,
                                // then 1 more, for 7 rows back.
                                index -= laditem.Y * 3 + laditem.YI + dis;

                                if ((Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
                                {
                                    index -= laditem.Y;
                                }

                                // Subtracting the same _GetRowTop value that was added on arrival
                                // restores index_ay to the network's top.
                                index_ay -= _GetRowTop(laditem.Net, laditem.E, laditem.Y, laditem.YI);

                                laditem.E = Enum_ILadScanItem.NetworkTitle;
                                laditem.Y = 0;
                                laditem.YI = 0;
                                break;
                            }

                        case Enum_ILadScanItem.Table:
                            {
                                // Rewinds from a table row by the title rows, the unit and comment
                                // block, the single row after it and Y. With Y -1 for the first
                                // table row this equals the offset _GetRowID decoded.
                                index -= laditem.Net.Count * 3 + 1 + dis;

                                if ((Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
                                {
                                    index -= laditem.Net.Count;
                                }

                                index -= 1;
                                index -= laditem.Y;

                                index_ay -= _GetRowTop(laditem.Net, laditem.E, laditem.Y, laditem.YI);

                                laditem.E = Enum_ILadScanItem.NetworkTitle;
                                laditem.Y = 0;
                                laditem.YI = 0;
                                break;
                            }

                        case Enum_ILadScanItem.NoneConv:
                            {
                                // The placeholder row is dis rows and one title height below the
                                // network's top, so both are undone.
                                index -= dis;
                                index_ay -= laditem.Net.ActualHeight;

                                laditem.E = Enum_ILadScanItem.NetworkTitle;
                                laditem.Y = 0;
                                laditem.YI = 0;
                                break;
                            }

                        // Any other kind stops the walk with null.
                        default:
                            return null;
                    }
                }

                // X plays no part in the walk; it is written onto the cursor item just before its
                // clone is returned.
                laditem.X = x;
                return laditem.Clone();
            }
            catch (System.Exception)
            {
            }
            return null;
        }



        /// <summary>
        /// 获得项目
        /// </summary>
        /// <returns></returns>
        public IStlScanItem GetStlItem(int x, int y)
        {
            // Same cursor walk as GetLadItem over the STL form, using rd grid rows per STL row (2
            // when comments are shown). Neighbouring nets are reached through Lad[ID ± 1].StlNet,
            // so STL nets are located through the Lad network with the same ID.
            try
            {
                if (Lad == null)
                {
                    return null;
                }
                if (Lad.Stl == null)
                {
                    return null;
                }

                if (x < 0 || x >= XCount)
                {
                    return null;
                }
                if (y < 0 || y >= YCount)
                {
                    return null;
                }

                int rd = 1;
                int c = 0;

                ISfcUnit su = IsSfc ? SfcUnit : null;

                int i = 0;
                int mMAX_TEST_COUNT = System.Math.Max(100, Lad.Count + 10);

                // rd matches k in _GetRowID(IStlNet): one row per STL row, plus its comment row
                // when comments are shown.
                if ((Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
                {
                    rd++;
                }

                for (; index != y && ++i <= mMAX_TEST_COUNT;)
                {
                    int dis = 1;
                    if (stlitem.StlNet?.LadNet != null)
                    {
                        if (stlitem.StlNet.LadNet.CommentLines.Count > 0)
                        {
                            dis = stlitem.StlNet.LadNet.CommentLines.Count;
                        }
                    }

                    switch (stlitem.E)
                    {
                        case Enum_IStlScanItem.ProgramTitle:
                            {
                                index++;
                                index_ay += Lad.ActualHeight;

                                if (su != null)
                                {
                                    stlitem.E = Enum_IStlScanItem.NetworkTitle;
                                    stlitem.StlNet = Lad.Stl[su.NetStart];
                                }
                                else
                                {
                                    stlitem.E = Enum_IStlScanItem.NetworkTitle;
                                    stlitem.StlNet = Lad.Stl[0];
                                }

                                break;
                            }
                        case Enum_IStlScanItem.NetworkTitle:
                            {
                                if (stlitem.StlNet == null)
                                {
                                    return null;
                                }

                                // As in the Lad walk, a cursor on a later title line is first
                                // moved back to the network's first row.
                                if (stlitem.YI > 0)
                                {
                                    for (int p = 0; p < stlitem.YI && p < stlitem.StlNet.LadNet.CommentLineHeights.Count; p++)
                                    {
                                        index_ay -= stlitem.StlNet.LadNet.CommentLineHeights[p];
                                    }
                                    index -= stlitem.YI;
                                    stlitem.YI = 0;
                                }

                                c = _GetYCount(stlitem.StlNet);

                                if (index > y)
                                {
                                    if (su != null)
                                    {
                                        if (stlitem.StlNet.ID <= su.NetStart)
                                        {
                                            index -= 1;
                                            index_ay -= Lad.ActualHeight;

                                            stlitem.E = Enum_IStlScanItem.ProgramTitle;
                                            stlitem.StlNet = null;
                                        }
                                        else
                                        {
                                            // The previous STL net is found through the Lad
                                            // network with the preceding ID, and its rows and
                                            // height are removed from the cursor.
                                            ILadNet ln = Lad[stlitem.StlNet.ID - 1];

                                            index -= _GetYCount(ln.StlNet);
                                            index_ay -= _GetActualHeight(ln.StlNet);

                                            stlitem.StlNet = ln.StlNet;
                                        }
                                    }
                                    else
                                    {
                                        if (stlitem.StlNet.ID == 0)
                                        {
                                            index -= 1;
                                            index_ay -= Lad.ActualHeight;

                                            stlitem.E = Enum_IStlScanItem.ProgramTitle;
                                            stlitem.StlNet = null;
                                        }
                                        else
                                        {
                                            ILadNet ln = Lad[stlitem.StlNet.ID - 1];

                                            index -= _GetYCount(ln.StlNet);
                                            index_ay -= _GetActualHeight(ln.StlNet);

                                            stlitem.StlNet = ln.StlNet;
                                        }
                                    }
                                }
                                else if (index + c <= y)
                                {
                                    if (su != null)
                                    {
                                        if (stlitem.StlNet.ID + 1 >= su.NetStart + su.NetCount)
                                        {
                                            return null;
                                        }
                                    }
                                    else
                                    {
                                        if (stlitem.StlNet.ID + 1 >= Lad.Count)
                                        {
                                            return null;
                                        }
                                    }

                                    // Advancing likewise goes through the next Lad network's
                                    // StlNet.
                                    ILadNet ln = Lad[stlitem.StlNet.ID + 1];

                                    index += c;
                                    index_ay += _GetActualHeight(stlitem.StlNet);

                                    stlitem.StlNet = ln.StlNet;
                                }
                                else if (stlitem.StlNet.LadNet != null && stlitem.StlNet.LadNet.ProgType != lad.ProgType && y == index + dis)
                                {
                                    // For a net whose LadNet is of another type, the row right
                                    // after the title is the placeholder, reported as NoneConv.
                                    index += dis;
                                    index_ay += stlitem.StlNet.LadNet.ActualHeight;

                                    stlitem.E = Enum_IStlScanItem.NoneConv;
                                    stlitem.Y = 0;
                                }
                                else
                                {
                                    int yi1;
                                    Enum_IStlScanItem e1;
                                    c = _GetRowID(stlitem.StlNet, y - index, out e1, out yi1);
                                    stlitem.E = e1;
                                    stlitem.Y = c;
                                    stlitem.YI = yi1;

                                    index = y;

                                    index_ay += _GetRowTop(stlitem.StlNet, stlitem.E, stlitem.Y, stlitem.YI);
                                }

                                break;
                            }
                        case Enum_IStlScanItem.Unit:
                        case Enum_IStlScanItem.Comment:
                            {
                                // Rewinds by the title rows and Y * rd rows, plus the unit row
                                // above a comment row; no sub-row is subtracted. Example: dis 1,
                                // rd 2, Comment Y 2 gives 4 + 1 + 1 = 6 rows back.
                                index -= stlitem.Y * rd + dis;

                                if (stlitem.E == Enum_IStlScanItem.Comment)
                                {
                                    index -= 1;
                                }

                                index_ay -= _GetRowTop(stlitem.StlNet, stlitem.E, stlitem.Y, stlitem.YI);

                                stlitem.E = Enum_IStlScanItem.NetworkTitle;
                                stlitem.Y = 0;
                                break;
                            }
                        case Enum_IStlScanItem.Table:
                            {
                                // A table row is Y + Height * rd + 2 + dis rows below the net's
                                // top; with Y -1 for the first table row this equals the offset
                                // _GetRowID decoded.
                                index -= stlitem.Y;
                                index -= stlitem.StlNet.Height * rd + 2 + dis;

                                index_ay -= _GetRowTop(stlitem.StlNet, stlitem.E, stlitem.Y, stlitem.YI);

                                stlitem.E = Enum_IStlScanItem.NetworkTitle;
                                stlitem.Y = 0;
                                break;
                            }
                        case Enum_IStlScanItem.NoneConv:
                            {
                                // The placeholder is undone by its dis rows and the title height.
                                index -= dis;
                                index_ay -= stlitem.StlNet.LadNet.ActualHeight;

                                stlitem.E = Enum_IStlScanItem.NetworkTitle;
                                stlitem.Y = 0;
                                break;
                            }

                        default:
                            return null;
                    }
                }

                // As in the Lad walk, X is written onto the cursor item just before its clone is
                // returned.
                stlitem.X = x;
                return stlitem.Clone();
            }
            catch (System.Exception)
            {
            }
            return null;
        }



        /// <summary>
        /// 获得项目
        /// </summary>
        /// <returns></returns>
        public IFbdScanItem GetFbdItem(int x, int y)
        {
            // Same cursor walk as GetStlItem over the FBD form, reaching neighbouring nets through
            // Lad[ID ± 1].FbdNet; the step limit here is at least 100 or the network count.
            try
            {
                if (Lad == null)
                {
                    return null;
                }
                if (Lad.Fbd == null)
                {
                    return null;
                }

                if (x < 0 || x >= XCount)
                {
                    return null;
                }
                if (y < 0 || y >= YCount)
                {
                    return null;
                }

                int rd = 1;
                int c = 0;

                ISfcUnit su = IsSfc ? SfcUnit : null;

                int i = 0;
                int mMAX_TEST_COUNT = System.Math.Max(100, Lad.Count);

                if ((Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
                {
                    rd++;
                }

                for (; index != y && i++ <= mMAX_TEST_COUNT;)
                {
                    int dis = 1;
                    if (fbditem.FbdNet?.LadNet != null)
                    {
                        if (fbditem.FbdNet.LadNet.CommentLines.Count > 0)
                        {
                            dis = fbditem.FbdNet.LadNet.CommentLines.Count;
                        }
                    }

                    switch (fbditem.E)
                    {
                        case Enum_IFbdScanItem.ProgramTitle:
                            {
                                index++;
                                index_ay += Lad.ActualHeight;

                                if (su != null)
                                {
                                    fbditem.E = Enum_IFbdScanItem.NetworkTitle;
                                    fbditem.FbdNet = Lad.Fbd[su.NetStart];
                                }
                                else
                                {
                                    fbditem.E = Enum_IFbdScanItem.NetworkTitle;
                                    fbditem.FbdNet = Lad.Fbd[0];
                                }
                                break;
                            }
                        case Enum_IFbdScanItem.NetworkTitle:
                            {
                                if (fbditem.FbdNet == null)
                                {
                                    return null;
                                }

                                if (fbditem.YI > 0)
                                {
                                    for (int p = 0; p < fbditem.YI && p < fbditem.FbdNet.LadNet.CommentLineHeights.Count; p++)
                                    {
                                        index_ay -= fbditem.FbdNet.LadNet.CommentLineHeights[p];
                                    }
                                    index -= fbditem.YI;
                                    fbditem.YI = 0;
                                }

                                c = _GetYCount(fbditem.FbdNet);

                                if (index > y)
                                {
                                    if (su != null)
                                    {
                                        if (fbditem.FbdNet.ID <= su.NetStart)
                                        {
                                            index -= 1;
                                            index_ay -= Lad.ActualHeight;

                                            fbditem.E = Enum_IFbdScanItem.ProgramTitle;
                                            fbditem.FbdNet = null;
                                        }
                                        else
                                        {
                                            ILadNet ln = Lad[fbditem.FbdNet.ID - 1];

                                            index -= _GetYCount(ln.FbdNet);
                                            index_ay -= _GetActualHeight(ln.FbdNet);

                                            fbditem.FbdNet = ln.FbdNet;
                                        }
                                    }
                                    else
                                    {
                                        if (fbditem.FbdNet.ID == 0)
                                        {
                                            index -= 1;
                                            index_ay -= Lad.ActualHeight;

                                            fbditem.E = Enum_IFbdScanItem.ProgramTitle;
                                            fbditem.FbdNet = null;
                                        }
                                        else
                                        {
                                            ILadNet ln = Lad[fbditem.FbdNet.ID - 1];

                                            index -= _GetYCount(ln.FbdNet);
                                            index_ay -= _GetActualHeight(ln.FbdNet);

                                            fbditem.FbdNet = ln.FbdNet;
                                        }
                                    }
                                }
                                else if (index + c <= y)
                                {
                                    if (su != null)
                                    {
                                        if (fbditem.FbdNet.ID + 1 >= su.NetStart + su.NetCount)
                                        {
                                            return null;
                                        }
                                    }
                                    else
                                    {
                                        if (fbditem.FbdNet.ID + 1 >= Lad.Count)
                                        {
                                            return null;
                                        }
                                    }

                                    ILadNet ln = Lad[fbditem.FbdNet.ID + 1];

                                    // The cursor advances by the whole net's rows and pixels
                                    // before switching to the next FBD net.
                                    index += c;
                                    index_ay += _GetActualHeight(fbditem.FbdNet);

                                    fbditem.FbdNet = ln.FbdNet;
                                }
                                else if (fbditem.FbdNet.LadNet.ProgType != lad.ProgType && y == index + dis)
                                {
                                    index += dis;
                                    index_ay += fbditem.FbdNet.LadNet.ActualHeight;

                                    fbditem.E = Enum_IFbdScanItem.NoneConv;
                                    fbditem.Y = 0;
                                }
                                else
                                {
                                    int yi1;
                                    Enum_IFbdScanItem e1;
                                    c = _GetRowID(fbditem.FbdNet, y - index, out e1, out yi1);
                                    fbditem.E = e1;
                                    fbditem.Y = c;
                                    fbditem.YI = yi1;

                                    index = y;

                                    index_ay += _GetRowTop(fbditem.FbdNet, fbditem.E, fbditem.Y, fbditem.YI);
                                }

                                break;
                            }
                        case Enum_IFbdScanItem.Unit:
                        case Enum_IFbdScanItem.Comment:
                            {
                                // Rewinds by the title rows and Y * rd rows, plus the unit row
                                // above a comment row.
                                index -= fbditem.Y * rd + dis;
                                if (fbditem.E == Enum_IFbdScanItem.Comment)
                                {
                                    index -= 1;
                                }

                                index_ay -= _GetRowTop(fbditem.FbdNet, fbditem.E, fbditem.Y, fbditem.YI);

                                fbditem.E = Enum_IFbdScanItem.NetworkTitle;
                                fbditem.Y = 0;
                                break;
                            }
                        case Enum_IFbdScanItem.Table:
                            {
                                index -= fbditem.Y;
                                // The same table rewind as in the STL walk, based on the FBD net's
                                // Height.
                                index -= fbditem.FbdNet.Height * rd + 2 + dis;

                                index_ay -= _GetRowTop(fbditem.FbdNet, fbditem.E, fbditem.Y, fbditem.YI);

                                fbditem.E = Enum_IFbdScanItem.NetworkTitle;
                                fbditem.Y = 0;
                                break;
                            }
                        case Enum_IFbdScanItem.NoneConv:
                            {
                                index -= dis;

                                index_ay -= fbditem.FbdNet.LadNet.ActualHeight;

                                fbditem.E = Enum_IFbdScanItem.NetworkTitle;
                                fbditem.Y = 0;
                                break;
                            }

                        default:
                            return null;
                    }
                }

                fbditem.X = x;
                return fbditem.Clone();
            }
            catch (System.Exception)
            {
            }
            return null;
        }



        /// <summary>
        /// 获得项目
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public ILadScanItem GetLadItem(ILadVal val)
        {
            // Finds the grid position of a value from its unit (its Parent) and that unit's
            // network. A value whose chain does not reach a program gives null, as does any
            // exception.
            try
            {
                ILadUnit u = val?.Parent;
                ILadNet n = u?.Parent;
                if (n?.Parent == null)
                {
                    return null;
                }

                // id is the value's ID unless its type supplies a non-negative LadViewIndex, which
                // then takes over; id is used only by the Jump layout.
                int id = val.ID;
                if (val.Type.LadViewIndex >= 0)
                {
                    id = val.Type.LadViewIndex;
                }

                switch (u.Type.Shape.E)
                {
                    case Enum_ILadUnitShape.Unit:
                    case Enum_ILadUnitShape.Pin:
                        {
                            // Unit and Pin values sit at the unit's own X and Y; the last argument
                            // is 0 for the value with ID 0 and 2 for every other value.
                            return new LadScanItem(Enum_ILadScanItem.Unit, n, u.X, u.Y, val.ID == 0 ? 0 : 2);
                        }

                    case Enum_ILadUnitShape.Jump:
                        {
                            // Without S7Pro, Jump values are spread across the unit's width, with
                            // id + 1 split into a column offset (the remainder) and a sub-row (the
                            // quotient). Example: Width 3 and id 4 give column u.X + 2 and sub-row
                            // 1.
                            if (Draverio.Common.App.MC.S7Pro == null)
                            {
                                return new LadScanItem(Enum_ILadScanItem.Unit, n, u.X + (id + 1) % u.Width, u.Y, (id + 1) / u.Width);
                            }

                            List<ILadEA> l = new List<ILadEA>();
                            List<ILadEA> r = new List<ILadEA>();

                            List<ILadVal> li = new List<ILadVal>();
                            List<ILadVal> ri = new List<ILadVal>();

                            // With S7Pro the top value sits at the unit itself. Left and right
                            // values are looked up in the lists that laditem's GetS7Left and
                            // GetS7Right fill, and both calls must succeed.
                            ILadVal top = laditem.GetS7Top(u);
                            if (val == top)
                            {
                                return new LadScanItem(Enum_ILadScanItem.Unit, n, u.X, u.Y, 0);
                            }

                            if (laditem.GetS7Left(u, l, li) && laditem.GetS7Right(u, r, ri))
                            {
                                int leftindex = -1;
                                for (int i = 0; i < li.Count; i++)
                                {
                                    if (val == li[i])
                                    {
                                        leftindex = i;
                                        break;
                                    }
                                }

                                // Left values sit in the column before the unit, starting one row
                                // below the largest Y in l, three values per row. Example: largest
                                // Y 2 and leftindex 4 give row u.Y + 4 and sub-row 1.
                                if (leftindex >= 0)
                                {
                                    int y1 = 0;
                                    foreach (ILadEA sea in l)
                                    {
                                        y1 = System.Math.Max(y1, sea.Y);
                                    }

                                    return new LadScanItem(Enum_ILadScanItem.Unit, n, u.X - 1, u.Y + y1 + 1 + leftindex / 3, leftindex % 3);
                                }

                                int rightindex = -1;
                                for (int i = 0; i < ri.Count; i++)
                                {
                                    if (val == ri[i])
                                    {
                                        rightindex = i;
                                        break;
                                    }
                                }

                                // Right values are placed the same way in the column just past the
                                // unit's width.
                                if (rightindex >= 0)
                                {
                                    int y1 = 0;
                                    foreach (ILadEA sea in r)
                                    {
                                        y1 = System.Math.Max(y1, sea.Y);
                                    }

                                    return new LadScanItem(Enum_ILadScanItem.Unit, n, u.X + u.Width, u.Y + y1 + 1 + rightindex / 3, rightindex % 3);
                                }
                            }
                            // A Jump value found in neither list falls through to null, as do
                            // other shapes.
                            break;
                        }
                }
            }
            catch (System.Exception)
            {
            }
            return null;
        }



        /// <summary>
        /// 获得X
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int GetX(ILadScanItem item)
        {
            // A null item has no column and gives -1.
            if (item == null)
            {
                return -1;
            }
            return item.X;
        }



        /// <summary>
        /// 获得Y
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int GetY(ILadScanItem item)
        {
            // Computes an item's row directly, without moving the cursor. Row 0 is the program
            // title, each earlier network in range adds its _GetYCount, then the offset inside the
            // item's network follows the _GetRowID layout. One row is removed at the end when the
            // title is hidden. Example: first network, one title row, comments on, Unit Y 1 YI 2
            // gives 1 + 1 + 3 + 1 + 2 = 8. A null item gives -1 and an exception gives 0.
            try
            {
                if (item == null)
                {
                    return -1;
                }

                int ret = 0;

                ISfcUnit su = IsSfc ? SfcUnit : null;

                if (item.E == Enum_ILadScanItem.ProgramTitle)
                {
                    ret = 0;
                }
                else
                {
                    ret = 1;

                    if (item.Net != null)
                    {
                        if (su != null)
                        {
                            // Under SFC, networks before NetStart are not shown and are not
                            // counted.
                            for (int j = su.NetStart; j < item.Net.ID; j++)
                            {
                                ret += _GetYCount(Lad[j]);
                            }
                        }
                        else
                        {
                            for (int j = 0; j < item.Net.ID; j++)
                            {
                                ret += _GetYCount(Lad[j]);
                            }
                        }
                    }
                }

                switch (item.E)
                {
                    case Enum_ILadScanItem.NetworkTitle:
                        {
                            ret += item.YI;
                            break;
                        }

                    case Enum_ILadScanItem.Unit:
                    case Enum_ILadScanItem.Comment:
                        {
                            ret += 1;
                            if (item.Net.CommentLines.Count > 0)
                            {
                                ret--;
                                ret += item.Net.CommentLines.Count;
                            }
                            // Each earlier logical row contributes three unit rows, plus its
                            // comment row when comments are shown.
                            ret += item.Y * 3;

                            if ((Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
                            {
                                ret += item.Y;
                            }

                            if (item.E == Enum_ILadScanItem.Unit)
                            {
                                ret += item.YI;
                            }

                            if (item.E == Enum_ILadScanItem.Comment)
                            {
                                // A comment row follows the three unit rows of its logical row.
                                ret += 3;
                            }
                        }
                        break;

                    case Enum_ILadScanItem.Table:
                        {
                            ret += 1;
                            if (item.Net.CommentLines.Count > 0)
                            {
                                ret--;
                                ret += item.Net.CommentLines.Count;
                            }
                            // Table rows follow the unit block and the single row after it; the
                            // two extra rows put the first table row, Y -1, right after that
                            // single row.
                            ret += item.Net.Height * 3 + 1;

                            if ((Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
                            {
                                ret += item.Net.Height;
                            }

                            ret++;
                            ret += item.Y;
                        }
                        break;
                }

                // Without a program title row every row moves up by one, matching UpdateYCount and
                // Reset.
                if ((Lad.ShowMode & Enum_ShowMode.ProgramTitle) == Enum_ShowMode.None)
                {
                    ret--;
                }
                return ret;
            }
            catch (System.Exception)
            {
            }
            return 0;
        }



        /// <summary>
        /// 获得X
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int GetX(IStlScanItem item)
        {
            if (item == null)
            {
                return -1;
            }
            return item.X;
        }



        /// <summary>
        /// 获得Y
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int GetY(IStlScanItem item)
        {
            // rd is read from the program linked to the item's Stl rather than from this scanner's
            // Lad. Unit and Comment rows add Y * rd after the title rows, plus one for a comment
            // row.
            try
            {
                if (item == null)
                {
                    return -1;
                }

                int ret = 0;
                int rd = 1;

                ISfcUnit su = IsSfc ? SfcUnit : null;

                if ((item.Stl?.Lad != null) && (item.Stl.Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
                {
                    rd++;
                }

                if (item.E == Enum_IStlScanItem.ProgramTitle)
                {
                    ret = 0;
                }
                else
                {
                    ret = 1;

                    if (item.StlNet != null)
                    {
                        if (su != null)
                        {
                            for (int j = su.NetStart; j < item.StlNet.ID; j++)
                            {
                                ret += _GetYCount(Lad.Stl[j]);
                            }
                        }
                        else
                        {
                            for (int j = 0; j < item.StlNet.ID; j++)
                            {
                                ret += _GetYCount(Lad.Stl[j]);
                            }
                        }
                    }
                }

                switch (item.E)
                {
                    case Enum_IStlScanItem.NetworkTitle:
                        {
                            ret += item.YI;
                            break;
                        }

                    case Enum_IStlScanItem.Unit:
                    case Enum_IStlScanItem.Comment:
                        {
                            ret += 1;
                            if (item.StlNet.LadNet.CommentLines.Count > 0)
                            {
                                ret--;
                                ret += item.StlNet.LadNet.CommentLines.Count;
                            }
                            ret += item.Y * rd;

                            if (item.E == Enum_IStlScanItem.Comment)
                            {
                                ret += 1;
                            }
                        }
                        break;

                    case Enum_IStlScanItem.Table:
                        {
                            ret += 1;
                            if (item.StlNet.LadNet.CommentLines.Count > 0)
                            {
                                ret--;
                                ret += item.StlNet.LadNet.CommentLines.Count;
                            }
                            // Table rows follow StlNet.Count * rd body rows and two more, matching
                            // the table rewind in GetStlItem.
                            ret += item.StlNet.Count * rd + 1;

                            ret++;
                            ret += item.Y;
                        }
                        break;
                }

                if ((Lad.ShowMode & Enum_ShowMode.ProgramTitle) == Enum_ShowMode.None)
                {
                    ret--;
                }
                return ret;
            }
            catch (System.Exception)
            {
            }
            return 0;
        }



        /// <summary>
        /// 获得X
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int GetX(IFbdScanItem item)
        {
            if (item == null)
            {
                return -1;
            }
            return item.X;
        }



        /// <summary>
        /// 获得Y
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int GetY(IFbdScanItem item)
        {
            // Same computation as the STL overload, with rd read from the program linked to the
            // item's Fbd and the table placed after FbdNet.Height * rd rows.
            try
            {
                if (item == null)
                {
                    return -1;
                }

                int ret = 0;
                int rd = 1;

                ISfcUnit su = IsSfc ? SfcUnit : null;

                if ((item.Fbd?.Lad != null) && (item.Fbd.Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
                {
                    rd++;
                }

                if (item.E == Enum_IFbdScanItem.ProgramTitle)
                {
                    ret = 0;
                }
                else
                {
                    ret = 1;

                    if (item.FbdNet != null)
                    {
                        if (su != null)
                        {
                            for (int j = su.NetStart; j < item.FbdNet.ID; j++)
                            {
                                ret += _GetYCount(Lad.Fbd[j]);
                            }
                        }
                        else
                        {
                            for (int j = 0; j < item.FbdNet.ID; j++)
                            {
                                ret += _GetYCount(Lad.Fbd[j]);
                            }
                        }
                    }
                }

                switch (item.E)
                {
                    case Enum_IFbdScanItem.NetworkTitle:
                        {
                            ret += item.YI;
                            break;
                        }

                    case Enum_IFbdScanItem.Unit:
                    case Enum_IFbdScanItem.Comment:
                        {
                            ret += 1;
                            if (item.FbdNet.LadNet.CommentLines.Count > 0)
                            {
                                ret--;
                                ret += item.FbdNet.LadNet.CommentLines.Count;
                            }
                            ret += item.Y * rd;

                            if (item.E == Enum_IFbdScanItem.Comment)
                            {
                                ret += 1;
                            }
                        }
                        break;

                    case Enum_IFbdScanItem.Table:
                        {
                            ret += 1;
                            if (item.FbdNet.LadNet.CommentLines.Count > 0)
                            {
                                ret--;
                                ret += item.FbdNet.LadNet.CommentLines.Count;
                            }
                            ret += item.FbdNet.Height * rd + 1;

                            ret++;
                            ret += item.Y;
                        }
                        break;
                }

                if ((Lad.ShowMode & Enum_ShowMode.ProgramTitle) == Enum_ShowMode.None)
                {
                    ret--;
                }
                return ret;
            }
            catch (System.Exception)
            {
            }
            return 0;
        }



        /// <summary>
        /// 获得位置
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public double GetLeft(int x)
        {
            // Columns are uniform, so the left edge is x times UnitWidth.
            return x * LadViewItem.UnitWidth;
        }



        /// <summary>
        /// 获得宽度
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public double GetWidth(int x)
        {
            return LadViewItem.UnitWidth;
        }



        /// <summary>
        /// 获得位置
        /// </summary>
        /// <param name="y"></param>
        /// <returns></returns>
        public double GetTop(int y)
        {
            // GetItem moves the row cursor to y, after which index_ay holds that row's pixel top;
            // the returned item itself is not used. If GetItem stops early, index_ay is wherever
            // the cursor last was.
            GetItem(0, y);
            return index_ay;
        }



        /// <summary>
        /// 获得高度
        /// </summary>
        /// <param name="y"></param>
        /// <returns></returns>
        public double GetHeight(int y)
        {
            try
            {
                // The row's kind comes from the cursor walk, which also leaves the cursor on row
                // y.
                object o = GetItem(0, y);

                if (o is ILadScanItem)
                {
                    ILadScanItem item = (ILadScanItem)o;

                    switch (item.E)
                    {
                        case Enum_ILadScanItem.ProgramTitle:
                            return Lad.ActualHeight;

                        case Enum_ILadScanItem.NetworkTitle:
                            {
                                if (item.Net == null)
                                {
                                    return 0.0;
                                }
                                // A title row's height is its comment line's measured height, or
                                // the network's ActualHeight when there are no comment lines; a YI
                                // outside the lines gives 0.
                                if (item.Net.CommentLineHeights.Count > 0)
                                {
                                    if (item.YI < 0)
                                    {
                                        return 0.0;
                                    }
                                    if (item.YI >= item.Net.CommentLineHeights.Count)
                                    {
                                        return 0.0;
                                    }
                                    return item.Net.CommentLineHeights[item.YI];
                                }
                                return item.Net.ActualHeight;
                            }

                        case Enum_ILadScanItem.Unit:
                        case Enum_ILadScanItem.NoneConv:
                            return LadViewItem.UnitHeight;

                        case Enum_ILadScanItem.Comment:
                            {
                                if (item.Net == null)
                                {
                                    return 0.0;
                                }
                                // Lad comment rows use the measured comment height of their row
                                // when one exists and UnitHeight otherwise.
                                ILadRow lr = item.Net[item.Y];
                                if (lr == null)
                                {
                                    return LadViewItem.UnitHeight;
                                }
                                return lr.TryGetCommentHeight() ?? LadViewItem.UnitHeight;
                            }
                        case Enum_ILadScanItem.Table:
                            return LadViewItem.TableHeight;
                    }
                }
                if (o is IStlScanItem)
                {
                    IStlScanItem item = (IStlScanItem)o;

                    switch (item.E)
                    {
                        case Enum_IStlScanItem.ProgramTitle:
                            return Lad.ActualHeight;

                        case Enum_IStlScanItem.NetworkTitle:
                            {
                                if (item.StlNet == null)
                                {
                                    return 0.0;
                                }
                                if (item.StlNet.LadNet.CommentLineHeights.Count > 0)
                                {
                                    if (item.YI < 0)
                                    {
                                        return 0.0;
                                    }
                                    if (item.YI >= item.StlNet.LadNet.CommentLineHeights.Count)
                                    {
                                        return 0.0;
                                    }
                                    return item.StlNet.LadNet.CommentLineHeights[item.YI];
                                }
                                return item.StlNet.LadNet.ActualHeight;
                            }

                        // STL comment rows always use UnitHeight, matching the fixed heights in
                        // _GetRowTop(IStlNet).
                        case Enum_IStlScanItem.Unit:
                        case Enum_IStlScanItem.Comment:
                        case Enum_IStlScanItem.NoneConv:
                            return LadViewItem.UnitHeight;

                        case Enum_IStlScanItem.Table:
                            return LadViewItem.TableHeight;
                    }
                }
                if (o is IFbdScanItem)
                {
                    IFbdScanItem item = (IFbdScanItem)o;

                    switch (item.E)
                    {
                        case Enum_IFbdScanItem.ProgramTitle:
                            return Lad.ActualHeight;

                        case Enum_IFbdScanItem.NetworkTitle:
                            {
                                if (item.FbdNet == null)
                                {
                                    return 0.0;
                                }
                                if (item.FbdNet.LadNet.CommentLineHeights.Count > 0)
                                {
                                    if (item.YI < 0)
                                    {
                                        return 0.0;
                                    }
                                    if (item.YI >= item.FbdNet.LadNet.CommentLineHeights.Count)
                                    {
                                        return 0.0;
                                    }
                                    return item.FbdNet.LadNet.CommentLineHeights[item.YI];
                                }
                                return item.FbdNet.LadNet.ActualHeight;
                            }

                        case Enum_IFbdScanItem.Unit:
                        case Enum_IFbdScanItem.NoneConv:
                            return LadViewItem.UnitHeight;

                        // FBD comment rows use the measured height of the FBD row, as Lad rows do.
                        case Enum_IFbdScanItem.Comment:
                            {
                                if (item.FbdNet == null)
                                {
                                    return 0.0;
                                }
                                IFbdRow lr = item.FbdNet[item.Y];
                                if (lr == null)
                                {
                                    return LadViewItem.UnitHeight;
                                }
                                return lr.TryGetCommentHeight() ?? LadViewItem.UnitHeight;
                            }

                        case Enum_IFbdScanItem.Table:
                            return LadViewItem.TableHeight;
                    }
                }
                return 0.0;
            }
            catch (System.Exception)
            {
            }
            return 0.0;
        }



        /// <summary>
        /// 获得横向索引号
        /// </summary>
        /// <param name="ax"></param>
        /// <returns></returns>
        public int GetIndexOfX(double ax)
        {
            // Truncates toward zero: with UnitWidth 50, ax 120 gives 2 and ax -10 gives 0.
            return (int)(ax / LadViewItem.UnitWidth);
        }



        /// <summary>
        /// 获得纵向索引号
        /// </summary>
        /// <param name="ay"></param>
        /// <returns></returns>
        public int GetIndexOfY(double ay)
        {
            // Dispatches on ProgType to the pixel cursor walk for that form; a null program or an
            // unknown type maps every position to row 0.
            if (Lad == null)
            {
                return 0;
            }
            if (Lad.ProgType == Enum_ProgramType.Lad)
            {
                return LadIndexOfY(ay);
            }
            if (Lad.ProgType == Enum_ProgramType.STL)
            {
                return StlIndexOfY(ay);
            }
            if (Lad.ProgType == Enum_ProgramType.FBD)
            {
                return FbdIndexOfY(ay);
            }
            return 0;
        }



        /// <summary>
        /// 上一次纵向索引
        /// </summary>
        private int a2i_ni;

        /// <summary>
        /// 上一次纵向行查找位置
        /// </summary>
        private int a2i_iy;

        /// <summary>
        /// 上一次纵向像素查找位置
        /// </summary>
        private double a2i_ay;



        /// <summary>
        /// 梯形图纵向索引
        /// </summary>
        /// <param name="ay"></param>
        /// <returns></returns>
        protected int LadIndexOfY(double ay)
        {
            // Converts a pixel offset to a row with a second cursor: a2i_ni is a network, a2i_iy
            // its first row and a2i_ay its pixel top. The cursor slides back while ay lies above
            // the network and forward while ay lies past its end, then walks the found network row
            // by row. Networks run from 0 to Lad.Count with no SFC range.
            ILadNet ln = Lad[a2i_ni];
            if (ln == null)
            {
                // With no network at the cursor, the cursor's first row is returned.
                return a2i_iy;
            }

            try
            {
                while (a2i_ni > 0)
                {
                    if (ay >= a2i_ay)
                    {
                        break;
                    }

                    int h1 = _GetYCount(Lad[a2i_ni - 1]);
                    double h2 = _GetActualHeight(Lad[a2i_ni - 1]);

                    a2i_ni--;
                    a2i_iy -= h1;
                    a2i_ay -= h2;

                    ln = Lad[a2i_ni];
                }

                while (a2i_ni + 1 < Lad.Count)
                {
                    int h1 = _GetYCount(ln);
                    double h2 = _GetActualHeight(ln);
                    if (ay <= a2i_ay + h2)
                    {
                        break;
                    }

                    a2i_ni++;
                    a2i_iy += h1;
                    a2i_ay += h2;

                    ln = Lad[a2i_ni];
                }

                // Only when the backward slide stops at network 0 can ay still lie above a2i_ay;
                // such positions, for example inside the program title, map to row 0.
                if (ay < a2i_ay)
                {
                    return 0;
                }
            }
            catch (System.Exception)
            {
                return a2i_iy;
            }

            // The inner walk works on copies, so the cursor stays on the network's top for the
            // next call.
            double t_ay = a2i_ay;
            int t_iy = a2i_iy;

            try
            {
                // Title rows: one per comment line height, or a single row of the network's
                // ActualHeight.
                if (ln.CommentLineHeights.Count > 0)
                {
                    for (int i = 0; i < ln.CommentLineHeights.Count; i++)
                    {
                        if (ay <= t_ay + ln.CommentLineHeights[i])
                        {
                            return t_iy;
                        }
                        t_ay += ln.CommentLineHeights[i];
                        t_iy++;
                    }
                }
                else
                {
                    if (ay <= t_ay + ln.ActualHeight)
                    {
                        return t_iy;
                    }
                    t_ay += ln.ActualHeight;
                    t_iy++;
                }

                // Each non-null Lad row covers three unit rows of UnitHeight, then its comment row
                // when comments are shown; a null row adds no rows. Example: UnitHeight 20, t_ay
                // 100 and ay 145 fall in the unit block and give t_iy + 2.
                for (int i = 0; i < ln.Count; i++)
                {
                    ILadRow lr = ln[i];
                    if (lr != null)
                    {
                        if (ay <= t_ay + 3.0 * LadViewItem.UnitHeight)
                        {
                            return t_iy += (int)((ay - t_ay) / LadViewItem.UnitHeight);
                        }
                        t_ay += 3.0 * LadViewItem.UnitHeight;
                        t_iy += 3;

                        if ((Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
                        {
                            double rt = lr.TryGetCommentHeight() ?? LadViewItem.UnitHeight;
                            if (ay <= t_ay + rt)
                            {
                                return t_iy;
                            }
                            t_ay += rt;
                            t_iy++;
                        }
                    }
                }

                // After the rows comes the single UnitHeight row, then table rows of TableHeight;
                // an ay past the last table row keeps counting upwards.
                if (ay <= t_ay + LadViewItem.UnitHeight)
                {
                    return t_iy;
                }
                t_ay += LadViewItem.UnitHeight;
                t_iy++;
                return t_iy + (int)((ay - t_ay) / LadViewItem.TableHeight);
            }
            catch (System.Exception)
            {
            }
            return t_iy;
        }



        /// <summary>
        /// 语句表纵向索引
        /// </summary>
        /// <param name="ay"></param>
        /// <returns></returns>
        protected int StlIndexOfY(double ay)
        {
            // Same sliding cursor as LadIndexOfY over Lad.Stl, but inside the net the body and
            // table rows are computed arithmetically rather than row by row.
            IStlNet sn = Lad.Stl[a2i_ni];
            if (sn == null)
            {
                return a2i_iy;
            }

            try
            {
                while (a2i_ni > 0)
                {
                    if (ay >= a2i_ay)
                    {
                        break;
                    }

                    int h1 = _GetYCount(Lad.Stl[a2i_ni - 1]);
                    double h2 = _GetActualHeight(Lad.Stl[a2i_ni - 1]);

                    a2i_ni--;
                    a2i_iy -= h1;
                    a2i_ay -= h2;

                    sn = Lad.Stl[a2i_ni];
                }

                while (a2i_ni + 1 < Lad.Count)
                {
                    int h1 = _GetYCount(sn);
                    double h2 = _GetActualHeight(sn);
                    if (ay <= a2i_ay + h2)
                    {
                        break;
                    }

                    a2i_ni++;
                    a2i_iy += h1;
                    a2i_ay += h2;

                    sn = Lad.Stl[a2i_ni];
                }

                if (ay < a2i_ay)
                {
                    return 0;
                }

                // rd is the number of body rows (Height, doubled with comments) plus the single
                // row after them; Height 2 with comments gives 5.
                int rd = sn.Height;
                if ((Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
                {
                    rd += sn.Height;
                }
                rd += 1;

                int dis = 1;
                if (sn.LadNet.CommentLines.Count > 0)
                {
                    dis = sn.LadNet.CommentLines.Count;
                }

                // Positions inside the title map to the comment line they fall on; past the lines,
                // the body computation below takes over.
                if (sn.LadNet.CommentLineHeights.Count > 0)
                {
                    double t_ay = a2i_ay;
                    int t_iy = a2i_iy;
                    for (int i = 0; i < sn.LadNet.CommentLineHeights.Count; i++)
                    {
                        if (ay <= t_ay + sn.LadNet.CommentLineHeights[i])
                        {
                            return t_iy;
                        }
                        t_ay += sn.LadNet.CommentLineHeights[i];
                        t_iy++;
                    }
                }
                else
                {
                    if (ay < a2i_ay + sn.LadNet.ActualHeight)
                    {
                        return a2i_iy;
                    }
                }

                // Example: a2i_ay 0, a2i_iy 1, ActualHeight 30, UnitHeight 20, dis 1, rd 5: ay 75
                // is inside the body and gives 1 + 1 + 2 = 4.
                if (ay < a2i_ay + sn.LadNet.ActualHeight + LadViewItem.UnitHeight * rd)
                {
                    return a2i_iy + dis + (int)((ay - a2i_ay - sn.LadNet.ActualHeight) / LadViewItem.UnitHeight);
                }
                // Past the body, rows count in TableHeight steps. Continuing the example with
                // TableHeight 20, ay 140 gives 1 + 1 - 1 + 5 + 0 = 6.
                return a2i_iy + dis - 1 + rd + (int)((ay - a2i_ay - sn.LadNet.ActualHeight - LadViewItem.UnitHeight * rd) / LadViewItem.TableHeight);
            }
            catch (System.Exception)
            {
            }
            return a2i_iy;
        }



        /// <summary>
        /// 功能图纵向索引
        /// </summary>
        /// <param name="ay"></param>
        /// <returns></returns>
        protected int FbdIndexOfY(double ay)
        {
            // Same sliding cursor as LadIndexOfY over Lad.Fbd, with one unit row per FBD row. A
            // null FBD row still takes a unit row and a default-height comment row. An error in
            // the inner walk returns the row reached so far.
            IFbdNet fn = Lad.Fbd[a2i_ni];
            if (fn == null)
            {
                return a2i_iy;
            }

            try
            {
                while (a2i_ni > 0)
                {
                    if (ay >= a2i_ay)
                    {
                        break;
                    }

                    int h1 = _GetYCount(Lad.Fbd[a2i_ni - 1]);
                    double h2 = _GetActualHeight(Lad.Fbd[a2i_ni - 1]);

                    a2i_ni--;
                    a2i_iy -= h1;
                    a2i_ay -= h2;

                    fn = Lad.Fbd[a2i_ni];
                }

                while (a2i_ni + 1 < Lad.Count)
                {
                    int h1 = _GetYCount(fn);
                    double h2 = _GetActualHeight(fn);
                    if (ay <= a2i_ay + h2)
                    {
                        break;
                    }

                    a2i_ni++;
                    a2i_iy += h1;
                    a2i_ay += h2;

                    fn = Lad.Fbd[a2i_ni];
                }

                if (ay < a2i_ay)
                {
                    return 0;
                }

                double t_ay = a2i_ay;
                int t_iy = a2i_iy;

                try
                {
                    if (fn.LadNet.CommentLineHeights.Count > 0)
                    {
                        for (int i = 0; i < fn.LadNet.CommentLineHeights.Count; i++)
                        {
                            if (ay <= t_ay + fn.LadNet.CommentLineHeights[i])
                            {
                                return t_iy;
                            }
                            t_ay += fn.LadNet.CommentLineHeights[i];
                            t_iy++;
                        }
                    }
                    else
                    {
                        if (ay <= t_ay + fn.LadNet.ActualHeight)
                        {
                            return t_iy;
                        }
                        t_ay += fn.LadNet.ActualHeight;
                        t_iy++;
                    }

                    for (int i = 0; i < fn.Count; i++)
                    {
                        IFbdRow lr = fn[i];

                        if (ay <= t_ay + LadViewItem.UnitHeight)
                        {
                            return t_iy;
                        }
                        t_ay += LadViewItem.UnitHeight;
                        t_iy++;

                        if ((Lad.ShowMode & Enum_ShowMode.Comment) != Enum_ShowMode.None)
                        {
                            double rt = lr?.TryGetCommentHeight() ?? LadViewItem.UnitHeight;
                            if (ay <= t_ay + rt)
                            {
                                return t_iy;
                            }
                            t_ay += rt;
                            t_iy++;
                        }
                    }

                    if (ay <= t_ay + LadViewItem.UnitHeight)
                    {
                        return t_iy;
                    }
                    t_ay += LadViewItem.UnitHeight;
                    t_iy++;
                    return t_iy + (int)((ay - t_ay) / LadViewItem.TableHeight);
                }
                catch (System.Exception)
                {
                    return t_iy;
                }
            }
            catch (System.Exception)
            {
            }
            return a2i_iy;
        }



        /// <summary>
        /// 改变事件
        /// </summary>
        public event MVirStackEventHandler Changed;



        /// <summary>
        /// 重置并通知改变
        /// </summary>
        public void IvChanged()
        {
            // Full rebuild: cursors are rewound, totals are recomputed, and then listeners are
            // told to reset, so they read fresh YCount and ExtendHeight.
            Reset();
            UpdateYCount();
            IvChangedOnly();
        }



        /// <summary>
        /// 仅通知改变
        /// </summary>
        public void IvChangedOnly()
        {
            // Raises the same Reset event without rewinding the cursors or recomputing totals.
            Changed?.Invoke(this, new MVirStackEventArgs(Enum_MVirStackEvent.Reset, -1));
        }



        /// <summary>
        /// 梯形图行注释高度改变
        /// </summary>
        private void OnLadRowCommentHeightChanged(object sender, RowCommentHeightChangedEventArgs e)
        {
            // Applies only while the program shows the Lad form. CountDelta rows drop or take the
            // UnitHeight default and HeightDelta is the change in measured height, the same
            // adjustment _GetActualHeight makes. Example: CountDelta 1, HeightDelta 35, UnitHeight
            // 20 moves extendheight by +15.
            if (Lad.ProgType != Enum_ProgramType.Lad) return;

            extendheight -= e.CountDelta * LadViewItem.UnitHeight;
            extendheight += e.HeightDelta;

            // The pixel cursor's top moves only when its network lies after the changed one.
            if (a2i_ni > e.Net.ID)
            {
                a2i_ay -= e.CountDelta * LadViewItem.UnitHeight;
                a2i_ay += e.HeightDelta;
            }

            // The row cursor moves when it lies below the changed comment: in a later network, or
            // in the same network on its table or on a later logical row. The changed row's own
            // rows keep their top.
            if (laditem?.Net != null)
            {
                bool after = false;
                if (laditem.Net.ID > e.Net.ID)
                {
                    after = true;
                }
                else if (laditem.Net.ID >= e.Net.ID)
                {
                    if (laditem.E == Enum_ILadScanItem.Table)
                    {
                        after = true;
                    }
                    else if (laditem.Y > e.Row.ID)
                    {
                        after = true;
                    }
                }

                if (after)
                {
                    index_ay -= e.CountDelta * LadViewItem.UnitHeight;
                    index_ay += e.HeightDelta;
                }
            }
        }



        /// <summary>
        /// 功能图行注释高度改变
        /// </summary>
        private void OnFbdRowCommentHeightChanged(object sender, FbdRowCommentHeightChangedEventArgs e)
        {
            // FBD counterpart of the Lad handler, applied only while the program shows the FBD
            // form and checked against the FBD cursor item.
            if (Lad.ProgType != Enum_ProgramType.FBD) return;

            extendheight -= e.CountDelta * LadViewItem.UnitHeight;
            extendheight += e.HeightDelta;

            if (a2i_ni > e.Net.ID)
            {
                a2i_ay -= e.CountDelta * LadViewItem.UnitHeight;
                a2i_ay += e.HeightDelta;
            }

            if (fbditem?.FbdNet != null)
            {
                bool after = false;
                if (fbditem.FbdNet.ID > e.Net.ID)
                {
                    after = true;
                }
                else if (fbditem.FbdNet.ID >= e.Net.ID)
                {
                    if (fbditem.E == Enum_IFbdScanItem.Table)
                    {
                        after = true;
                    }
                    else if (fbditem.Y > e.Row.ID)
                    {
                        after = true;
                    }
                }

                if (after)
                {
                    index_ay -= e.CountDelta * LadViewItem.UnitHeight;
                    index_ay += e.HeightDelta;
                }
            }
        }



        /// <summary>
        /// 网络实际高度改变
        /// </summary>
        private void OnLadNetActualHeightChanged(object sender, NetActualHeightChangedEventArgs e)
        {
            // A change in a network's title height shifts everything after it by Delta; the total
            // is adjusted whatever form is shown.
            extendheight += e.Delta;

            if (a2i_ni > e.Net.ID)
            {
                a2i_ay += e.Delta;
            }

            if (laditem?.Net != null)
            {
                // Within the changed network, index_ay shifts unless the cursor is on a title row.
                bool after = false;
                if (laditem.Net.ID > e.Net.ID)
                {
                    after = true;
                }
                else if (laditem.Net.ID >= e.Net.ID && laditem.E != Enum_ILadScanItem.NetworkTitle)
                {
                    after = true;
                }

                if (after)
                {
                    index_ay += e.Delta;
                }
            }
        }



        /// <summary>
        /// 程序属性即将改变
        /// </summary>
        private void OnLadPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Only program senders are handled, and the "before" values are removed here.
            if (!(sender is ILad)) return;

            ILad l = (ILad)sender;
            switch (e.PropertyName)
            {
                // The old Fbd is unhooked before it is replaced; OnLadPropertyChanged hooks the
                // new one.
                case "Fbd":
                    {
                        if (l.Fbd != null)
                        {
                            l.Fbd.RowCommentHeightChanged -= OnFbdRowCommentHeightChanged;
                        }
                        break;
                    }

                case "ActualHeight":
                    {
                        // The old program title height is removed before the change and the new
                        // one added after it, so the totals move by the difference. Example: 40 to
                        // 55 shifts extendheight, a2i_ay and, when the row cursor is past row 0,
                        // index_ay by +15.
                        extendheight -= Lad.ActualHeight;
                        a2i_ay -= Lad.ActualHeight;
                        if (index > 0)
                        {
                            index_ay -= Lad.ActualHeight;
                        }
                        break;
                    }
            }
        }



        /// <summary>
        /// 程序属性已改变
        /// </summary>
        private void OnLadPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Pairs with OnLadPropertyChanging: the new Fbd is hooked here, and the new title
            // height is added back.
            if (!(sender is ILad)) return;

            ILad l = (ILad)sender;
            switch (e.PropertyName)
            {
                case "Fbd":
                    {
                        if (l.Fbd != null)
                        {
                            l.Fbd.RowCommentHeightChanged += OnFbdRowCommentHeightChanged;
                        }
                        break;
                    }

                case "ActualHeight":
                    {
                        extendheight += Lad.ActualHeight;
                        a2i_ay += Lad.ActualHeight;
                        if (index > 0)
                        {
                            index_ay += Lad.ActualHeight;
                        }
                        break;
                    }
            }
        }
    }
}

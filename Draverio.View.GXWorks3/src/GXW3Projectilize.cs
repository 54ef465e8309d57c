/*
 * Keeps an observable list of GXW3LadCore wrappers in step with a project's ladders and provides
 * layout helpers for ladder units. The constructor fills the list with LadderReset and then
 * subscribes to the project's LadChanged event, whose handler adds, removes or fully rebuilds
 * wrappers. Dispose detaches that handler and drops the project reference. GetPreferredWidth and
 * GetPreferredHeight give a unit's grid size, and Rebuild moves units whose width changed and
 * marks the net and its parent as modified.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders;
using Draverio.Core;
using System.Windows.Controls;

namespace Draverio.View.GXWorks3
{
    /// <summary>
    /// プロジェクトの投映を表します。
    /// </summary>
    public class GXW3Projectilize : IGXW3Projectilize, IDisposable
    {
        Draverio.Common.IProject project;
        System.Collections.ObjectModel.ObservableCollection<GXW3LadCore> lads;

        /// <summary>
        /// 対象プロジェクトを取得します。
        /// </summary>
        public Draverio.Common.IProject Project
        {
            get { return project; }
        }

        /// <summary>
        /// 投映対象となるラダーのコレクションを取得します。
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<GXW3LadCore> Lads
        {
            get { return lads; }
        }

        /// <summary>
        /// Exposes the same collection through the interface; IEnumerable is covariant, so no copy
        /// is made.
        /// </summary>
        System.Collections.Generic.IEnumerable<IGXW3LadCore> IGXW3Projectilize.Lads
        {
            get { return Lads; }
        }

        /// <summary>
        /// GXW3Projectilize クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="_project">対象プロジェクト。</param>
        public GXW3Projectilize(Draverio.Common.IProject _project)
        {
            project = _project;
            lads = new System.Collections.ObjectModel.ObservableCollection<GXW3LadCore>();
            // The list is filled before subscribing, so the handler only sees changes made after
            // the initial build.
            LadderReset();
            project.LadChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnProjectLadderCollectionChanged);
        }

        /// <summary>
        /// 使用しているリソースを直ちに解放します。
        /// </summary>
        public void Dispose()
        {
            // A new delegate for the same method and target compares equal, so this removes the
            // handler added in the constructor.
            project.LadChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnProjectLadderCollectionChanged);
            project = null;
        }

        /// <summary>
        /// ラダー投映を完全に再構築します。
        /// </summary>
        public void LadderReset()
        {
            lads.Clear();
            foreach (ILad item in project.Lads)
            {
                GXW3LadCore gxwlad = new GXW3LadCore(item);
                // Each wrapper is updated before it is added, so collection observers never see
                // one that has not been updated.
                gxwlad.Update();
                lads.Add(gxwlad);
            }
        }

        /// <summary>
        /// 指定された接点／コイルの投影上の望ましい幅を取得します。
        /// </summary>
        /// <param name="unit">対象接点／コイル。</param>
        /// <returns>
        /// 投影上の望ましい幅。
        /// </returns>
        public int GetPreferredWidth(ILadUnit unit)
        {
            // A null unit, type or shape leaves shape null, which matches no case and falls
            // through to the default width of 1.
            Enum_ILadUnitShape? shape = unit?.Type?.Shape?.E;
            switch (shape)
            {
                case Enum_ILadUnitShape.Input:
                    // Input units with 0 or 1 items take one cell; otherwise one extra cell is
                    // added, so Count 3 gives width 4.
                    if (unit.Count == 0) return 1;
                    if (unit.Count == 1) return 1;
                    return unit.Count + 1;

                case Enum_ILadUnitShape.Output:
                    if (unit.Count == 0) return 1;
                    // C and OUTT coils stay one cell wide whatever their Count.
                    if (unit.Type.E == Enum_ILadUnitType.C || unit.Type.E == Enum_ILadUnitType.OUTT) return 1;
                    return unit.Count + 1;

                case Enum_ILadUnitShape.OutputRect:
                    if (unit.Type.E == Enum_ILadUnitType.LibFunc) return unit.Type.DefaultWidth;
                    return unit.Count + 1;

            }

            return 1;
        }

        /// <summary>
        /// 指定された接点／コイルの投影上の望ましい高さを取得します。
        /// </summary>
        /// <param name="unit">対象接点／コイル。</param>
        /// <returns>
        /// 投影上の望ましい高さ。
        /// </returns>
        public int GetPreferredHeight(ILadUnit unit)
        {
            // Unlike GetPreferredWidth, this has no null guard, so unit and unit.Type must be
            // non-null.
            if (unit.Type.E == Enum_ILadUnitType.LibFunc) return unit.Type.DefaultHeight;

            return 1;
        }

        /// <summary>
        /// 指定されたラダーネットの接点／コイルを再構築します。
        /// </summary>
        /// <param name="net">対象ラダーネット。</param>
        public void Rebuild(ILadNet net)
        {
            // Placement uses blocks of maxX - 2 = 10 columns, anchored at columns 11, 21, 31 and
            // so on.
            int maxX = 12;
            // The net is changed while the loop runs, so ToList takes a snapshot first.
            foreach (ILadUnit unit in net.GetAll().ToList())
            {
                int oldWidth = unit.Width;
                unit.Rebuild();
                int newWidth = unit.Width;

                if (newWidth > oldWidth)
                {
                    // The old width is restored before Remove, so the unit is removed with the
                    // width it was placed with.
                    unit.Width = oldWidth;
                    net.Remove(unit);

                    int x0 = unit.X;
                    int y0 = unit.Y;
                    int w = unit.Count + 1;

                    int preferredX;
                    int m;
                    {
                        int w2;
                        preferredX = x0;

                        // Scans left from the unit's column and stops at the first cell that holds
                        // a vertical line or a unit other than this one or a T unit.
                        for (w2 = preferredX; w2 > 0; w2--)
                        {
                            ILadUnit b = net.GetU(w2 - 1, y0);
                            ILadUnit v = net.GetV(w2 - 1, y0);
                            if (b != null && b != unit && b.Type.E != Enum_ILadUnitType.T || v != null)
                            {
                                break;
                            }
                        }
                        while (true)
                        {
                            // The right-edge candidate is moved to the first anchor at or past the
                            // scan result: below 11 becomes 11, and 14 rounds up to 21.
                            if (w2 < maxX - 1)
                            {
                                w2 = maxX - 1;
                            }
                            else if ((w2 - 1) % (maxX - 2) != 0)
                            {
                                for (; (w2 - 1) % (maxX - 2) != 0; w2++) ;
                            }
                            else if (net.GetR(w2 - w + 1, w2 - 1, y0, y0).FirstOrDefault(hit => hit != unit && hit.Type.E != Enum_ILadUnitType.T) != null)
                            {
                                w2 += maxX - 2;
                            }
                            else if (net.GetR(w2 - w + 1, w2 - 1, y0 - 1, y0 - 1).FirstOrDefault(hit => hit.Type.E == Enum_ILadUnitType.程序结束_可读取) != null)
                            {
                                w2 += maxX - 2;
                            }
                            else break;
                        }

                        m = w2;
                        // The anchor is the right edge, so with anchor 11 and newWidth 3 the unit
                        // starts at column 9.
                        m -= newWidth - 1;
                    }

                    unit.X = m;
                    unit.Width = newWidth;
                    net.Set(unit);

                    if (preferredX < m)
                    {
                        // Fills the gap left of the moved unit with a horizontal line; with x0 = 3
                        // and m = 9 this covers columns 3 to 8.
                        net.SetH(y0, preferredX, m - 1);
                    }
                }
                else if (newWidth < oldWidth)
                {
                    unit.Width = oldWidth;
                    net.Remove(unit);
                    // A narrower unit keeps its right edge: old width 4 and new width 2 at X = 5
                    // move it to X = 7, and columns 5 and 6 get a horizontal line.
                    unit.X += oldWidth - newWidth;
                    unit.Width = newWidth;
                    net.Set(unit);
                    net.SetH(unit.Y, unit.X - oldWidth + newWidth, unit.X - 1);
                }
            }

            // These flags are set even when no unit's width changed.
            net.IsModified = true;
            net.IsAccepted = false;
            net.IsStructureAccepted = false;

            if (net.Parent != null)
            {
                net.Parent.IsModified = true;
                net.Parent.IsAccepted = false;
            }
        }

        private void OnProjectLadderCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                // A Reset carries no item lists, so the whole list is rebuilt from project.Lads.
                LadderReset();
                return;
            }

            if (e.OldItems != null)
            {
                foreach (ILad lad in e.OldItems)
                {
                    // Wrappers are matched to removed ladders with ==, and only the first match is
                    // removed.
                    GXW3LadCore gxwlad = lads.FirstOrDefault(_gxwlad => _gxwlad.Lad == lad);
                    if (gxwlad != null)
                    {
                        lads.Remove(gxwlad);
                    }
                }
            }

            if (e.NewItems != null)
            {
                foreach (ILad lad in e.NewItems)
                {
                    GXW3LadCore gxwlad = new GXW3LadCore(lad);
                    gxwlad.Update();
                    // New wrappers are appended to the end, whatever index the event reports.
                    lads.Add(gxwlad);
                }
            }
        }
    }
}

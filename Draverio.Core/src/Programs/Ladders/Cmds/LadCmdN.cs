/*
 * Commands that change which nets a ladder program holds, plus two that insert or delete rows
 * inside one net. LadCmdN does the net-list work: it takes nets out from recorded indices and
 * inserts others at recorded final indices. It then renumbers every net and moves variable
 * registration from the taken-out units to the inserted ones. The merge and split commands
 * (ladder, STL and FBD variants, and LadCmdNetEx) first build their new nets. They then fill a
 * LadCmdN with the old nets and their IDs as removals and the new nets with target indices as
 * additions, and return the command that ran, which is either that LadCmdN or a LadCmdGroup that
 * also adds units. When a merge or split has nothing to do it returns base.Redo() or itself.
 * LadCmdR and FbdCmdR use the sign of count to choose between inserting and deleting rows, and
 * Undo does the opposite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    /// <summary>
    /// 回路の追加/削除のコマンド。
    /// </summary>
    public class LadCmdN : LadCmd
    {
        /// <summary>
        /// Nets taken out by Redo and put back by Undo, paired by position with removeids. The ids
        /// must ascend, because the rebuild walks them with a single cursor.
        /// </summary>
        private List<LadNet> removes;
        /// <summary>
        /// Index of each removed net in the list before Redo. Redo checks that the net is still
        /// there, and Undo uses the same value as its position in the rebuilt list.
        /// </summary>
        private List<Int32> removeids;
        /// <summary>
        /// Nets inserted by Redo and taken out by Undo, paired by position with addids.
        /// </summary>
        private List<LadNet> adds;
        /// <summary>
        /// Final index of each added net after Redo, in ascending order. Example: survivors [A,C]
        /// with addids [1] rebuild to [A,X,C].
        /// </summary>
        private List<Int32> addids;

        /// <summary>
        /// Chooses the selection after a run. True selects the whole range of inserted or restored
        /// nets; false only sets the current position on the first one. Every run that selects
        /// something resets it to true, so a false value lasts for one run.
        /// </summary>
        private Boolean selectalladded = true;

        public LadCmdN(Lad _parent)
            : base(_parent)
        {
            removes = new List<LadNet>();
            adds = new List<LadNet>();
            removeids = new List<Int32>();
            addids = new List<Int32>();
        }

        /// <summary>
        /// The lists are exposed as IList so callers and collection initializers can fill them
        /// before the first Redo. The two lists of each pair must stay the same length.
        /// </summary>
        public IList<LadNet> Removes   { get { return this.removes; } }
        public IList<Int32> RemoveIDs { get { return this.removeids; } }
        public IList<LadNet> Adds      { get { return this.adds; } }
        public IList<Int32> AddIDs    { get { return this.addids; } }

        public Boolean SelectAllAdded { get { return this.selectalladded; } set { this.selectalladded = value; } }

        /// <summary>
        /// Always true, since every run rebuilds the net list.
        /// </summary>
        public override Boolean IsNetChanged { get { return true; } }

        /// <summary>
        /// Reverses Redo with the roles swapped: added nets are expected at addids and taken out,
        /// and removed nets are reinserted at removeids. Returns itself in every case.
        /// </summary>
        public override Common.Programs.Ladders.ILadCmd Undo()
        {
            // 全部削除→全部追加状態では削除
            for (Int32 i = 0; i < this.adds.Count(); ++i)
            {
                LadNet n = this.adds[i];
                Int32 d = this.addids[i];
                // If any added net is not at its recorded index (index out of range, or another
                // net is there), the list has changed since Redo. All four lists are then emptied,
                // so this and every later run does nothing.
                if (d < 0 || d >= this.parent.Count || this.parent[d] != n)
                {
                    // ミスマッチがあったら終了
                    this.removeids.Clear();
                    this.removes.Clear();
                    this.addids.Clear();
                    this.adds.Clear();
                    return this;
                }
            }

            // 全部削除なら一時的に空回路追加
            if (this.adds.Count() == this.parent.Count && this.removes.Count() == 0)
            {
                // If Undo would leave the program with no nets (every net was an addition and
                // nothing comes back), an empty net is recorded as a removal at index 0. It stays
                // in removes, so the next Redo takes it out again.
                LadNet n = new LadNet(this.parent);
                this.removes.Add(n);
                this.removeids.Add(0);
            }

            // 追加分を外す
            List<LadNet> nets = new List<LadNet>();;
            // Copies the surviving nets and skips those at addids. Example: [A,X,C] with addids
            // [1] gives [A,C].
            for (Int32 i = 0, add = 0; i < this.parent.Count; ++i)
            {
                if (add < this.addids.Count() && this.addids[add] == i)
                {
                    // 追加回路は飛ばす
                    add++;
                    continue;
                }
                nets.Add(this.parent.Nets[i]);
            }
            // The list is cleared and rebuilt rather than edited by index, so every stored index
            // refers to a position in the final order.
            this.parent.Nets.Clear();

            // 削除分を挿入
            for (Int32 i = 0, nidx = 0, ridx = 0; nidx < nets.Count() || ridx < this.removes.Count(); ++i)
            {
                // A restored net is placed when its recorded index equals the current length of
                // the rebuilt list. Example: [A,C] with removeids [1] gives [A,B,C].
                if (ridx < this.removeids.Count() && this.removeids[ridx] == this.parent.Nets.Count())
                {
                    // 削除回路挿入
                    this.parent.Nets.Add(this.removes[ridx]);
                    ++ridx;
                    continue;
                }
                // Recorded indices must lie within the final list, because the loop stops once the
                // survivors run out and no index matches the current length.
                if (nidx >= nets.Count())
                {
                    break;
                }
                // 自回路追加
                this.parent.Nets.Add(nets[nidx]);
                ++nidx;
            }

            // 回路番号再割り当て
            for (Int32 i = 0; i < this.parent.Count; ++i)
            {
                // Every net gets the parent and an ID equal to its position. The mismatch check
                // above and the merge commands' use of n.ID as an index both depend on this.
                this.parent[i].Parent = this.parent;
                this.parent[i].ID     = i;
            }

            // 親レファレンス再割り当て
            foreach (LadNet n in this.adds)    { n.Parent = null;        }
            foreach (LadNet n in this.removes) { n.Parent = this.parent; }

            // 削除ユニットの変数登録解除
            foreach (LadNet n in this.adds)
            {
                // Units of the nets taken out are unregistered from variable information before
                // any restored unit is registered.
                LadUnit.ValInfoUnregist(n.GetAll().ToList());
            }
            // 復帰したユニットの変数登録
            foreach (LadNet n in this.removes)
            {
                List<Common.Programs.Ladders.ILadUnit> lus = n.GetAll().ToList();
                n.GMIdList = null;  // 本来は string.Empty にすると永久的にグループ参照できなくなる
                // For each restored net, units are registered, then refreshed by UpdateEx, then
                // have their used IDs cleared, all on the net's full unit list.
                LadUnit.ValInfoRegist(lus);
                LadUnit.UpdateEx(lus);
                LadUnit.ClearUsedIds(lus);
            }

            // もし削除があったならそこを選択状態にする
            if (this.removes.Count() > 0)
            {
                // このコマンドの選択状態とは…
                // 追加が有ったなら、追加範囲のみ選択
                // なければ、ユニットの選択操作は無しでカレントを変更
                if (this.selectalladded)
                {
                    // Selection updates go through the main window's dispatcher. Here the range
                    // from the first to the last restored net is selected.
                    Common.App.MW.DispatcherInvoke(() =>
                    {
                        this.parent.Select.Enter(this.removes.FirstOrDefault());
                        this.parent.Select.Shift(this.removes.LastOrDefault());
                    });
                }
                else
                {
                    Common.App.MW.DispatcherInvoke(() =>
                    {
                        this.parent.Select.Enter(this.removes.FirstOrDefault(), 0, 0);
                    });
                }

                // Resets the flag, so a false set by a caller affects only this run.
                this.selectalladded = true;
            }
            else
            {
                // With nothing restored there is no net to select, so only Repair is run on the
                // selection.
                Common.App.MW.DispatcherInvoke(() => { this.parent.Select.Repair(); });
            }

            return this;
        }

        /// <summary>
        /// Mirror of Undo. Removed nets must be at removeids and are taken out, then added nets are
        /// inserted at addids, followed by the same renumbering, registration and selection steps.
        /// Returns itself.
        /// </summary>
        public override Common.Programs.Ladders.ILadCmd Redo()
        {
            // 全部追加→全部削除状態では追加
            for (Int32 i = 0; i < this.removes.Count(); ++i)
            {
                LadNet n = this.removes[i];
                Int32 d = this.removeids[i];
                // A removed net that is no longer at its recorded index empties all four lists and
                // turns the command into a no-op.
                if (d < 0 || d >= this.parent.Count || this.parent[d] != n)
                {
                    // ミスマッチがあったら終了
                    this.removeids.Clear();
                    this.removes.Clear();
                    this.addids.Clear();
                    this.adds.Clear();
                    return this;
                }
            }

            // 全部削除なら一時的に空回路追加
            if (this.removes.Count() == this.parent.Count && this.adds.Count() == 0)
            {
                // If removing would leave no nets and nothing is added, an empty net is added at
                // index 0 and kept in adds. The next Undo then takes it out while restoring the
                // originals.
                LadNet n = new LadNet(this.parent);
                this.adds.Add(n);
                this.addids.Add(0);
            }

            // 一時バッファ準備
            List<LadNet> nets = new List<LadNet>();

            // 削除分を外す
            for (Int32 i = 0, del = 0; i < this.parent.Count; ++i)
            {
                // Example: [A,B,C] with removeids [1] leaves [A,C].
                if (del < this.removeids.Count() && this.removeids[del] == i)
                {
                    // 削除回路は飛ばす
                    del++;
                    continue;
                }
                nets.Add(this.parent.Nets[i]);
            }
            this.parent.Nets.Clear();

            // 追加分を挿入
            for (Int32 i = 0, nidx = 0, aidx = 0; nidx < nets.Count() || aidx < this.addids.Count(); ++i)
            {
                // Example: [A,C] with addids [1,2] rebuilds as A, then X at length 1, then Y at
                // length 2, then C, giving [A,X,Y,C].
                if (aidx < this.addids.Count() && this.addids[aidx] == parent.Nets.Count())
                {
                    // 挿入回路挿入
                    this.parent.Nets.Add(this.adds[aidx]);
                    ++aidx;
                    continue;
                }
                if (nidx >= nets.Count())
                {
                    break;
                }
                // 自回路追加
                this.parent.Nets.Add(nets[nidx]);
                ++nidx;
            }

            // 回路番号再割り当て
            for (Int32 i = 0; i < this.parent.Count; ++i)
            {
                this.parent[i].Parent = this.parent;
                this.parent[i].ID     = i;
            }

            // 親レファレンス再割り当て
            foreach (LadNet n in this.removes) { n.Parent = null;        }
            foreach (LadNet n in this.adds)    { n.Parent = this.parent; }

            // 削除ユニットの変数登録解除
            foreach (LadNet n in this.removes)
            {
                LadUnit.ValInfoUnregist(n.GetAll().ToList());
            }
            // 復帰したユニットの変数登録
            foreach (LadNet n in this.adds)
            {
                List<Common.Programs.Ladders.ILadUnit> lus = n.GetAll().ToList();
                n.GMIdList = null;  // 本来は string.Empty にすると永久的にグループ参照できなくなる
                LadUnit.ValInfoRegist(lus);
                LadUnit.UpdateEx(lus);
                LadUnit.ClearUsedIds(lus);
            }

            // もし追加があったならそこを選択状態にする
            if (this.adds.Count() > 0)
            {
                // このコマンドの選択状態とは…
                // 追加が有ったなら、追加範囲のみ選択
                // なければ、ユニットの選択操作は無しでカレントを変更
                if (this.selectalladded)
                {
                    Common.App.MW.DispatcherInvoke(() =>
                    {
                        this.parent.Select.Enter(this.adds.FirstOrDefault());
                        this.parent.Select.Shift(this.adds.LastOrDefault());
                    });
                }
                else
                {
                    Common.App.MW.DispatcherInvoke(() =>
                    {
                        this.parent.Select.Enter(this.adds.FirstOrDefault(), 0, 0);
                    });
                }

                this.selectalladded = true;
            }
            else
            {
                Common.App.MW.DispatcherInvoke(() => { this.parent.Select.Repair(); });
            }

            return this;
        }
        /// <summary>
        /// Flags the ladder, STL and FBD views and lists every net on both sides, added and
        /// removed.
        /// </summary>
        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Common.Programs.Ladders.Enum_ILadCmdReport.Lad;
            rep.E |= Common.Programs.Ladders.Enum_ILadCmdReport.Stl;
            rep.E |= Common.Programs.Ladders.Enum_ILadCmdReport.Fbd;
            foreach (LadNet n in this.adds)    { rep.Add(n); }
            foreach (LadNet n in this.removes) { rep.Add(n); }
        }
    }

    /// <summary>
    /// 回路拡張操作コマンド。
    /// </summary>
    public class LadCmdNetEx : LadCmd
    {
        /// <summary>
        /// Chooses the operation; values other than Merge and Split fall back to base.Redo().
        /// </summary>
        private Enum_LadCmdNetEx e;
        /// <summary>
        /// n0..n1 is an inclusive net index range. y0..y1 is an inclusive row range inside net n0,
        /// used by Split.
        /// </summary>
        private Int32 n0, n1, x0, x1, y0, y1;

        public LadCmdNetEx(Lad _lad, Enum_LadCmdNetEx _e, Int32 _n0, Int32 _n1, Int32 _x0, Int32 _x1, Int32 _y0, Int32 _y1)
            : base(_lad)
        {
            this.e = _e;
            this.n0 = _n0;
            this.n1 = _n1;
            this.x0 = _x0;
            this.x1 = _x1;
            this.y0 = _y0;
            this.y1 = _y1;
        }

        public Enum_LadCmdNetEx E  { get { return this.e;  } }
        public Int32 N0 { get { return this.n0; } }
        public Int32 N1 { get { return this.n1; } }
        public Int32 X0 { get { return this.x0; } }
        public Int32 X1 { get { return this.x1; } }
        public Int32 Y0 { get { return this.y0; } }
        public Int32 Y1 { get { return this.y1; } }

        public override Boolean IsNetChanged { get { return true; } }

        /// <summary>
        /// Leaves this command's own state unchanged. It builds a LadCmdGroup from a net-list
        /// command and unit-adding commands, runs the group and returns it, so the returned command
        /// is the one that changed the program.
        /// </summary>
        public override Common.Programs.Ladders.ILadCmd Redo()
        {
            switch (this.e)
            {
                case Enum_LadCmdNetEx.Merge:
                    {
                        // 新規回路作成
                        LadNet nn = new LadNet(this.parent);
                        // Nets編集コマンド
                        LadCmdN cn = new LadCmdN(this.parent);
                        // 追加されたネット
                        LadCmdUnit cu = new LadCmdUnit(nn);
                        // グループコマンド
                        LadCmdGroup cg = new LadCmdGroup(this.parent);

                        // Running row offset: each source net's cloned units move down by the
                        // total height of the non-null nets before it. Example: heights 2 and 3
                        // start the second net's units at row 2.
                        Int32 wy = 0;
                        for (Int32 i = this.n0; i <= this.n1; ++i)
                        {
                            Common.Programs.Ladders.ILadNet on = this.parent[i];
                            // Null entries are skipped and add no height.
                            if (on == null)
                            {
                                continue;
                            }

                            cn.Removes.Add((LadNet)on);
                            cn.RemoveIDs.Add(i);

                            // The merged net is added once, at the index of the first non-null
                            // source net, which is its position once the range is gone.
                            if (cn.Adds.Count() == 0)
                            {
                                cn.Adds.Add(nn);
                                cn.AddIDs.Add(i);
                            }

                            // 結合対象のユニットを追加
                            foreach (Common.Programs.Ladders.ILadUnit u in on.GetAll())
                            {
                                // Units are cloned into nn, so the removed nets keep their own
                                // units untouched.
                                Common.Programs.Ladders.ILadUnit nu = u.Clone(nn);
                                nu.Y += wy;
                                cu.LadAdds.Add((LadUnit)nu);
                            }
                            wy += on.Height;
                        }

                        // cn runs before cu in the group, so nn is already in the program when the
                        // cloned units are added to it.
                        cg.Cmds.Add(cn);
                        cg.Cmds.Add(cu);
                        cg.Redo();

                        return cg;
                    }
                case Enum_LadCmdNetEx.Split:
                    {
                        // 0枚か複数枚なら作動しない
                        if (this.n0 != this.n1)
                        {
                            return this;
                        }

                        LadNet on = (LadNet)this.parent[this.n0];
                        // nullの場合も作動しない
                        if (on == null)
                        {
                            return this;
                        }

                        // LadGroupCommand
                        LadCmdGroup cg = new LadCmdGroup(this.parent);

                        // LadCommandN
                        LadCmdN cn = new LadCmdN(parent);
                        cn.Removes.Add(on);
                        cn.RemoveIDs.Add(this.n0);
                        cg.Cmds.Add(cn);

                        // 上側の回路（空の場合は生成されない）
                        if (this.y0 > 0)
                        {
                            // Ladネット
                            LadNet n0 = new LadNet(this.parent);
                            // Each part's target index is n0 plus the number of parts added so
                            // far, so up to three parts sit at consecutive indices from n0 in
                            // top-to-bottom order. Example: height 6, y0 = 2, y1 = 3 gives rows
                            // 0–1, 2–3 and 4–5.
                            cn.AddIDs.Add(this.n0 + cn.Adds.Count());
                            cn.Adds.Add(n0);
                            // Unitの追加コマンド
                            LadCmdUnit cu0 = new LadCmdUnit(n0);
                            cg.Cmds.Add(cu0);

                            // Upper part: rows 0 through y0 - 1, cloned into the new net.
                            foreach (Common.Programs.Ladders.ILadUnit u in on.GetR(0, on.Width, 0, this.y0 - 1))
                            {
                                Common.Programs.Ladders.ILadUnit nu = u.Clone(n0);
                                cu0.LadAdds.Add((LadUnit)nu);
                            }
                        }

                        // 中側の回路（空の場合は生成されない）
                        if (this.y1 >= this.y0)
                        {
                            // Ladネット
                            LadNet n0 = new LadNet(this.parent);
                            cn.AddIDs.Add(this.n0 + cn.Adds.Count());
                            cn.Adds.Add(n0);
                            // Unitの追加コマンド
                            LadCmdUnit cu0 = new LadCmdUnit(n0);
                            cg.Cmds.Add(cu0);

                            // Middle part: rows y0 through y1.
                            foreach (Common.Programs.Ladders.ILadUnit u in on.GetR(0, on.Width, this.y0, this.y1))
                            {
                                Common.Programs.Ladders.ILadUnit nu = u.Clone(n0);
                                cu0.LadAdds.Add((LadUnit)nu);
                            }
                        }

                        // 下側の回路（空の場合は生成されない）
                        if (on.Height > this.y1 + 1)
                        {
                            // Ladネット
                            LadNet n0 = new LadNet(this.parent);
                            cn.AddIDs.Add(this.n0 + cn.Adds.Count());
                            cn.Adds.Add(n0);
                            // Unitの追加コマンド
                            LadCmdUnit cu0 = new LadCmdUnit(n0);
                            cg.Cmds.Add(cu0);

                            // Lower part: rows from y1 + 1 to the bottom.
                            foreach (Common.Programs.Ladders.ILadUnit u in on.GetR(0, on.Width, this.y1 + 1, on.Height))
                            {
                                Common.Programs.Ladders.ILadUnit nu = u.Clone(n0);
                                cu0.LadAdds.Add((LadUnit)nu);
                            }
                        }

                        // Removing the original and adding the parts' units run together as one
                        // group, and the group is returned.
                        cg.Redo();
                        return cg;
                    }
                default:
                    return base.Redo();
            }
        }

    }

    /// <summary>
    /// ネットワーク結合コマンド。
    /// </summary>
    public class LadCmdNetMerge : LadCmd
    {
        /// <summary>
        /// Inclusive index range to merge; indices outside the net list are skipped.
        /// </summary>
        private Int32 n0, n1;
        /// <summary>
        /// Created once in the constructor, so every Redo refills and reinserts the same net
        /// object.
        /// </summary>
        private LadNet merged;

        public LadCmdNetMerge(Lad _parent, Int32 _n0, Int32 _n1)
            : base(_parent)
        {
            this.n0 = _n0;
            this.n1 = _n1;
            this.merged = new LadNet(this.parent);
        }

        public Int32 N0          { get { return this.n0; } }
        public Int32 N1          { get { return this.n1; } }
        public LadNet Merged { get { return this.merged; } }

        public override Boolean IsNetChanged { get { return true; } }

        /// <summary>
        /// Stacks the nets in range into merged, top to bottom, and returns the LadCmdN that swaps
        /// them for it. The result is as wide as the widest net and as tall as all their heights
        /// together.
        /// </summary>
        public override Common.Programs.Ladders.ILadCmd Redo()
        {
            // 回路の最大幅
            Int32 maxw = 0;
            // 回路の全体高
            Int32 maxh = 0;
            // 結合後回路の開始位置
            Int32 offsety = 0;

            // LadCommand
            LadCmdN cn = new LadCmdN(this.parent);

            for (Int32 i = this.n0; i <= this.n1; ++i)
            {
                if (i >= 0 && i < parent.Count)
                {
                    LadNet n = this.parent.Nets[i];

                    cn.Removes.Add(n);
                    // Uses n.ID, which equals the index i while nets stay numbered the way LadCmdN
                    // numbers them. Otherwise LadCmdN's index check empties the command.
                    cn.RemoveIDs.Add(n.ID);

                    maxw = Math.Max(maxw, n.Width);
                    maxh += n.Height;
                }
            }

            this.merged.ID     = this.n0;
            this.merged.Width  = maxw;
            this.merged.Height = maxh;
            foreach (LadNet n in cn.Removes)
            {
                // Loads all rows of each net at row offset offsety. Example: heights 3 and 2 place
                // the second net on rows 3–4 of a 5-row result.
                this.merged.Load(n, 0, n.Width, 0, n.Height - 1, 0, offsety);
                offsety += n.Height;
            }

            // コメントは改行しながら結合していく
            StringBuilder sb = new StringBuilder();
            foreach (LadNet n in cn.Removes)
            {
                if (!String.IsNullOrEmpty(n.Comment))
                {
                    // AppendLine ends every kept comment with a newline, including the last; null
                    // or empty comments are left out.
                    sb.AppendLine(n.Comment);
                }
            }
            this.merged.Comment = sb.ToString();

            cn.Adds.Add(this.merged);
            cn.AddIDs.Add(this.n0);

            // Returns the LadCmdN, whose Redo returns itself, not this command.
            return cn.Redo();
        }

        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Common.Programs.Ladders.Enum_ILadCmdReport.Lad;
            // Only the ladder view is flagged, and only the merged net is listed.
            rep.Add(this.merged);
        }

    }

    /// <summary>
    /// ネットワーク結合コマンド。
    /// </summary>
    public class StlCmdNetMerge : LadCmd
    {
        private Int32 n0, n1;
        private LadNet merged;

        public StlCmdNetMerge(Lad _parent, Int32 _n0, Int32 _n1)
            : base(_parent)
        {
            this.n0 = _n0;
            this.n1 = _n1;
            this.merged = new LadNet(this.parent);
        }

        public Int32 N0          { get { return this.n0; } }
        public Int32 N1          { get { return this.n1; } }
        public LadNet Merged { get { return this.merged; } }

        public override Boolean IsNetChanged { get { return true; } }

        /// <summary>
        /// Joins the STL unit lists of the nets in range, in order, into merged's STL net, and
        /// swaps merged in at n0 through LadCmdN.
        /// </summary>
        public override Common.Programs.Ladders.ILadCmd Redo()
        {
            Draverio.Core.Programs.STLs.StlNet mst = this.merged.StlNet;

            LadCmdN cn = new LadCmdN(this.parent);
            for (Int32 i = this.n0; i <= this.n1; ++i)
            {
                if (i >= 0 && i < parent.Count)
                {
                    LadNet n = this.parent.Nets[i];
                    // Nets without an STL net are neither merged nor removed.
                    if (n.StlNet != null)
                    {
                        cn.Removes.Add(n);
                        cn.RemoveIDs.Add(n.ID);
                    }
                }
            }

            this.merged.ID = this.n0;
            this.merged.ProgType = Common.Programs.Ladders.Enum_ProgramType.Stl;
            // Cleared before filling because merged is reused across runs.
            mst.Clear();
            foreach (LadNet n in cn.Removes)
            {
                Draverio.Core.Programs.STLs.StlNet s = n.StlNet;
                if (s == null)
                {
                    continue;
                }
                for (Int32 i = 0; i < s.Count; ++i)
                {
                    Draverio.Core.Programs.STLs.StlUnit su = s[i] as Draverio.Core.Programs.STLs.StlUnit;
                    if (su != null)
                    {
                        // Each unit is cloned into mst. Entries that are not StlUnit, or whose
                        // clone is not one, are dropped.
                        su = su.Clone(mst) as Draverio.Core.Programs.STLs.StlUnit;
                        if (su != null)
                        {
                            mst.Add(su);
                        }
                    }
                }
            }

            // If no net in range has an STL net, nothing is removed and merged is only inserted at
            // n0.
            cn.Adds.Add(this.merged);
            cn.AddIDs.Add(this.n0);

            return cn.Redo();
        }

        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Common.Programs.Ladders.Enum_ILadCmdReport.Stl;
            rep.Add(this.merged);
        }

    }

    /// <summary>
    /// ネットワーク結合コマンド。
    /// </summary>
    public class FbdCmdNetMerge : LadCmd
    {
        private Int32 n0, n1;
        private LadNet merged;

        public FbdCmdNetMerge(Lad _parent, Int32 _n0, Int32 _n1)
            : base(_parent)
        {
            this.n0 = _n0;
            this.n1 = _n1;
            this.merged = new LadNet(this.parent);
        }

        public Int32 N0          { get { return this.n0; } }
        public Int32 N1          { get { return this.n1; } }
        public LadNet Merged { get { return this.merged; } }

        public override Boolean IsNetChanged { get { return true; } }

        /// <summary>
        /// Stacks the FBD nets in range into merged's FBD net. Width is the widest width and height
        /// is the summed heights, both taken from the FBD nets, not from the ladder nets.
        /// </summary>
        public override Common.Programs.Ladders.ILadCmd Redo()
        {
            Draverio.Core.Programs.FBDs.FbdNet mf = this.merged.FbdNet;
            Int32 maxw = 0;
            Int32 maxh = 0;
            Int32 offsety = 0;
            LadCmdN cn = new LadCmdN(this.parent);
            for (Int32 i = this.n0; i <= this.n1; ++i)
            {
                if (i >= 0 && i < parent.Count)
                {
                    LadNet n = this.parent.Nets[i];
                    Draverio.Core.Programs.FBDs.FbdNet f = n.FbdNet;
                    if (f != null)
                    {
                        cn.Removes.Add(n);
                        cn.RemoveIDs.Add(n.ID);
                        maxw = Math.Max(maxw, f.Width);
                        maxh += f.Height;
                    }
                }
            }
            this.merged.ID = this.n0;
            this.merged.ProgType = Common.Programs.Ladders.Enum_ProgramType.Fbd;
            mf.Width = maxw;
            mf.Height = maxh;
            foreach (LadNet n in cn.Removes)
            {
                Draverio.Core.Programs.FBDs.FbdNet f = n.FbdNet;
                if (f != null)
                {
                    // Loads all rows of each FBD net at the running offset. Example: heights 4 and
                    // 1 put the second net on row 4.
                    mf.Load(f, 0, f.Width, 0, f.Height - 1, 0, offsety);
                    offsety += f.Height;
                }
            }

            cn.Adds.Add(this.merged);
            cn.AddIDs.Add(this.n0);

            return cn.Redo();
        }

        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Common.Programs.Ladders.Enum_ILadCmdReport.Fbd;
            rep.Add(this.merged);
        }

    }

    /// <summary>
    /// ネットワーク分割コマンド。
    /// </summary>
    public class LadCmdNetSplit : LadCmd
    {
        private LadNet net;
        /// <summary>
        /// First row of the lower part.
        /// </summary>
        private Int32 y;

        public LadCmdNetSplit(LadNet _net, Int32 _y) : base(_net.Parent) { this.net = _net; this.y = _y; }

        public LadNet Net { get { return this.net; } }
        public Int32 Y   { get { return this.y; } }

        public override Boolean IsNetChanged { get { return true; } }

        /// <summary>
        /// Splits the net into rows 0..y-1, which keep the comment, and rows y..Height-1, which get
        /// an empty comment. The parts go to the net's ID and ID + 1, and the LadCmdN is returned;
        /// when no split happens, base.Redo() is returned.
        /// </summary>
        public override Common.Programs.Ladders.ILadCmd Redo()
        {
            // 先頭行の場合は分割処理無し
            if (this.y == 0)
            {
                return base.Redo();
            }

            // 分割する一つ上に縦線が来てたら分割処理無し
            // 縦線がひとつでもあったら分割NG
            if (this.net.GetR(0, this.net.Width, this.y - 1, this.y - 1).Count(unit => { return unit.IsVLine;}) > 0)
            {
                return base.Redo();
            }

            // Netに加えられたCommand
            LadCmdN cn = new LadCmdN(this.parent) { Removes = { this.net }, RemoveIDs = { this.net.ID } };

            // 分割後のNet
            LadNet n0 = new LadNet(this.parent);
            LadNet n1 = new LadNet(this.parent);
            n0.Comment = this.net.Comment;
            n1.Comment = string.Empty;
            // Example: a 5-row net split at y = 2 gives n0 with rows 0–1 and n1 with rows 2–4.
            n0.Load(this.net, 0, this.net.Width, 0, this.y - 1);
            n1.Load(this.net, 0, this.net.Width, this.y, this.net.Height - 1);
            cn.Adds.Add(n0);
            cn.Adds.Add(n1);
            // The first part takes the original's index and the second the next, so every later
            // net moves down by one.
            cn.AddIDs.Add(this.net.ID);
            cn.AddIDs.Add(this.net.ID + 1);

            return cn.Redo();
        }

    }

    /// <summary>
    /// ネットワーク分割コマンド。
    /// </summary>
    public class StlCmdNetSplit : LadCmd
    {
        private Draverio.Core.Programs.STLs.StlNet net;
        private Int32 y;

        public StlCmdNetSplit(Draverio.Core.Programs.STLs.StlNet _net, Int32 _y) : base(_net.LadNet.Parent) { this.net = _net; this.y = _y; }

        public Draverio.Core.Programs.STLs.StlNet Net { get { return this.net; } }
        public Int32 Y   { get { return this.y; } }

        public override Boolean IsNetChanged { get { return true; } }

        /// <summary>
        /// Here y counts STL units rather than grid rows, and no line check is made. Units with
        /// index below y go to the first new net and the rest to the second. Example: 5 units with
        /// y = 3 split 3 and 2.
        /// </summary>
        public override Common.Programs.Ladders.ILadCmd Redo()
        {
            // 先頭行の場合は分割処理無し
            if (this.y == 0)
            {
                return base.Redo();
            }

            // Netに加えられたCommand
            LadCmdN cn = new LadCmdN(this.parent);
            cn.Removes.Add(this.net.LadNet);
            cn.RemoveIDs.Add(this.net.LadNet.ID);

            // 分割後のNet
            LadNet n0 = new LadNet(this.parent);
            LadNet n1 = new LadNet(this.parent);
            Draverio.Core.Programs.STLs.StlNet s0 = n0.StlNet;
            Draverio.Core.Programs.STLs.StlNet s1 = n1.StlNet;
            // Both new STL nets are emptied before filling, so they hold only the cloned units.
            s0.Clear();
            s1.Clear();
            for (Int32 i = 0; i < this.net.Count; ++i)
            {
                Draverio.Core.Programs.STLs.StlUnit su = this.net[i] as Draverio.Core.Programs.STLs.StlUnit;
                if (su != null)
                {
                    Draverio.Core.Programs.STLs.StlNet ts = i < this.y ? s0 : s1;
                    su = su.Clone(ts) as Draverio.Core.Programs.STLs.StlUnit;
                    if (su != null)
                    {
                        ts.Add(su);
                    }
                }
            }
            cn.Adds.Add(n0);
            cn.Adds.Add(n1);
            cn.AddIDs.Add(this.net.LadNet.ID);
            cn.AddIDs.Add(this.net.LadNet.ID + 1);
            return cn.Redo();
        }

    }

    /// <summary>
    /// ネットワーク分割コマンド。
    /// </summary>
    public class FbdCmdNetSplit : LadCmd
    {
        private Draverio.Core.Programs.FBDs.FbdNet net;
        private Int32 y;

        public FbdCmdNetSplit(Draverio.Core.Programs.FBDs.FbdNet _net, Int32 _y) : base(_net.LadNet.Parent) { this.net = _net; this.y = _y; }

        public Draverio.Core.Programs.FBDs.FbdNet Net { get { return this.net; } }
        public Int32 Y   { get { return this.y; } }

        public override Boolean IsNetChanged { get { return true; } }

        /// <summary>
        /// Splits an FBD net at row y into two new nets at the original's ID and ID + 1. y = 0, or
        /// a blocking unit in row y - 1, returns base.Redo() instead.
        /// </summary>
        public override Common.Programs.Ladders.ILadCmd Redo()
        {
            // 先頭行の場合は分割処理無し
            if (this.y == 0)
            {
                return base.Redo();
            }

            // 分割する一つ上に縦線が来てたら分割処理無し
            // 縦線・分割線に含まれるものがひとつでもあったら分割NG
            if (this.net.GetR(0, this.net.Width, this.y - 1, this.y - 1).Count(unit =>
            {
                if (unit.IsVLine)
                {
                    return true;
                }
                // A unit whose bottom lies below row y - 1 (Y + Height > y) crosses the cut and
                // blocks the split. Example: Y = 1, Height = 2, y = 2 gives 3 > 2, so no split.
                if ((unit.Y + unit.Height) > this.y)
                {
                    return true;
                }
                return false;
            }) > 0)
            {
                return base.Redo();
            }

            // Netに加えられたCommand
            LadCmdN cn = new LadCmdN(this.parent) { Removes = { this.net.LadNet }, RemoveIDs = { this.net.LadNet.ID } };

            // 分割後のNet
            LadNet n0 = new LadNet(this.parent);
            LadNet n1 = new LadNet(this.parent);
            Draverio.Core.Programs.FBDs.FbdNet f0 = n0.FbdNet;
            Draverio.Core.Programs.FBDs.FbdNet f1 = n1.FbdNet;
            // The first part takes rows 0..y-1 and the second rows y..Height-1.
            f0.Load(this.net, 0, this.net.Width, 0, this.y - 1);
            f1.Load(this.net, 0, this.net.Width, this.y, this.net.Height - 1);
            cn.Adds.Add(n0);
            cn.Adds.Add(n1);
            cn.AddIDs.Add(this.net.LadNet.ID);
            cn.AddIDs.Add(this.net.LadNet.ID + 1);

            return cn.Redo();
        }

    }

    /// <summary>
    /// 回路内行数を選択的に追加するコマンド。
    /// </summary>
    public class LadCmdR : LadCmd
    {
        protected LadNet net;
        protected Int32 y;
        /// <summary>
        /// count &gt; 0 inserts count rows at y, count &lt; 0 deletes -count rows at y, and zero
        /// changes nothing beyond the base call.
        /// </summary>
        protected Int32 count;

        public LadCmdR(LadNet _net, Int32 _y, Int32 _count)
            : base(_net.Parent)
        {
            this.net   = _net;
            this.y     = _y;
            this.count = _count;
        }

        /// <summary>
        /// Drops the net reference after the base cleanup, so the command cannot run afterwards.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            this.net = null;
        }

        public LadNet Net     { get { return this.net; } }
        public Int32 Y       { get { return this.y; } }
        public Int32 Count   { get { return this.count; } }

        /// <summary>
        /// Reverses Redo after base.Undo(): it removes the rows Redo inserted or reinserts the rows
        /// it deleted.
        /// </summary>
        public override Common.Programs.Ladders.ILadCmd Undo()
        {
            base.Undo();

            if (count > 0)
            {
                // Units found in row y that start above it, so they reach into it from an earlier
                // row, and are not vertical lines are detached before the rows change and set back
                // afterwards. The row change therefore acts without them, and they keep their own
                // Y.
                List<Common.Programs.Ladders.ILadUnit> lus = this.net.GetR(0, this.net.Width - 1, this.y, this.y)
                    .Where(unit =>
                    {
                        if (unit.IsVLine) return false;
                        if (unit.Y >= this.y) return false;
                        return true;
                    })
                    .ToList();
                foreach (Common.Programs.Ladders.ILadUnit u in lus)    { this.net.Remove(u);   }
                this.net.RemoveR(y, this.count);
                foreach (Common.Programs.Ladders.ILadUnit u in lus)    { this.net.Set(u);      }
            }
            if (count < 0)
            {
                this.net.AddR(y, -count);
            }

            return this;
        }

        /// <summary>
        /// Runs base.Redo() first, then inserts or deletes rows at y according to the sign of
        /// count.
        /// </summary>
        public override Common.Programs.Ladders.ILadCmd Redo()
        {
            base.Redo();

            if (count > 0)
            {
                // Same detaching of units that start above row y as in Undo, around the row
                // insertion.
                List<Common.Programs.Ladders.ILadUnit> lus = this.net.GetR(0, this.net.Width - 1, this.y, this.y)
                    .Where(unit =>
                    {
                        if (unit.IsVLine) return false;
                        if (unit.Y >= this.y) return false;
                        return true;
                    })
                    .ToList();
                foreach (Common.Programs.Ladders.ILadUnit u in lus)    { this.net.Remove(u);    }
                this.net.AddR(y, this.count);
                foreach (Common.Programs.Ladders.ILadUnit u in lus)    { this.net.Set(u);       }
            }
            if (count < 0)
            {
                this.net.RemoveR(y, -count);
            }

            return this;
        }
        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            // Flags the ladder view and lists the edited net.
            rep.E |= Common.Programs.Ladders.Enum_ILadCmdReport.Lad;
            rep.Add(this.net);
        }

    }

    /// <summary>
    /// 回路内行数を選択的に追加するコマンド。
    /// </summary>
    public class FbdCmdR : LadCmd
    {
        protected Draverio.Core.Programs.FBDs.FbdNet net;
        protected Int32 y;
        protected Int32 count;

        public FbdCmdR(Draverio.Core.Programs.FBDs.FbdNet _net, Int32 _y, Int32 _count)
            : base(_net.LadNet.Parent)
        {
            this.net   = _net;
            this.y     = _y;
            this.count = _count;
        }

        public override void Dispose()
        {
            base.Dispose();
            this.net = null;
        }

        public Draverio.Core.Programs.FBDs.FbdNet Net     { get { return this.net; } }
        public Int32 Y       { get { return this.y; } }
        public Int32 Count   { get { return this.count; } }

        /// <summary>
        /// Same as LadCmdR but on an FBD net and without detaching units that cross row y.
        /// </summary>
        public override Common.Programs.Ladders.ILadCmd Redo()
        {
            base.Redo();

            if (count > 0)
            {
                this.net.AddR(y, this.count);
            }
            if (count < 0)
            {
                this.net.RemoveR(y, -count);
            }

            return this;
        }

        public override Common.Programs.Ladders.ILadCmd Undo()
        {
            base.Undo();

            if (count > 0)
            {
                this.net.RemoveR(y, this.count);
            }
            if (count < 0)
            {
                this.net.AddR(y, -count);
            }

            return this;
        }
        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Common.Programs.Ladders.Enum_ILadCmdReport.Fbd;
            // Reported through the ladder net that owns the FBD net, with only the FBD view
            // flagged.
            rep.Add(this.net.LadNet);
        }

    }

}

/*
 * Gathers automatic-read settings and turns each one into read packages of at most 16 units. Items
 * produced for the table being built are collected in CreatedItems. SetupList appends them to that
 * table and refreshes its tab on the main window's dispatcher.
 */
using Draverio.Common;
using Draverio.Common.Compile;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.Values {
    /// <summary>値の初期化テーブルの自動取得を行うクラスです。</summary>
    public class ValInitPlcLoader : ILadExReadable {
        private IValSystem vs;
        private ValInitList createdlist;
        private List<IValInitPlcLoad> loads;
        private List<ValInitItem> createditems;

        /// <summary>インスタンスを生成します。</summary>
        /// <param name="_vs">値システム</param>
        /// <param name="_createdlist">生成中の値初期化テーブル</param>
        public ValInitPlcLoader(IValSystem _vs, ValInitList _createdlist) { vs = _vs; createdlist = _createdlist; loads = new List<IValInitPlcLoad>(); createditems = new List<ValInitItem>(); }
        /// <summary>値システムを取得します。</summary>
        public IValSystem VS { get { return vs; } }
        /// <summary>生成中の値初期化テーブルを取得します。</summary>
        public ValInitList CreatedList { get { return createdlist; } }
        /// <summary>値の初期化テーブルの取得設定の一覧を取得します。</summary>
        public IList<IValInitPlcLoad> Loads { get { return loads; } }
        /// <summary>生成済みの値初期化テーブル内項目の一覧を取得します。</summary>
        public IList<ValInitItem> CreatedItems { get { return createditems; } }

        /// <summary>値初期化テーブルを設定します。</summary>
        public void SetupList() {
            // Appends every collected item in order to the table being built. Nothing is removed
            // from CreatedItems.
            foreach (var crit in createditems) createdlist.Items.Add(crit);
            App.MW.DispatcherInvoke(() => { App.MW.GetValInitTabItem()?.Update(); });
        }

        /// <summary>読み込み命令の一覧を生成します。</summary>
        public IEnumerable<ILadExRead> GetReads() {
            List<ILadExRead> ret = new List<ILadExRead>();
            foreach (IValInitPlcLoad vipl in loads) {
                // A setting with no base type or data type ends the loop, so the settings after it
                // produce no reads.
                if (vipl.Bas == null) break;
                if (vipl.Dat == null) break;
                int occ = vipl.Dat.GetOccupiedCount(vipl.Bas, vipl.Start);
                // Each package covers at most 16 units. Example: occ 2 and Count 20 give packages
                // at value 0, 8 and 16 with unit offsets 0, 16 and 32 and sizes 16, 16 and 8. An
                // occ above 16 steps one value at a time.
                for (int i=0; i<vipl.Count; i+=Math.Max(1, 16 / occ)) {
                    int count = Math.Min(16, (vipl.Count - i) * occ);
                    byte[] buffer = null;
                    // BOOL packages take one byte per 8 units (16 units need 2 bytes, 5 units need
                    // 1). CV at 200 or above takes 4 bytes per unit, and everything else takes 2.
                    if (vipl.Bas.DefaultDataType.E == Enum_IValDataType.BOOL) buffer = new byte[Math.Max(1, (count - 1) / 8 + 1)];
                    else if (vipl.Bas.E == Enum_IValBaseType.CV && vipl.Start >= 200) buffer = new byte[4 * count];
                    else buffer = new byte[2 * count];
                    ValInitPlcLoadPackage pack = new ValInitPlcLoadPackage(this, vipl, i * occ, count, buffer);
                    ret.Add(pack);
                }
            }
            return ret;
        }
    }
}

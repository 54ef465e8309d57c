/*
 * Models the comparison table of a high-speed counter: an ordered list of items plus a counter
 * mode and an invoke mode picked from shared lists. The table reads and writes itself as project
 * file headers (one table header pointing at one header per item), as a binary stream that the XML
 * form wraps in base64, as CSV rows, and as a tree of items. Each load that replaces the items
 * first disposes the old ones through ClearItems. Mode setters ignore null, so a stored mode code
 * with no matching entry leaves the current mode in place.
 */
using Draverio.Common.Comm.Datas;
using Draverio.Common.Files;
using Draverio.Common.IO;
using Draverio.Common.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.Core.Programs.Ladders.LadExs.HSCSs
{
    /// <summary>
    /// The high-speed counter comparison table: each item compares the counter with a target
    /// and sets, resets or calls when it is reached, counted absolutely or relatively, once or in
    /// cycles.
    /// </summary>
    public class HSCS : ILadEx, INotifyPropertyChanged
    {
        /// <summary>
        /// One wrapper per enum value, in Enum.GetValues order; the first entry of each list is the
        /// default mode of a new table.
        /// </summary>
        public static readonly List<HSCSCounterMode> G_CounterModes = Enum.GetValues(typeof(Enum_HSCSCounterMode)).Cast<Enum_HSCSCounterMode>().Select(e => new HSCSCounterMode(e)).ToList();
        public static readonly List<HSCSInvokeMode> G_InvokeModes = Enum.GetValues(typeof(Enum_HSCSInvokeMode)).Cast<Enum_HSCSInvokeMode>().Select(e => new HSCSInvokeMode(e)).ToList();

        private ILadUnit parent;
        private readonly ObservableCollection<HSCSItem> items = new ObservableCollection<HSCSItem>();
        private HSCSCounterMode countermode = G_CounterModes.First();
        private HSCSInvokeMode invokemode = G_InvokeModes.First();

        public HSCS(ILadUnit _parent) { parent = _parent; }

        public IList<HSCSItem> Items { get { return items; } }
        public IList<HSCSCounterMode> CounterModeList { get { return G_CounterModes; } }
        public IList<HSCSInvokeMode> InvokeModeList { get { return G_InvokeModes; } }
        /// <summary>
        /// Null is ignored, which is what lets the FirstOrDefault lookups in the loads fall back to
        /// the current mode when a code matches nothing.
        /// </summary>
        public HSCSCounterMode CounterMode { get { return countermode; } set { if (value == null) return; countermode = value; IvProp(nameof(CounterMode)); } }
        public HSCSInvokeMode InvokeMode { get { return invokemode; } set { if (value == null) return; invokemode = value; IvProp(nameof(InvokeMode)); } }

        #region Project file: one table header a unit, its items after it
        /// <summary>The pointers the table header holds: one an item.</summary>
        public int GetFileArgCount() { return items.Count; }
        public void Save(HSCSTableHeader ht)
        {
            // The network ID is the unit's parent's ID, or 0 when the unit or its parent is
            // missing; X and Y are cast to ushort, so only their low 16 bits are kept.
            ht.dwNetworkID = parent?.Parent?.ID ?? 0;
            ht.wX = (ushort)(parent?.X ?? 0);
            ht.wY = (ushort)(parent?.Y ?? 0);
            // Each item gets a freshly allocated header of type HSCSItem to fill; lpItems holds
            // their pointers in item order, one per item as GetFileArgCount counts.
            ht.lpItems = items.Select(item =>
            {
                var lh = FileFormat.AllocHeader(FileHeaderTypes.HSCSItem);
                item.Save((HSCSItemHeader)lh.Header);
                return lh.LPHeader;
            }).ToArray();
        }
        public void Load(HSCSTableHeader ht)
        {
            ClearItems();
            foreach (int lp in ht.lpItems)
            {
                var item = new HSCSItem(this);
                // Each pointer is read back as an HSCSItem header, in the order Save stored them.
                item.Load((HSCSItemHeader)FileFormat.GetHeader(lp, FileHeaderTypes.HSCSItem));
                items.Add(item);
            }
        }
        /// <summary>Once every ladder is loaded, the call items find the programs they name.</summary>
        public void IvAfterLadAll()
        {
            foreach (var item in items) item.IvAfterLadAll();
        }
        private void ClearItems()
        {
            foreach (var item in items) item.Dispose();
            items.Clear();
        }
        #endregion

        #region ILadEx
        public bool IsPlsTable { get { return false; } }
        public bool IsPlsBlock { get { return false; } }
        public bool IsPlsIdUsed { get { return false; } }
        public bool IsFileUsed { get { return false; } }
        public ILadUnit Parent { get { return parent; } set { parent = value; IvProp(nameof(Parent)); } }

        public ILadEx Clone(ILadUnit _parent)
        {
            var ret = new HSCS(_parent);
            // Loading from this copies both modes and clones each item with the new table as its
            // owner, so the two tables share no items.
            ret.Load(this);
            return ret;
        }
        public void Load(ILadEx _that)
        {
            if (!(_that is HSCS that)) return;
            CounterMode = G_CounterModes.FirstOrDefault(m => m.E == that.CounterMode.E);
            InvokeMode = G_InvokeModes.FirstOrDefault(m => m.E == that.InvokeMode.E);
            ClearItems();
            foreach (var item in that.items) items.Add(item.Clone(this));
        }
        /// <summary>Layout: counter mode, invoke mode, item count, then the items.</summary>
        public void Save(BinaryWriter bw)
        {
            bw.Write((int)countermode.E);
            bw.Write((int)invokemode.E);
            bw.Write(items.Count);
            foreach (var item in items) item.Save(bw);
        }
        public void Load(BinaryReader br)
        {
            // Fields are read in the order Save(BinaryWriter) writes them: the two mode codes,
            // then the count, then the items.
            var c = (Enum_HSCSCounterMode)br.ReadInt32();
            var i = (Enum_HSCSInvokeMode)br.ReadInt32();
            CounterMode = G_CounterModes.FirstOrDefault(m => m.E == c);
            InvokeMode = G_InvokeModes.FirstOrDefault(m => m.E == i);
            ClearItems();
            int count = br.ReadInt32();
            for (int n = 0; n < count; n++)
            {
                var item = new HSCSItem(this);
                item.Load(br);
                items.Add(item);
            }
        }
        /// <summary>
        /// The XML node keeps the binary layout in its Data attribute; a node without Data leaves
        /// the table unchanged.
        /// </summary>
        public void Save(XElement xe) { this.SaveBinary(xe); }
        public void Load(XElement xe) { this.LoadBinary(xe); }
        /// <summary>
        /// The table has no file block and no project data or unit form: SaveFile returns -1 and
        /// the other members here do nothing.
        /// </summary>
        public int SaveFile() { return -1; }
        public void LoadFile(int lpheader) { }
        public void Save(ICommProjectData data) { }
        public void Load(ICommProjectData data) { }
        public void Save(ILadUnit unit) { }
        public void Load(ILadUnit unit) { }
        /// <summary>Header row, count row, then target, operation, value a row.</summary>
        public void Save(CsvWriter cw)
        {
            // Cell 0 of each of these two rows is a label; Load reads only the cells after it.
            cw.WriteLine(Common.Properties.Resources.HSCS_Csv_Header, (int)countermode.E, (int)invokemode.E);
            cw.WriteLine(Common.Properties.Resources.HSCS_Csv_ItemsCount, items.Count);
            foreach (var item in items) cw.WriteLine(item.Target.Text, (int)item.Operation.E, item.Value.Text);
        }
        public void Load(CsvReader cr)
        {
            string[] head = cr.ReadLine();
            if (head == null || head.Length < 3) return;
            if (int.TryParse(head[1], out int c)) CounterMode = G_CounterModes.FirstOrDefault(m => (int)m.E == c);
            if (int.TryParse(head[2], out int i)) InvokeMode = G_InvokeModes.FirstOrDefault(m => (int)m.E == i);
            string[] cnt = cr.ReadLine();
            // A missing or unparsable count row returns before the items are cleared, though the
            // header row may already have changed the modes.
            if (cnt == null || cnt.Length < 2 || !int.TryParse(cnt[1], out int count)) return;
            ClearItems();
            for (int n = 0; n < count; n++)
            {
                string[] ss = cr.ReadLine();
                var item = new HSCSItem(this);
                // A missing or short row still adds a default item, so the table ends with exactly
                // the number of items the count row gives.
                if (ss != null && ss.Length >= 3)
                {
                    item.Target.Text = ss[0];
                    // An operation code that is not a number or matches nothing keeps the new
                    // item's default operation.
                    if (int.TryParse(ss[1], out int op)) item.Operation = item.OperationList.FirstOrDefault(o => (int)o.E == op) ?? item.Operation;
                    item.Value.Text = ss[2];
                }
                items.Add(item);
            }
        }
        public ILadExView CreateView() { return new HSCSView(); }
        public bool CanEdit(ILadExView view) { return view is HSCSView; }
        public ILadExError GetError()
        {
            // Only the first error, in item order, is reported.
            foreach (var item in items)
            {
                var error = item.GetError();
                if (error != null) return error;
            }
            return null;
        }
        public void ForEachLadVal(Action<ILadVal> action)
        {
            if (action == null) return;
            // Visits each item's target, then its value, in item order.
            foreach (var item in items) { action(item.Target); action(item.Value); }
        }
        public void NoticeDeviceChanged() { }
        public ILadExTree GetTree()
        {
            var tree = new LadExTree("HSCS");
            // The item count varies, so the items are a list rather than fixed-length children.
            var list = new LadExTree("Items") { IsConstLength = false };
            foreach (var item in items) list.Children.Add(item.GetTree());
            tree.Children.Add(list);
            return tree;
        }
        public void Load(ILadExTree tree)
        {
            // The tree carries no modes, so they stay as they are; only nodes named Items are
            // read, and if there are several, each clears the list and the last one wins.
            for (int i = 0; i < tree.Count; i++)
            {
                if (tree[i]?.Name != "Items") continue;
                ClearItems();
                for (int j = 0; j < tree[i].Count; j++)
                {
                    var item = new HSCSItem(this);
                    item.Load(tree[i][j]);
                    items.Add(item);
                }
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }
}

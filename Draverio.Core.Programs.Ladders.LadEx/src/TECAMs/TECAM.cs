/*
 * Holds the TECAM instruction's settings: two block start addresses and one TECAMItem per
 * Enum_TECAMItem value, built once in the constructor. Every storage form (binary, CSV, tree)
 * keeps the two addresses and each item's enum with its data. Loading matches items by enum, so
 * rows for unknown enums are skipped and items with no row keep their data. Setting either address
 * raises its own change, then an "Address" change on every item. Save and Load of an ILadUnit map
 * the addresses onto the instruction's D and M operands.
 */
using Draverio.Common.Comm.Datas;
using Draverio.Common.IO;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Datas;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs
{
    /// <summary>
    /// The TECAM instruction: one item per register of its data block (from DataParamsAddr) and
    /// per bit of its status block (from StatusBitAddr). Confirming writes the set items to the PLC.
    /// </summary>
    public class TECAM : ILadEx, ILadExWritable, INotifyPropertyChanged
    {
        private ILadUnit parent;
        private readonly List<TECAMItem> items;
        private int dataparamsaddr;
        private int statusbitaddr;

        public TECAM(ILadUnit _parent)
        {
            parent = _parent;
            items = Enum.GetValues(typeof(Enum_TECAMItem)).Cast<Enum_TECAMItem>().Select(e => new TECAMItem(this, e)).ToList();
            // The sort sets the order in which Items, both Save methods and GetTree list the
            // items.
            items.Sort(TECAMItem.CompareAddress);
        }

        public IList<TECAMItem> Items { get { return items; } }
        /// <summary>
        /// Linear search that returns null when no item carries e; every caller here checks for
        /// that with ?. or a null test.
        /// </summary>
        public TECAMItem this[Enum_TECAMItem e] { get { return items?.FirstOrDefault(i => i.E == e); } }

        /// <summary>First D register of the data block, and first M bit of the status block.</summary>
        public int DataParamsAddr { get { return dataparamsaddr; } set { dataparamsaddr = value; IvProp(nameof(DataParamsAddr)); IvItems("Address"); } }
        public int StatusBitAddr { get { return statusbitaddr; } set { statusbitaddr = value; IvProp(nameof(StatusBitAddr)); IvItems("Address"); } }

        /// <summary>The X source (D48) is a high-speed counter (Cv).</summary>
        public bool IsD48_Cv { get { return this[Enum_TECAMItem.D48_XType]?.Data == 2; } }

        /// <summary>Rebuilds the choices that depend on other items (D50 follows D48).</summary>
        public void ResetSelections()
        {
            this[Enum_TECAMItem.D50_XPosIndex]?.ResetD50();
            this[Enum_TECAMItem.D72_FixSignal]?.ResetD72();
        }
        /// <summary>
        /// Raises the change on each item, so bindings to an item's Address are read again after a
        /// block address changes.
        /// </summary>
        private void IvItems(string name) { foreach (var item in items) item.IvProp(name); }

        /// <summary>
        /// Yields three write groups in a fixed order: D0, then D48, then M4.
        /// </summary>
        public IEnumerable<ILadExWrite> GetWrites()
        {
            yield return new TECAMWrite(this, Enum_TECAMWrite.D0);
            yield return new TECAMWrite(this, Enum_TECAMWrite.D48);
            yield return new TECAMWrite(this, Enum_TECAMWrite.M4);
        }

        #region ILadEx
        public bool IsPlsTable { get { return false; } }
        public bool IsPlsBlock { get { return false; } }
        public bool IsPlsIdUsed { get { return false; } }
        public bool IsFileUsed { get { return false; } }
        public ILadUnit Parent { get { return parent; } set { parent = value; IvProp(nameof(Parent)); } }

        public ILadEx Clone(ILadUnit _parent)
        {
            // The clone gets its own items from the constructor, and only their data is copied
            // over.
            var ret = new TECAM(_parent);
            ret.Load(this);
            return ret;
        }
        public void Load(ILadEx _that)
        {
            // Anything that is not a TECAM leaves this object unchanged.
            if (!(_that is TECAM that)) return;
            DataParamsAddr = that.DataParamsAddr;
            StatusBitAddr = that.StatusBitAddr;
            foreach (var item in that.items)
            {
                // Matched by enum rather than by position, so the two lists need not share an
                // order.
                var mine = this[item.E];
                if (mine != null) mine.Data = item.Data;
            }
        }
        /// <summary>Layout: the two block addresses, the item count, then each item's enum and data.</summary>
        public void Save(BinaryWriter bw)
        {
            bw.Write(dataparamsaddr);
            bw.Write(statusbitaddr);
            bw.Write(items.Count);
            foreach (var item in items) { bw.Write((int)item.E); bw.Write(item.Data); }
        }
        public void Load(BinaryReader br)
        {
            DataParamsAddr = br.ReadInt32();
            StatusBitAddr = br.ReadInt32();
            // The count is read from the stream, so data holding more or fewer items still loads;
            // pairs whose enum no item has are read and dropped.
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var e = (Enum_TECAMItem)br.ReadInt32();
                int data = br.ReadInt32();
                var item = this[e];
                if (item != null) item.Data = data;
            }
        }
        public void Save(XElement xe) { this.SaveBinary(xe); }
        public void Load(XElement xe) { this.LoadBinary(xe); }
        /// <summary>
        /// Nothing goes into the project file: -1 is returned and LoadFile ignores its argument.
        /// </summary>
        public int SaveFile() { return -1; }
        public void LoadFile(int lpheader) { }
        public void Save(ICommProjectData data) { }
        public void Load(ICommProjectData data) { }

        /// <summary>
        /// The D operand of the instruction names the data block and the M operand the status block.
        /// </summary>
        public void Save(ILadUnit unit)
        {
            if (unit == null) return;
            for (int i = 0; i < unit.Count; i++)
            {
                string text = unit[i].Text ?? string.Empty;
                // Every operand starting with D gets the data block address and every one starting
                // with M the status block address. For example, with DataParamsAddr 200, "D0"
                // becomes "D200"; other operands are left as they are.
                if (text.StartsWith("D")) unit[i].Text = "D" + dataparamsaddr;
                else if (text.StartsWith("M")) unit[i].Text = "M" + statusbitaddr;
            }
            unit.AnothorRepair();
        }
        public void Load(ILadUnit unit)
        {
            if (unit == null) return;
            for (int i = 0; i < unit.Count; i++)
            {
                // Operands with an error are skipped, so they cannot change an address.
                if (unit[i].Error != null) continue;
                string text = unit[i].Text ?? string.Empty;
                // The text after the letter must parse as an int: "D200" sets DataParamsAddr to
                // 200, while "D2x" changes nothing. When several operands start with D, the last
                // one wins.
                if (text.StartsWith("D") && int.TryParse(text.Substring(1), out int d)) DataParamsAddr = d;
                else if (text.StartsWith("M") && int.TryParse(text.Substring(1), out int m)) StatusBitAddr = m;
            }
        }
        /// <summary>One row an item: address, name, value.</summary>
        public void Save(CsvWriter cw)
        {
            // Header row of D, the data address, M and the status address; Load reads the numbers
            // from cells 1 and 3.
            cw.WriteLine("D", dataparamsaddr, "M", statusbitaddr);
            foreach (var item in items) cw.WriteLine(item.E, item.Address, item.Data);
        }
        public void Load(CsvReader cr)
        {
            string[] head = cr.ReadLine();
            // A header with fewer than four cells ends the load before any address or item
            // changes.
            if (head == null || head.Length < 4) return;
            if (int.TryParse(head[1], out int d)) DataParamsAddr = d;
            if (int.TryParse(head[3], out int m)) StatusBitAddr = m;
            for (string[] ss = cr.ReadLine(); ss != null; ss = cr.ReadLine())
            {
                // Only cells 0 and 2 are read, so the address written in cell 1 is ignored; rows
                // that are short, name an unknown enum or hold non-numeric data are skipped.
                if (ss.Length < 3 || !Enum.TryParse(ss[0], out Enum_TECAMItem e) || !int.TryParse(ss[2], out int data)) continue;
                var item = this[e];
                if (item != null) item.Data = data;
            }
        }
        public ILadExView CreateView() { return new TECAMView(); }
        public bool CanEdit(ILadExView view) { return view is TECAMView; }
        public ILadExError GetError() { return null; }
        public void ForEachLadVal(Action<ILadVal> action) { }
        public void NoticeDeviceChanged() { ResetSelections(); }
        public ILadExTree GetTree()
        {
            var tree = new LadExTree("TECAM", null);
            tree.Children.Add(new LadExTree("DataParamsAddr", dataparamsaddr));
            tree.Children.Add(new LadExTree("StatusBitAddr", statusbitaddr));
            foreach (var item in items) tree.Children.Add(new LadExTree(item.E.ToString(), item.Data));
            return tree;
        }
        public void Load(ILadExTree tree)
        {
            for (int i = 0; i < tree.Count; i++)
            {
                var t = tree[i];
                // Only int data is taken; a child with any other data type is skipped.
                if (t == null || !(t.Data is int data)) continue;
                if (t.Name == "DataParamsAddr") DataParamsAddr = data;
                else if (t.Name == "StatusBitAddr") StatusBitAddr = data;
                else if (Enum.TryParse(t.Name, out Enum_TECAMItem e) && this[e] != null) this[e].Data = data;
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }
}

/*
 * Holds one ATCHArg for each argument value given to the constructor, in that order. It exposes
 * the arguments that carry a value to error checks, value walks and the tree view. Every stored
 * form keeps only the value texts, by position: binary, XML through SaveBinary/LoadBinary, CSV and
 * tree. So loading writes into the arguments that already exist and never adds or removes any. The
 * project-data, unit and file hooks do nothing.
 */
using Draverio.Common.Comm.Datas;
using Draverio.Common.IO;
using Draverio.Common.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.Core.Programs.Ladders.LadExs.ATCHs
{
    /// <summary>
    /// The arguments passed to an interrupt routine attached by ATCH: one value for each argument
    /// the routine declares.
    /// </summary>
    public class ATCH : ILadEx, INotifyPropertyChanged
    {
        private ILadUnit parent;
        private readonly ObservableCollection<ATCHArg> args = new ObservableCollection<ATCHArg>();

        public ATCH(ILadUnit _parent, IEnumerable<ILadArgVal> ladargs = null)
        {
            parent = _parent;
            // A null argument list gives an ATCH with no arguments, and every later load of it
            // changes nothing.
            foreach (var ladarg in ladargs ?? Enumerable.Empty<ILadArgVal>())
                args.Add(new ATCHArg(this, ladarg));
        }

        public IList<ATCHArg> Args { get { return args; } }
        /// <summary>
        /// Arguments without a value are skipped here, so GetError, ForEachLadVal and GetTree see
        /// only the arguments that carry one.
        /// </summary>
        private IEnumerable<ILadVal> Vals { get { return args.Select(a => a.Val).Where(v => v != null); } }

        #region ILadEx
        public bool IsPlsTable { get { return false; } }
        public bool IsPlsBlock { get { return false; } }
        public bool IsPlsIdUsed { get { return false; } }
        public bool IsFileUsed { get { return false; } }
        public ILadUnit Parent { get { return parent; } set { parent = value; IvProp(nameof(Parent)); } }

        public ILadEx Clone(ILadUnit _parent)
        {
            var ret = new ATCH(_parent);
            // Each argument is cloned against the new ATCH, so the copy owns its own arguments
            // instead of sharing this one's.
            foreach (var arg in args) ret.args.Add(arg.Clone(ret));
            return ret;
        }
        /// <summary>Values are taken in order, as far as both sides have arguments.</summary>
        public void Load(ILadEx _that)
        {
            if (!(_that is ATCH that)) return;
            // Arguments are paired by position and extras on either side are left alone; with 3
            // here and 2 there, only the first two are copied.
            for (int i = 0; i < args.Count && i < that.args.Count; i++) args[i].Load(that.args[i]);
        }
        /// <summary>Layout: the argument count, then each value's text.</summary>
        public void Save(BinaryWriter bw)
        {
            bw.Write(args.Count);
            // A missing value is written as an empty string, so the count written above still
            // matches the number of texts that follow.
            foreach (var arg in args) bw.WriteSizedString(arg.Val?.Text ?? string.Empty);
        }
        public void Load(BinaryReader br)
        {
            int count = br.ReadInt32();
            // Every stored text is read, even past the local arguments, so the reader ends just
            // after this block; surplus texts and arguments without a value are dropped.
            for (int i = 0; i < count; i++)
            {
                string text = br.ReadSizedString();
                if (i < args.Count && args[i].Val != null) args[i].Val.Text = text;
            }
        }
        public void Save(XElement xe) { this.SaveBinary(xe); }
        public void Load(XElement xe) { this.LoadBinary(xe); }
        public int SaveFile() { return -1; }
        public void LoadFile(int lpheader) { }
        public void Save(ICommProjectData data) { }
        public void Load(ICommProjectData data) { }
        public void Save(ILadUnit unit) { }
        public void Load(ILadUnit unit) { }
        public void Save(CsvWriter cw) { cw.WriteLine(args.Select(a => (object)(a.Val?.Text ?? string.Empty)).ToArray()); }
        public void Load(CsvReader cr)
        {
            string[] ss = cr.ReadLine();
            // Cell i goes to argument i; a null row or a short row leaves the remaining arguments
            // unchanged.
            for (int i = 0; ss != null && i < ss.Length && i < args.Count; i++)
                if (args[i].Val != null) args[i].Val.Text = ss[i];
        }
        public ILadExView CreateView() { return new ATCHView(); }
        public bool CanEdit(ILadExView view) { return view is ATCHView; }
        public ILadExError GetError()
        {
            var val = Vals.FirstOrDefault(v => v.Error != null);
            return val == null ? null : new LadExError(val.Error.ToString());
        }
        public void ForEachLadVal(Action<ILadVal> action)
        {
            if (action == null) return;
            foreach (var val in Vals) action(val);
        }
        public void NoticeDeviceChanged() { }
        public ILadExTree GetTree()
        {
            var tree = new LadExTree("ATCH");
            foreach (var val in Vals) tree.Children.Add(new LadExTree("Argument", val.Text));
            return tree;
        }
        public void Load(ILadExTree tree)
        {
            // Child i of the tree feeds argument i; a child with no data keeps the current text.
            for (int i = 0; i < tree.Count && i < args.Count; i++)
                if (tree[i]?.Data != null && args[i].Val != null) args[i].Val.Text = tree[i].Data.ToString();
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }
}

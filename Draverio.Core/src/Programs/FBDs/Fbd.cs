/*
 * Presents a ladder program's networks as a function block diagram: Count and the indexer read
 * through the wrapped Lad, and each net's FBD view comes from its ladder net. Width holds the
 * widest net width, never below MinWidth, and is kept current by the IvNetWidth0/IvNetWidth1 pair
 * that is called around a net's width change. Every setter raises PropertyChanging before storing
 * and PropertyChanged after. Save and Load map the nets onto FbdNetHeader_V3 records reached from
 * an FbdHeader_V3.
 */
using System;
using System.ComponentModel;
using System.Linq;

using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Files;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;

namespace Draverio.Core.Programs.FBDs
{
    public class Fbd : IFbd
    {
        /// <summary>
        /// Static, so one value is shared by every diagram instance.
        /// </summary>
        public static bool IsInsertMode = false;
        private Project parent;
        private Lad lad;
        private Stl stl;
        private bool ismodified;
        private bool isaccepted;
        private int width;

        /// <summary>
        /// Set by IvNetWidth0 when the changing net was exactly as wide as the diagram; IvNetWidth1
        /// reads it and clears it.
        /// </summary>
        private bool ishitwidth;
        /// <summary>
        /// Parent is taken from the ladder, and Width starts at the current minimum.
        /// </summary>
        public Fbd(Lad _lad)
        {
            this.parent = _lad?.Parent;
            this.lad = _lad;
            this.stl = null;
            this.width = MinWidth;
        }
        public void Dispose()
        {
            PropertyChanging = null;
            PropertyChanged = null;
            parent = null;
            lad = null;
            stl = null;
        }

        public Project Parent
        {
            get { return parent; }
            set { }
        }
        IProject IFbd.Parent
        {
            get { return Parent; }
            set { Parent = (Project)value; }
        }
        public Lad Lad
        {
            get { return lad; }
            set { _SetLad(value); }
        }
        ILad IFbd.Lad
        {
            get { return Lad; }
            set { Lad = (Lad)value; }
        }
        public Stl Stl
        {
            get { return stl; }
            set { _SetStl(value); }
        }
        IStl IFbd.Stl
        {
            get { return Stl; }
            set { Stl = (Stl)value; }
        }
        public bool IsModified
        {
            get { return ismodified; }
            set { _SetIsModified(value); }
        }
        public bool IsAccepted
        {
            get { return isaccepted; }
            set { _SetIsAccepted(value); }
        }
        public int Width
        {
            get { return width; }
            set { _SetWidth(value); }
        }
        /// <summary>
        /// The size limits live in the global settings, so setting them through any instance
        /// changes them for every diagram.
        /// </summary>
        public int MinWidth
        {
            get { return MC.GS.FbdMinWidth; }
            set { MC.GS.FbdMinWidth = value; }
        }
        public int MaxWidth
        {
            get { return MC.GS.FbdMaxWidth; }
            set { MC.GS.FbdMaxWidth = value; }
        }
        public int MinHeight
        {
            get { return MC.GS.FbdMinHeight; }
            set { MC.GS.FbdMinHeight = value; }
        }
        public int MaxHeight
        {
            get { return MC.GS.FbdMaxHeight; }
            set { MC.GS.FbdMaxHeight = value; }
        }
        public int Count
        {
            get { return lad?.Count ?? 0; }
        }
        /// <summary>
        /// Null when no ladder is attached or the ladder has no net at that id.
        /// </summary>
        public IFbdNet this[int id]
        {
            get { return lad?[id]?.FbdNet; }
        }

        protected void _SetParent(Project value)
        {
            IvProp0(nameof(Parent));
            this.parent = value;
            IvProp1(nameof(Parent));
        }
        protected void _SetLad(Lad value)
        {
            IvProp0(nameof(Lad));
            this.lad = value;
            IvProp1(nameof(Lad));
        }
        protected void _SetStl(Stl value)
        {
            IvProp0(nameof(Stl));
            this.stl = value;
            IvProp1(nameof(Stl));
        }
        protected void _SetIsModified(bool value)
        {
            IvProp0(nameof(IsModified));
            this.ismodified = value;
            IvProp1(nameof(IsModified));
        }
        protected void _SetIsAccepted(bool value)
        {
            IvProp0(nameof(IsAccepted));
            this.isaccepted = value;
            IvProp1(nameof(IsAccepted));
        }
        protected void _SetWidth(int value)
        {
            IvProp0(nameof(Width));
            this.width = value;
            IvProp1(nameof(Width));
        }

        /// <summary>
        /// All net headers are allocated before any net writes its content, because Load reaches
        /// each header by adding the previous one's HeaderSize to lpNets; lpNets is -1 when there
        /// are no nets.
        /// </summary>
        public void Save(FbdHeader_V3 hd)
        {
            var headers = new LocatedFileHeader[Count];
            for(var i = 0; i < Count; i++)
                headers[i] = FileFormat.AllocHeader(FileHeaderTypes.FbdNetHeader_V3);
            hd.dwNetCount = this.Count;
            hd.lpNets = headers.FirstOrDefault()?.LPHeader ?? -1;
            for(var i = 0; i < Count; i++)
            {
                FbdNet net = (FbdNet)this[i];
                var head = (FbdNetHeader_V3)headers[i].Header;

                net.Save(head);
            }
        }
        /// <summary>
        /// Loads min(Count, dwNetCount) nets in order: with 5 ladder nets and 3 saved headers, nets
        /// 3 and 4 keep their state; with 2 nets and 3 headers, the third header is never read.
        /// </summary>
        public void Load(FbdHeader_V3 hd)
        {
            var lpheader = hd.lpNets;
            for(var i = 0; i < this.Count; i++)
            {
                if (i >= hd.dwNetCount)
                    break;
                FbdNet net = (FbdNet)this[i];
                var head = (FbdNetHeader_V3)FileFormat.GetHeader(lpheader, FileHeaderTypes.FbdNetHeader_V3);

                net.Load(head);
                lpheader += head.HeaderSize;
            }
        }


        /// <summary>
        /// Starts from MinWidth and takes the widest net: with MinWidth 8 and nets of width 5 and
        /// 12 the result is 12; with nets of 5 and 6 it stays 8.
        /// </summary>
        protected void _UpdateWidth()
        {
            var w = MinWidth;
            for(var i = 0; i < Count; i++)
            {
                var net = this[i];
                w = Math.Max(w, net.Width);
            }
            _SetWidth(w);
        }
        public void UpdatePositionPreferred()
        {
            for(var i = 0; i < Count; i++)
                this[i]?.UpdatePositionPreferred();
        }
        /// <summary>
        /// Each visited unit is stamped with a fresh tick, so a unit reached at more than one cell
        /// is compiled only once per call. Only units whose ladder unit has type STB and carries an
        /// ISTB bundle are compiled, through the ladder's St.
        /// </summary>
        public void CompileStbs()
        {
            var v = MC.CreateTick();
            var nets = lad.Nets.Select(_net => _net.FbdNet);
            foreach(FbdNet _net in nets)
                for(var i = 0; i < _net.Height; i++)
                    for (var j = 0; j < _net.Width; j++)
                        if (_net.GetU(j, i) is IFbdUnit u && u.Tick0 != v)
                        {
                            u.Tick0 = v;
                            if (u.LadUnit?.Type?.E == Enum_ILadUnitType.STB)
                                if (u.LadUnit?.Ex is ISTB bundle)
                                    lad.St.Compile(bundle, new StringIListFace(bundle.Code));
                        }
        }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;
        public event FbdRowCommentHeightChangedEventHandler RowCommentHeightChanged;
        public void IvProp0(string name)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }
        public void IvProp1(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        /// <summary>
        /// Call before a net's width changes; records whether that net set the diagram width.
        /// </summary>
        public void IvNetWidth0(IFbdNet net)
        {
            ishitwidth = (Width == net.Width);
        }
        /// <summary>
        /// Call after the change. If the net was the widest and shrank, all nets are rescanned
        /// (Width 10, net 10 to 6 gives the next widest or MinWidth). If the net now exceeds Width,
        /// Width follows it (Width 10, net 4 to 12 gives 12). Otherwise Width stays.
        /// </summary>
        public void IvNetWidth1(IFbdNet net)
        {
            if (ishitwidth && (Width > net.Width))
                _UpdateWidth();
            else if (Width < net.Width)
                _SetWidth(net.Width);
            ishitwidth = false;
        }
        /// <summary>
        /// Relays one net's row comment change, with its row count delta and height delta, to
        /// RowCommentHeightChanged subscribers.
        /// </summary>
        internal void IvRowCommentHeight(IFbdNet net, IFbdRow row, int countdelta, double heightdelta)
        {
            RowCommentHeightChanged?.Invoke(this, new FbdRowCommentHeightChangedEventArgs(net, row, countdelta, heightdelta));
        }
    }
}

namespace Draverio.Core.CodeSys
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using Draverio.Common.Files;
    using Draverio.Common.Programs.CodeSys;
    using Draverio.Common.Programs.Ladders;

    /// <summary>
    /// One network of a LD/FBD POU: the elements that stand on it from the left rail, the POU
    /// that owns it, and the ladder network it maps to. Every setter raises PropertyChanged.
    /// </summary>
    public class PouNet : IPouNet
    {
        private List<PouObj> objs;
        private Pou parent;
        private ILadNet origin;
        private int id;
        private bool isvalueinvalidated;

        public PouNet(ILadNet _origin, Pou _parent)
        {
            this.objs = new List<PouObj>();
            this.origin = _origin;
            this.parent = _parent;
        }

        #region attributes
        public IList<PouObj> Objs { get { return this.objs; } }
        public int Count { get { return this.objs.Count; } }

        /// <summary>
        /// Returns null for an id outside the list instead of throwing.
        /// </summary>
        public PouObj this[int id]
        {
            get
            {
                if (id < 0 || id >= this.objs.Count) { return null; }
                return this.objs[id];
            }
        }
        IPouObj Draverio.Common.Collection.IQList<IPouObj>.this[int id] { get { return this[id]; } }

        public Pou Parent { get { return this.parent; } set { this.parent = value; this.IvProp("Parent"); } }
        IPou IPouNet.Parent { get { return this.Parent; } }
        public ILadNet Origin { get { return this.origin; } }
        public Enum_PouProgStyle ProgStyle { get { return this.parent?.ProgStyle ?? Enum_PouProgStyle.LD; } }
        public int ID { get { return this.id; } set { this.id = value; this.IvProp("ID"); } }
        public bool IsValueInvalidated { get { return this.isvalueinvalidated; } set { this.isvalueinvalidated = value; this.IvProp("IsValueInvalidated"); } }
        #endregion

        /// <summary>
        /// Elements reached through FROM and TO connectors stand at a level other than 0; their
        /// signal is routed, and the generated code then keeps the route flags of the stack.
        /// </summary>
        public bool HasRouteToLockStack()
        {
            return this.objs.Any(obj => obj.FromToLevel != 0);
        }

        /// <summary>
        /// Settles the levels after a network was built with its FROM/TO pairs: an element that
        /// holds the TO of a FROM standing in another element goes one level deeper than that
        /// element (its code is written from the FROM), the others stay at 0; every object of an
        /// element takes the element's level.
        /// </summary>
        public void ManageFromToLevel()
        {
            var levels = this.objs.ToDictionary(obj => obj, obj => 0);
            // Each pass can only deepen a level, and a chain is at most as long as the network.
            for (int pass = 0, changed = 1; changed > 0 && pass < this.objs.Count; pass++)
            {
                changed = 0;
                foreach (PouObj root in this.objs)
                {
                    foreach (PouTo to in Descendants(root).OfType<PouTo>())
                    {
                        PouObj fromroot = to.From;
                        while (fromroot?.Parent != null) fromroot = fromroot.Parent;
                        if (fromroot == null || fromroot == root || !levels.ContainsKey(fromroot)) continue;
                        if (levels[root] < levels[fromroot] + 1)
                        {
                            levels[root] = levels[fromroot] + 1;
                            changed++;
                        }
                    }
                }
            }
            foreach (PouObj root in this.objs)
            {
                foreach (PouObj obj in Descendants(root))
                {
                    obj.FromToLevel = levels[root];
                }
            }
        }

        private static IEnumerable<PouObj> Descendants(PouObj obj)
        {
            if (obj == null) yield break;
            yield return obj;
            IEnumerable<PouObj> items = (obj as PouSequ)?.Items ?? (obj as PouUnit)?.Items
                ?? (IEnumerable<PouObj>)new[] { (obj as PouArg)?.Ex as PouObj };
            foreach (PouObj item in items)
            {
                foreach (PouObj sub in Descendants(item)) yield return sub;
            }
        }

        /// <summary>
        /// Each element reports its own errors, then those of an input or output left open.
        /// </summary>
        public void Check(IList<ICsError> errors)
        {
            foreach (PouObj obj in this.objs)
            {
                obj.Check(errors);
                obj.CheckInputMissed(errors);
                obj.CheckOutputMissed(errors);
            }
        }

        /// <summary>
        /// Drops the cached drawings of all the elements, so the view draws them again.
        /// </summary>
        public void InvalidateVisual()
        {
            foreach (PouObj obj in this.objs)
            {
                obj.InvalidateViewDownward();
            }
        }

        #region monitor
        public void InitializeMonitor()
        {
            foreach (PouObj obj in this.objs) { obj.InitializeMonitor(); }
        }
        public void DisposeMonitor()
        {
            foreach (PouObj obj in this.objs) { obj.DisposeMonitor(); }
        }
        public void AnalogMonitor()
        {
            foreach (PouObj obj in this.objs) { obj.AnalogMonitor(); }
        }
        #endregion

        #region file
        /// <summary>
        /// The elements' headers are laid out one after another first, so that the location of the
        /// first one can be stored in lpObjs (-1 for an empty network); each element then saves
        /// its own children behind them.
        /// </summary>
        public void Save(FileHeader_CodeSys_PouNetwork hd)
        {
            LocatedFileHeader[] objhds = this.objs.Select(obj => obj.LocatedFileHeader()).ToArray();
            hd.dwObjsCount = objhds.Length;
            hd.lpObjs = objhds.FirstOrDefault()?.LPHeader ?? -1;
            for (int i = 0; i < objhds.Length; i++)
            {
                this.objs[i].Save((FileHeader_CodeSys_PouObject)objhds[i].Header);
            }
        }
        /// <summary>
        /// Reads dwObjsCount element headers back to back from lpObjs, each placed on this network.
        /// </summary>
        public void Load(FileHeader_CodeSys_PouNetwork hd)
        {
            int lpobj = hd.lpObjs;
            this.objs.Clear();
            for (int i = 0; i < hd.dwObjsCount; i++)
            {
                FileHeader_CodeSys_PouObject hdobj = (FileHeader_CodeSys_PouObject)FileFormat.GetHeader(lpobj, FileHeaderTypes.CodeSys_PouObject);
                this.objs.Add(PouObj.LoadFile(lpobj, this, null));
                lpobj += hdobj.HeaderSize;
            }
        }
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            // Raised on every set, even when the value is unchanged.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion
    }
}

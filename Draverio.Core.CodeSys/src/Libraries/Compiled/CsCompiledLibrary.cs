/*
 * Holds the contents of a compiled library: POUs, globals, structs and visuals, plus the libraries
 * it depends on, project info, two file paths, three memory entries and their occupied sizes. The
 * POU, global and struct collections each have a companion dictionary keyed by item name.
 * CollectionChanged handlers keep each dictionary in step and subscribe to each item's name
 * changes, so a rename moves its key. Property setters raise PropertyChanging before storing and
 * PropertyChanged after. FindPou and FindVar split a dotted name at its first dot, look the head
 * up in these dictionaries and hand the rest to the unit found.
 */
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Globals;
using Draverio.Common.Programs.CodeSys.Libraries;
using Draverio.Common.Programs.CodeSys.Libraries.Compiled;
using Draverio.Common.Programs.CodeSys.Memories;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.CodeSys.Visuals;
using Draverio.Core.CodeSys.Globals;
using Draverio.Core.CodeSys.Values;
using Draverio.Core.CodeSys.Visuals;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Draverio.Core.CodeSys.Libraries.Compiled
{
    /// <summary>
    /// CodeSys编译库
    /// </summary>
    public class CsCompiledLibrary
        : ICsCompiledLibrary
        , INotifyPropertyChanging
        , INotifyPropertyChanged
    {
        #region Variables

        // name info
        private CsLibraryNameInfo nameinfo;

        // release time
        private DateTime releasedate;

        // pous section
        private ObservableCollection<Pou> pous;
        /// <summary>
        /// Name-keyed index over pous, maintained by IvPousColle and the rename handlers. Entries
        /// are added under Name exactly as the item holds it.
        /// </summary>
        private Dictionary<string, IPou> pousdict;

        // globals section
        private ObservableCollection<CsGlobal> globals;
        private Dictionary<string, IPou> globalsdict;

        // structs section
        private ObservableCollection<CsStruct> structs;
        private Dictionary<string, IPou> structsdict;

        // visuals section
        private ObservableCollection<CsVisual> visuals;

        // depend libraries
        private List<CsDependedLibraryInfo> dependlibraries;

        // information
        private ICsProjectInfo info;

        // simufile
        private string simufile;

        // downfile;
        private string downfile;

        // memory
        private ICsMemoryEntry globalentry;
        private ICsMemoryEntry retainentry;
        private ICsMemoryEntry persistantentry;

        // occupied size
        private int globaloccupied;
        private int retainoccupied;
        private int persistantoccupied;

        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// 构造函数
        /// </summary>
        public CsCompiledLibrary()
        {
            // init
            this.nameinfo = new CsLibraryNameInfo() { Namespace = string.Empty, Name = "Library", Company = string.Empty, Version = string.Empty };
            this.pous = new ObservableCollection<Pou>();
            this.globals = new ObservableCollection<CsGlobal>();
            this.structs = new ObservableCollection<CsStruct>();
            this.visuals = new ObservableCollection<CsVisual>();
            this.pousdict = new Dictionary<string, IPou>();
            this.globalsdict = new Dictionary<string, IPou>();
            this.structsdict = new Dictionary<string, IPou>();
            this.dependlibraries = new List<CsDependedLibraryInfo>();

            // event link
            pous.CollectionChanged += OnPousCollectionChanged;
            globals.CollectionChanged += OnGlobalCollectionChanged;
            structs.CollectionChanged += OnStructCollectionChanged;
            return;
        }

        #endregion

        #region Public Objects

        /// <summary>
        /// 库名
        /// </summary>
        public CsLibraryNameInfo NameInfo
        {
            get { return nameinfo; }
            set { _SetNameInfo(value); }
        }
        public DateTime ReleaseDate
        {
            get { return releasedate; }
            set { _SetReleaseDate(value); }
        }
        /// <summary>
        /// function block Dictionary.
        /// Integrated by Pou, Program, Function etc.
        /// </summary>
        public IList<Pou> Pous
        {
            get { return pous; }
        }
        IEnumerable<IPou> ICsCompiledLibrary.Pous
        {
            get
            {
                return this.Pous;
            }
        }
        public IDictionary<string, IPou> PousDict
        {
            get { return pousdict; }
        }
        public IList<CsGlobal> Globals
        {
            get { return globals; }
        }
        IEnumerable<ICsGlobal> ICsCompiledLibrary.Globals
        {
            get
            {
                return this.Globals;
            }
        }
        public IDictionary<string, IPou> GlobalsDict
        {
            get { return globalsdict; }
        }
        public IList<CsStruct> Structs
        {
            get { return structs; }
        }
        IEnumerable<ICsStruct> ICsCompiledLibrary.Structs
        {
            get
            {
                return this.Structs;
            }
        }
        public IDictionary<string, IPou> StructsDict
        {
            get { return structsdict; }
        }
        public IList<CsVisual> Visuals
        {
            get { return this.visuals; }
        }
        IEnumerable<ICsVisual> ICsCompiledLibrary.Visuals
        {
            get
            {
                return this.Visuals;
            }
        }
        public IList<CsDependedLibraryInfo> DependLibraries
        {
            get { return dependlibraries; }
        }
        IEnumerable<CsDependedLibraryInfo> ICsCompiledLibrary.DependedLibraries
        {
            get
            {
                return this.DependLibraries;
            }
        }
        /// <summary>
        /// 工程信息
        /// </summary>
        public ICsProjectInfo Info
        {
            get { return info; }
            set { _SetInfo(value); }
        }
        /// <summary>
        /// 模拟程序
        /// </summary>
        public string SimuFile
        {
            get { return simufile; }
            set { _SetSimuFile(value); }
        }
        /// <summary>
        /// 下载程序
        /// </summary>
        public string DownFile
        {
            get { return downfile; }
            set { _SetDownFile(value); }
        }
        public ICsMemoryEntry GlobalEntry
        {
            get { return globalentry; }
            set { _SetGlobalEntry(value); }
        }
        public ICsMemoryEntry RetainEntry
        {
            get { return retainentry; }
            set { _SetRetainEntry(value); }
        }
        public ICsMemoryEntry PersistantEntry
        {
            get { return persistantentry; }
            set { _SetPersistantEntry(value); }
        }
        public int GlobalOccupied
        {
            get { return globaloccupied; }
            set { _SetGlobalOccupied(value); }
        }
        public int RetainOccupied
        {
            get { return retainoccupied; }
            set { _SetRetainOccupied(value); }
        }
        public int PersistantOccupied
        {
            get { return persistantoccupied; }
            set { _SetPersistantOccupied(value); }
        }
        #region setter
        protected void _SetNameInfo(CsLibraryNameInfo value)
        {
            // Every setter raises PropertyChanging, stores the value and then raises
            // PropertyChanged, each time with the public property's name.
            IvProp0(nameof(NameInfo));
            this.nameinfo = value;
            IvProp1(nameof(NameInfo));
            return;
        }
        protected void _SetReleaseDate(DateTime value)
        {
            IvProp0(nameof(ReleaseDate));
            this.releasedate = value;
            IvProp1(nameof(ReleaseDate));
            return;
        }
        protected void _SetInfo(ICsProjectInfo value)
        {
            IvProp0(nameof(Info));
            this.info = value;
            IvProp1(nameof(Info));
            // set name info
            if (info != null)
            {
                nameinfo.Namespace = info.Title;
                nameinfo.Version = info.Version;
                nameinfo.Company = info.Company;
                nameinfo.Name = $"{info.Title}, {info.Version} ({info.Company})";
            }
            return;
        }
        protected void _SetSimuFile(string value)
        {
            IvProp0(nameof(SimuFile));
            this.simufile = value;
            IvProp1(nameof(SimuFile));
            return;
        }
        protected void _SetDownFile(string value)
        {
            IvProp0(nameof(DownFile));
            this.downfile = value;
            IvProp1(nameof(DownFile));
            return;
        }
        protected void _SetGlobalEntry(ICsMemoryEntry value)
        {
            IvProp0(nameof(GlobalEntry));
            this.globalentry = value;
            IvProp1(nameof(GlobalEntry));
            return;
        }
        protected void _SetRetainEntry(ICsMemoryEntry value)
        {
            IvProp0(nameof(RetainEntry));
            this.retainentry = value;
            IvProp1(nameof(RetainEntry));
            return;
        }
        protected void _SetPersistantEntry(ICsMemoryEntry value)
        {
            IvProp0(nameof(PersistantEntry));
            this.persistantentry = value;
            IvProp1(nameof(PersistantEntry));
            return;
        }
        protected void _SetGlobalOccupied(int value)
        {
            IvProp0(nameof(GlobalOccupied));
            this.globaloccupied = value;
            IvProp1(nameof(GlobalOccupied));
            return;
        }
        protected void _SetRetainOccupied(int value)
        {
            IvProp0(nameof(RetainOccupied));
            this.retainoccupied = value;
            IvProp1(nameof(RetainOccupied));
            return;
        }
        protected void _SetPersistantOccupied(int value)
        {
            IvProp0(nameof(PersistantOccupied));
            this.persistantoccupied = value;
            IvProp1(nameof(PersistantOccupied));
            return;
        }
        #endregion

        #endregion

        #region Objects

        #endregion

        #region Functions

        #region Getter
        /// <summary>
        /// Splits off the text before the first dot. For "A.B.C" it returns "A" and leaves path as
        /// "B.C". With no dot it returns an empty string and leaves path unchanged. A null path
        /// throws, so callers check for null or empty first.
        /// </summary>
        public string GetFirstName(ref string path)
        {
            int n = path.IndexOf('.');
            if (n < 0)
            {
                return string.Empty;
            }
            string name = path.SafeSub(0, n);
            path = path.SafeSub(n + 1);
            return name;
        }
        public IPou FindPou(string name)
        {
            string copyname = name;

            // null or empty
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            // cut first
            name = GetFirstName(ref copyname);
            // No dot means the whole name is the unit name and nothing remains to resolve inside
            // it. For example, "Main" looks up "MAIN" and returns that unit.
            if (string.IsNullOrEmpty(name))
            {
                name = copyname;
                copyname = string.Empty;
            }

            IPou pou = null;
            // The key is the head upper-cased, so "Main.fb1" looks up "MAIN". Only pousdict is
            // searched, not globals or structs.
            if (pousdict.TryGetValue(name.ToUpper(), out pou))
            {
                if (string.IsNullOrEmpty(copyname))
                {
                    return pou;
                }
                else
                {
                    // The remainder, such as "fb1", is resolved by the found unit's
                    // FindPouIncluded.
                    return pou.FindPouIncluded(copyname);
                }
            }
            return null;
        }
        /// <summary>
        /// Resolves "Unit.rest" to a variable, trying the POU of that name first and then the
        /// global group of that name.
        /// </summary>
        public ICsVar FindVar(string name)
        {
            string copyname = name;
            IPou pou = null;

            // null or empty
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            // cut first
            name = GetFirstName(ref copyname);
            if (string.IsNullOrEmpty(name))
            {
                name = copyname;
                copyname = string.Empty;
            }

            // find parent's variable
            if (!string.IsNullOrEmpty(copyname) && 
                pousdict.TryGetValue(name.ToUpper(), out pou))
            {
                var tmpvar = pou.FindVarIncluded(copyname);
                if (tmpvar != null)
                {
                    return tmpvar;
                }
            }
            // find global's variable
            if (!string.IsNullOrEmpty(copyname) &&
                globalsdict.TryGetValue(name.ToUpper(), out pou))
            {
                var tmpvar = pou.FindVarIncluded(copyname);
                if (tmpvar != null)
                {
                    return tmpvar;
                }
            }
            // Null is returned when neither dictionary yields the variable; structs are not
            // searched.
            return null;
        }
        #endregion

        #endregion

        #region Event Generator

        #region Events

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        public event NotifyCollectionChangedEventHandler PousChanged;
        public event NotifyCollectionChangedEventHandler GlobalsChanged;
        public event NotifyCollectionChangedEventHandler StructsChanged;

        #endregion

        #region Propertys

        protected void IvProp0(string name)
        {
            PropertyChanging?.Invoke(this,
                new PropertyChangingEventArgs(name));
            return;
        }

        protected void IvProp1(string name)
        {
            PropertyChanged?.Invoke(this,
                new PropertyChangedEventArgs(name));
            return;
        }

        #endregion

        #region CollectionChanged

        /// <summary>
        /// The dictionary is updated synchronously first. PousChanged is then raised with the same
        /// event arguments inside an action handed to MW.DispatcherInvoke, so subscribers find the
        /// dictionary already reflecting the change.
        /// </summary>
        private void OnPousCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // programs section
            IvPousColle(e, this.pousdict, this.pous.Cast<IPou>(), OnPouPropertyChanging, OnPouPropertyChanged);

            // invoke event
            MW.DispatcherInvoke(new Action(
                () =>
                {
                    PousChanged?.Invoke(this, e);
                }));
            return;
        }
        /// <summary>
        /// Follows the same pattern as the POU handler, for the globals collection and its
        /// dictionary.
        /// </summary>
        private void OnGlobalCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // globals section
            IvPousColle(e, this.globalsdict, this.globals.Cast<IPou>(), OnGlobalPropertyChanging, OnGlobalPropertyChanged);

            // invoke event
            MW.DispatcherInvoke(new Action(
                () =>
                {
                    GlobalsChanged?.Invoke(this, e);
                }));
            return;
        }
        /// <summary>
        /// Follows the same pattern as the POU handler, for the structs collection and its
        /// dictionary.
        /// </summary>
        private void OnStructCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // structs section
            IvPousColle(e, this.structsdict, this.structs.Cast<IPou>(), OnStructPropertyChanging, OnStructPropertyChanged);

            // invoke event
            MW.DispatcherInvoke(new Action(
                () =>
                {
                    StructsChanged?.Invoke(this, e);
                }));
            return;
        }
        #endregion

        #region Item Property Changed
        /// <summary>
        /// Only Name changes matter, since the name is the dictionary key. The changing and changed
        /// handlers work as a pair to move that key.
        /// </summary>
        private void OnPouPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // if property is name
            if (e.PropertyName.Equals(nameof(IPou.Name)))
            {
                IvPouProp0(sender, e, this.pousdict);
            }
            return;
        }
        private void OnPouPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // if property is name
            if (e.PropertyName.Equals(nameof(IPou.Name)))
            {
                IvPouProp1(sender, e, this.pousdict);
            }
            return;
        }
        private void OnGlobalPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // if property is name
            if (e.PropertyName.Equals(nameof(IPou.Name)))
            {
                IvPouProp0(sender, e, this.globalsdict);
            }
            return;
        }
        private void OnGlobalPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // if property is name
            if (e.PropertyName.Equals(nameof(IPou.Name)))
            {
                IvPouProp1(sender, e, this.globalsdict);
            }
            return;
        }
        private void OnStructPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // if property is name
            if (e.PropertyName.Equals(nameof(IPou.Name)))
            {
                IvPouProp0(sender, e, this.structsdict);
            }
            return;
        }
        private void OnStructPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // if property is name
            if (e.PropertyName.Equals(nameof(IPou.Name)))
            {
                IvPouProp1(sender, e, this.structsdict);
            }
            return;
        }
        #endregion

        #region internal venets

        #region CollectionChanged

        /// <summary>
        /// Keeps dict, and the subscriptions to each item's name changes, in step with one
        /// collection change.
        /// </summary>
        private void IvPousColle(
            NotifyCollectionChangedEventArgs e,
            IDictionary<string, IPou> dict,
            IEnumerable<IPou> colle,
            PropertyChangingEventHandler prop0,
            PropertyChangedEventHandler prop1)
        {
            // if action is reset
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // clear
                dict.Clear();
                foreach (var pou in colle)
                {
                    // event link
                    pou.PropertyChanging += prop0;
                    pou.PropertyChanged += prop1;
                    // add to dict
                    if (!dict.ContainsKey(pou.Name))
                    {
                        dict.Add(pou.Name, pou);
                    }
                }
            }
            // not reset
            else
            {
                // remove all
                if (e.OldItems != null)
                {
                    foreach (var pou in e.OldItems.Cast<IPou>())
                    {
                        // event link
                        pou.PropertyChanging -= prop0;
                        pou.PropertyChanged -= prop1;
                        // remove from dict
                        if (dict.ContainsKey(pou.Name))
                        {
                            dict.Remove(pou.Name);
                        }
                    }
                }
                // add all
                if (e.NewItems != null)
                {
                    foreach (var pou in e.NewItems.Cast<IPou>())
                    {
                        // event link
                        pou.PropertyChanging += prop0;
                        pou.PropertyChanged += prop1;
                        // add to dict
                        if (!dict.ContainsKey(pou.Name))
                        {
                            dict.Add(pou.Name, pou);
                        }
                    }
                }
            }
        }
        #endregion

        #region Item Property Changed
        /// <summary>
        /// Runs before a rename and removes the old-name key, but only when that key maps to this
        /// very object, so a same-named item that owns the key keeps it. Senders that are not Pou
        /// instances leave the dictionary untouched.
        /// </summary>
        private void IvPouProp0(object sender, PropertyChangingEventArgs e, IDictionary<string, IPou> dict)
        {
            // only pous
            if (!(sender is Pou))
            {
                return;
            }
            Pou ppou = (Pou)sender;
            IPou tmppou = null;
            // find if pou exist in the dictionary
            if (!dict.TryGetValue(ppou.Name, out tmppou))
            {
                return;
            }
            // whether is current
            if (ppou != tmppou)
            {
                return;
            }
            // if current
            // remove it
            dict.Remove(ppou.Name);
            return;
        }
        /// <summary>
        /// Runs after a rename and adds the item under its new name unless that key is taken. For
        /// example, renaming A to B when another item already holds B leaves this item unindexed.
        /// </summary>
        private void IvPouProp1(object sender, PropertyChangedEventArgs e, IDictionary<string, IPou> dict)
        {
            // only pous
            if (!(sender is Pou))
            {
                return;
            }
            Pou ppou = (Pou)sender;
            // find if pou exist in the dictionary
            if (dict.ContainsKey(ppou.Name))
            {
                return;
            }
            // if not exist then add it
            dict.Add(ppou.Name, ppou);
            return;
        }
        #endregion

        #endregion

        #endregion
    }
}

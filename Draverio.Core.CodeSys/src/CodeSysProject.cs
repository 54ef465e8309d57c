/*
 * Holds a control-program project: observable lists of directory handles, POUs, globals, structs
 * and visuals, plus the memory and intermap systems built from them. Collection-change handlers
 * keep case-insensitive name dictionaries and the Guid and Data lookups in step with those lists,
 * and pairs of changing/changed handlers re-key an entry when its name, Guid or Data changes. Save
 * and Load move POUs through file headers, and RebuildDirectories turns the flat directory list
 * into a tree and picks up the library manager, settings and info from it. Check lays out memory
 * only when it finds no errors, and GenerateFinal records each POU's object file before
 * GenerateBin links those files.
 */
using System;
using Draverio.Common.Files;
using Draverio.Core.CodeSys.Directories;
using Draverio.Core.CodeSys.Globals;
using Draverio.Core.CodeSys.Intermaps;
using Draverio.Core.CodeSys.STs;
using Draverio.Core.CodeSys.Values;
using Draverio.Core.CodeSys.Visuals;
using System.Collections.Generic;
using System.Linq;
using Draverio.Core.CodeSys.Memories;
using Draverio.Common.Programs.Devices;
using Draverio.Core.CodeSys.Libraries.Compiled;
using Draverio.Core.CodeSys.Libraries.Editable;
using Draverio.Core.CodeSys.CFCs;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Directories;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

using Draverio.Common.Programs.CodeSys.Libraries.Compiled;
using Draverio.Common.Programs.CodeSys.Intermaps;
using Draverio.Common.Programs.CodeSys.Memories;
using CsMemorySystem = Draverio.Core.CodeSys.Memories.CsMemorySystem;
using Draverio.Common.Programs.CodeSys.Values;
using System.Text;
using Draverio.Common.Programs.CodeSys.Visuals;
using Draverio.Common.Programs.CodeSys.Globals;
using Draverio.Common.Programs.CodeSys.STs;

namespace Draverio.Core.CodeSys
{
    /// <summary>
    /// Implements ICodeSysProject through explicit members that expose the typed lists as interface
    /// enumerables, and raises PropertyChanged when RebuildDirectories replaces the library
    /// manager, settings or info.
    /// </summary>
    public class CodeSysProject : ICodeSysProject, INotifyPropertyChanged, ICsAssembly
    {
        #region - further

        /// <summary>
        /// Splits a dotted path into folder names, where ".$" stands for a literal dot inside a
        /// name. Example: "a.$b.c" gives ["a.b", "c"]. A trailing dot adds nothing because an empty
        /// last segment is dropped, but a leading dot or two dots in a row produce empty entries,
        /// and empty text gives an empty list.
        /// </summary>
        public static IList<string> ParseFolders(string text)
        {
            var folders = new List<string>();
            var sb = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '.')
                {
                    // Consumes the '$' as well, so it is not copied into the name.
                    if (i + 1 < text.Length && text[i + 1] == '$') { sb.Append('.'); i++; }
                    else
                    {
                        folders.Add(sb.ToString());
                        sb.Clear();
                    }
                }
                else
                {
                    sb.Append(text[i]);
                }
            }
            if(sb.Length > 0) folders.Add(sb.ToString());
            return folders;
        }
        /// <summary>
        /// Inverse of ParseFolders: joins names with '.' and writes each dot inside a name as ".$".
        /// Example: ["a.b", "c"] becomes "a.$b.c", which ParseFolders turns back into the same
        /// list. The separator is written only once text is non-empty, so leading empty names
        /// vanish: ["", "b"] gives "b".
        /// </summary>
        public static string FoldersToString(IList<string> folders)
        {
            var text = new StringBuilder();
            foreach (var f in folders)
            {
                if (text.Length > 0) text.Append('.');
                for (int i = 0; i < f.Length; i++)
                {
                    var ch = f[i];
                    text.Append(ch);
                    if (ch == '.') text.Append("$");
                }
            }
            return text.ToString();
        }
        #endregion

        #region - telem
        /// <summary>
        /// Flat list of every directory handle; RebuildDirectories links them into a tree through
        /// Parent and Items.
        /// </summary>
        private ObservableCollection<CsDirectoryHandle> directories;
        /// <summary>
        /// Lookup from directory Guid to handle, kept by the directory handlers; when two handles
        /// share a Guid the first one seen keeps the key.
        /// </summary>
        private Dictionary<Guid, ICsDirectoryHandle> guidanddirs;
        /// <summary>
        /// Lookup from a directory's Data object to its handle; handles whose Data is null are
        /// never entered.
        /// </summary>
        private Dictionary<object, ICsDirectoryHandle> dataanddirs;

        private ObservableCollection<CsApplication> applications;

        private ObservableCollection<Pou> pous;
        /// <summary>
        /// POUs keyed by upper-cased Name, so FindPou and FindVar ignore case; when two POUs share
        /// a name only the first one added is stored.
        /// </summary>
        private Dictionary<string, IPou> pousdict;
        private Dictionary<int, IPou> poukeyiddict;
        private ObservableCollection<CsGlobal> globals;
        /// <summary>
        /// Same upper-cased name scheme as pousdict, for globals; FindVar consults it after
        /// pousdict.
        /// </summary>
        private Dictionary<string, IPou> globalsdict;
        private ObservableCollection<CsStruct> structs;
        /// <summary>
        /// Same upper-cased name scheme, for structs.
        /// </summary>
        private Dictionary<string, IPou> structsdict;

        private ObservableCollection<CsVisual> visuals;

        /// <summary>
        /// Remains null until RebuildDirectories finds a directory whose Data is a
        /// CsLibraryManager.
        /// </summary>
        private CsLibraryManager librarymanager;

        private CsMemorySystem memorysystem;
        private CsIntermapSystem intermapsystem;

        /// <summary>
        /// Like librarymanager, set only by RebuildDirectories from directory data.
        /// </summary>
        private CsProjectSetting projsetting;
        private CsProjectInfo projinfo;

        /// <summary>
        /// Exposed unchanged through SimuFiles and DownFiles.
        /// </summary>
        protected List<string> simufiles;
        protected List<string> downfiles;
        #endregion

        #region - selem
        /// <summary>
        /// Subscriptions come last, after every collection and dictionary exists, because the
        /// handlers write into those dictionaries.
        /// </summary>
        public CodeSysProject()
        {
            this.directories = new ObservableCollection<CsDirectoryHandle>();

            this.applications = new ObservableCollection<CsApplication>();

            this.pous = new ObservableCollection<Pou>();
            this.globals = new ObservableCollection<CsGlobal>();
            this.structs = new ObservableCollection<CsStruct>();

            this.visuals = new ObservableCollection<CsVisual>();

            this.guidanddirs = new Dictionary<Guid, ICsDirectoryHandle>();
            this.dataanddirs = new Dictionary<object, ICsDirectoryHandle>();
            this.pousdict = new Dictionary<string, IPou>();
            this.poukeyiddict = new Dictionary<int, IPou>();
            this.globalsdict = new Dictionary<string, IPou>();
            this.structsdict = new Dictionary<string, IPou>();

            this.memorysystem = new CsMemorySystem();
            this.intermapsystem = new CsIntermapSystem(this);

            this.simufiles = new List<string>();
            this.downfiles = new List<string>();

            this.directories.CollectionChanged += OnDirectoriesCollectionChanged;
            this.pous.CollectionChanged += OnPousCollectionChanged;
            this.globals.CollectionChanged += OnGlobalCollectionChanged;
            this.structs.CollectionChanged += OnStructCollectionChanged;
        }
        #endregion

        #region - get set
        public IList<CsDirectoryHandle> Directories
        {
            get { return directories; }
        }
        /// <summary>
        /// These explicit members return the same live lists, so callers going through the
        /// interface see later additions and removals.
        /// </summary>
        IEnumerable<ICsDirectoryHandle> ICodeSysProject.Directories { get { return Directories; } }
        public IDictionary<Guid, ICsDirectoryHandle> GuidAndDirs
        {
            get { return guidanddirs; }
        }
        public IDictionary<object, ICsDirectoryHandle> DataAndDirs
        {
            get { return dataanddirs; }
        }
        public IList<CsApplication> Applications
        {
            get { return applications; }
        }
        IEnumerable<ICsApplication> ICodeSysProject.Applications { get { return Applications; } }
        public IList<Pou> Pous
        {
            get { return pous; }
        }
        IEnumerable<IPou> ICodeSysProject.Pous { get { return Pous; } }
        public IDictionary<string, IPou> PousDict
        {
            get { return pousdict; }
        }
        public IDictionary<int, IPou> PouKeyIdDict
        {
            get { return poukeyiddict; }
        }
        public IList<CsGlobal> Globals
        {
            get { return globals; }
        }
        IEnumerable<ICsGlobal> ICodeSysProject.Globals { get { return Globals; } }
        public IDictionary<string, IPou> GlobalsDict
        {
            get { return globalsdict; }
        }
        public IList<CsStruct> Structs
        {
            get { return structs; }
        }
        IEnumerable<ICsStruct> ICodeSysProject.Structs { get { return Structs; } }
        public IDictionary<string, IPou> StructsDict
        {
            get { return structsdict; }
        }
        public IList<CsVisual> Visuals
        {
            get { return visuals; }
        }
        IEnumerable<ICsVisual> ICodeSysProject.Visuals { get { return Visuals; } }
        public CsLibraryManager LibraryManager
        {
            get { return librarymanager; }
        }
        ICsLibraryManager ICodeSysProject.LibraryManager { get { return LibraryManager; } }
        public CsMemorySystem MemorySystem
        {
            get { return memorysystem; }
        }
        ICsMemorySystem ICodeSysProject.MemorySystem { get { return MemorySystem; } }
        public CsIntermapSystem IntermapSystem
        {
            get { return intermapsystem; }
        }
        ICsIntermapSystem ICodeSysProject.IntermapSystem { get { return IntermapSystem; } }
        public CsProjectSetting ProjSetting
        {
            get { return projsetting; }
        }
        Common.Programs.CodeSys.ICsProjectSetting ICodeSysProject.ProjSetting { get { return ProjSetting; } }
        public CsProjectInfo ProjInfo
        {
            get { return projinfo; }
        }
        Common.Programs.CodeSys.ICsProjectInfo ICodeSysProject.ProjInfo { get { return ProjInfo; } }
        public IList<string> SimuFiles { get { return simufiles; } }
        public IList<string> DownFiles { get { return downfiles; } }
        #endregion

        #region - event
        /// <summary>
        /// The field-targeted attribute keeps the generated delegate fields out of binary
        /// serialization, so subscribers are not serialized with the project.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        [field: NonSerialized]
        public event NotifyCollectionChangedEventHandler DirectoriesChanged;
        [field: NonSerialized]
        public event NotifyCollectionChangedEventHandler PousChanged;
        [field: NonSerialized]
        public event NotifyCollectionChangedEventHandler GlobalsChanged;
        [field: NonSerialized]
        public event NotifyCollectionChangedEventHandler StructsChanged;
        #endregion

        #region - ivf
        /// <summary>
        /// Raises PropertyChanged for the given name; RebuildDirectories calls it after swapping a
        /// member.
        /// </summary>
        protected void IvProp(string name)
        { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
        #endregion

        #region - event res
        //#event directoris
        private void OnDirectoriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Reset, as raised by Clear, rebuilds both lookups from whatever the list now holds
            // and subscribes each handle. Other actions first unsubscribe the old items and drop
            // their keys, then subscribe the new items and add theirs, so a Replace moves the
            // slot's keys from the old handle to the new one.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                this.guidanddirs.Clear();
                this.dataanddirs.Clear();

                foreach (var dir in directories)
                {
                    dir.PropertyChanging += OnDirectoryPropertyChanging;
                    dir.PropertyChanged += OnDirectoryPropertyChanged;
                    // With a duplicate Guid or Data, the earlier handle keeps the key and the
                    // later one cannot be reached through that lookup.
                    if (!this.guidanddirs.ContainsKey(dir.Guid))
                        this.guidanddirs.Add(dir.Guid, dir);
                    if (dir.Data != null && !this.dataanddirs.ContainsKey(dir.Data))
                        this.dataanddirs.Add(dir.Data, dir);
                }
            }
            else
            {
                if (e.OldItems != null)
                    foreach (CsDirectoryHandle dir in e.OldItems)
                    {
                        dir.PropertyChanging -= OnDirectoryPropertyChanging;
                        dir.PropertyChanged -= OnDirectoryPropertyChanged;
                        if (this.guidanddirs.ContainsKey(dir.Guid))
                            this.guidanddirs.Remove(dir.Guid);
                        if (dir.Data != null && this.dataanddirs.ContainsKey(dir.Data))
                            this.dataanddirs.Remove(dir.Data);
                    }

                if (e.NewItems != null)
                    foreach (CsDirectoryHandle dir in e.NewItems)
                    {
                        dir.PropertyChanging += OnDirectoryPropertyChanging;
                        dir.PropertyChanged += OnDirectoryPropertyChanged;
                        if (!this.guidanddirs.ContainsKey(dir.Guid))
                            this.guidanddirs.Add(dir.Guid, dir);
                        if (dir.Data != null && !this.dataanddirs.ContainsKey(dir.Data))
                            this.dataanddirs.Add(dir.Data, dir);
                    }
            }
            // Forwards the original arguments through Common.App.MW.DispatcherInvoke once the
            // lookups have been updated.
            Common.App.MW.DispatcherInvoke(() =>
            { DirectoriesChanged?.Invoke(this, e); });
        }

        //#event pous
        private void OnPousCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // IvPousColle does the dictionary and subscription work; each collection passes its
            // own dictionary and handler pair, so a rename re-keys only that collection's
            // dictionary.
            this.IvPousColle(e, pousdict, pous.Cast<IPou>(), OnPouPropertyChanging, OnPouPropertyChanged);
            Common.App.MW.DispatcherInvoke(() =>
            { PousChanged?.Invoke(this, e); });
        }
        private void OnGlobalCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.IvPousColle(e, globalsdict, globals.Cast<IPou>(), OnGlobalPropertyChanging, OnGlobalPropertyChanged);
            Common.App.MW.DispatcherInvoke(() =>
            { GlobalsChanged?.Invoke(this, e); });
        }
        private void OnStructCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.IvPousColle(e, structsdict, structs.Cast<IPou>(), OnStructPropertyChanging, OnStructPropertyChanged);
            Common.App.MW.DispatcherInvoke(() =>
            { StructsChanged?.Invoke(this, e); });
        }


        //#event dir
        private void OnDirectoryPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // PropertyChanging fires before the new value is set, so the lookup still holds the
            // old Guid or Data and can drop it; OnDirectoryPropertyChanged then adds the new one.
            if (!(sender is CsDirectoryHandle)) return;
            var dir = (CsDirectoryHandle)sender;
            if (e.PropertyName.Equals(nameof(CsDirectoryHandle.Guid)))
                if (this.guidanddirs.ContainsKey(dir.Guid))
                    this.guidanddirs.Remove(dir.Guid);
            if (e.PropertyName.Equals(nameof(CsDirectoryHandle.Data)))
                if (dir.Data != null && this.dataanddirs.ContainsKey(dir.Data))
                    this.dataanddirs.Remove(dir.Data);
        }
        private void OnDirectoryPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is CsDirectoryHandle)) return;
            var dir = (CsDirectoryHandle)sender;
            // If another handle already owns the new key, this handle is left out of the lookup.
            if (e.PropertyName.Equals(nameof(CsDirectoryHandle.Guid)))
                if (!this.guidanddirs.ContainsKey(dir.Guid))
                    this.guidanddirs.Add(dir.Guid, dir);
            if (e.PropertyName.Equals(nameof(CsDirectoryHandle.Data)))
                if (dir.Data != null && !this.dataanddirs.ContainsKey(dir.Data))
                    this.dataanddirs.Add(dir.Data, dir);
        }

        //#event pous
        private void OnPouPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Only Name matters because it is the dictionary key: the changing handler removes the
            // old upper-cased key and the changed handler adds the new one.
            if (e.PropertyName.Equals(nameof(IPou.Name)))
                this.IvPouName0(sender, pousdict);
        }
        private void OnPouPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(IPou.Name)))
                this.IvPouName1(sender, pousdict);
        }
        private void OnGlobalPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(IPou.Name)))
                this.IvPouName0(sender, globalsdict);
        }
        private void OnGlobalPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(IPou.Name)))
                this.IvPouName1(sender, globalsdict);
        }
        private void OnStructPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(IPou.Name)))
                this.IvPouName0(sender, structsdict);
        }
        private void OnStructPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(IPou.Name)))
                this.IvPouName1(sender, structsdict);
        }
        #endregion

        #region - ivf res

        /// <summary>
        /// Shared bookkeeping for the three name dictionaries. Keys are Name.ToUpper(), so "Main"
        /// and "MAIN" collide and only the first one added is stored. On Reset the dictionary is
        /// rebuilt from colle with fresh subscriptions; otherwise old items are unsubscribed and
        /// un-keyed before new items are subscribed and keyed.
        /// </summary>
        private void IvPousColle(NotifyCollectionChangedEventArgs e, IDictionary<string, IPou> dict, IEnumerable<IPou> colle, PropertyChangingEventHandler prop0, PropertyChangedEventHandler prop1)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                dict.Clear();
                foreach (IPou pou in colle)
                {
                    pou.PropertyChanging += prop0;
                    pou.PropertyChanged += prop1;
                    if (!dict.ContainsKey(pou.Name.ToUpper()))
                        dict.Add(pou.Name.ToUpper(), pou);
                }
            }
            else
            {
                if (e.OldItems != null)
                    foreach (IPou pou in e.OldItems)
                    {
                        pou.PropertyChanging -= prop0;
                        pou.PropertyChanged -= prop1;
                        if (dict.ContainsKey(pou.Name.ToUpper()))
                            dict.Remove(pou.Name.ToUpper());
                    }
                if (e.NewItems != null)
                    foreach (IPou pou in e.NewItems)
                    {
                        pou.PropertyChanging += prop0;
                        pou.PropertyChanged += prop1;
                        if (!dict.ContainsKey(pou.Name.ToUpper()))
                            dict.Add(pou.Name.ToUpper(), pou);
                    }
            }
        }
        /// <summary>
        /// Runs before a rename. It removes the key only when the key maps to this very POU, so
        /// renaming a duplicate that never entered the dictionary leaves the other POU's entry in
        /// place. Senders that are not Pou are ignored.
        /// </summary>
        private void IvPouName0(object sender, IDictionary<string, IPou> dict)
        {
            if (!(sender is Pou)) return;
            var pou = (Pou)sender;
            IPou _pou;
            if (!dict.TryGetValue(pou.Name.ToUpper(), out _pou)) return;
            if (pou != _pou) return;
            dict.Remove(pou.Name.ToUpper());
        }
        /// <summary>
        /// Runs after a rename and adds the new upper-cased name unless another POU already holds
        /// it; in that case this POU cannot be reached by name through the dictionary.
        /// </summary>
        private void IvPouName1(object sender, IDictionary<string, IPou> dict)
        {
            if (!(sender is Pou)) return;
            var pou = (Pou)sender;
            if (dict.ContainsKey(pou.Name.ToUpper())) return;
            dict.Add(pou.Name.ToUpper(), pou);
        }

        #endregion

        #region - save
        /// <summary>
        /// Allocates one header for each POU, struct, visual and global first, then records each
        /// count and the LPHeader of the first header, or -1 when a list is empty. After that,
        /// every element fills its own header in list order. The i-th header belongs to the i-th
        /// element, so the lists must not change while saving.
        /// </summary>
        public void Save(FileHeader_CodeSys_Project hd)
        {
            //coll
            var puheds = (from _pou in pous select FileFormat.AllocHeader(FileHeaderTypes.CodeSys_Pou)).ToArray();
            var stheds = (from _pou in structs select FileFormat.AllocHeader(FileHeaderTypes.CodeSys_Struct)).ToArray();
            var viheds = (from _pou in visuals select FileFormat.AllocHeader(FileHeaderTypes.CodeSys_Visual)).ToArray();
            var glheds = (from _pou in globals select FileFormat.AllocHeader(FileHeaderTypes.CodeSys_Global)).ToArray();
            hd.dwPousCount = puheds.Length;
            hd.dwStructsCount = stheds.Length;
            hd.dwVisualsCount = viheds.Length;
            hd.dwGlobalsCount = glheds.Length;
            hd.lpPous = puheds.FirstOrDefault()?.LPHeader ?? -1;
            hd.lpStructs = stheds.FirstOrDefault()?.LPHeader ?? -1;
            hd.lpVisuals = viheds.FirstOrDefault()?.LPHeader ?? -1;
            hd.lpGlobals = glheds.FirstOrDefault()?.LPHeader ?? -1;
            //ele
            for (int i = 0; i < puheds.Length; i++)
            {
                var pou = pous[i];
                var phd = (FileHeader_CodeSys_Pou)puheds[i].Header;
                pou.Save(phd);
            }
            for (int i = 0; i < stheds.Length; i++)
            {
                var pou = structs[i];
                var phd = (FileHeader_CodeSys_Struct)stheds[i].Header;
                pou.Save(phd);
            }
            for (int i = 0; i < viheds.Length; i++)
            {
                var pou = visuals[i];
                var phd = (FileHeader_CodeSys_Visual)viheds[i].Header;
                pou.Save(phd);
            }
            for (int i = 0; i < glheds.Length; i++)
            {
                var pou = globals[i];
                var phd = (FileHeader_CodeSys_Global)glheds[i].Header;
                pou.Save(phd);
            }
        }
        #endregion
        #region - load
        /// <summary>
        /// Reads dwPousCount POU headers one after another starting at lpPous, advancing by each
        /// header's HeaderSize, which relies on the POU headers lying back to back. Each POU added
        /// to pous is keyed in pousdict by the change handler, and NameApply then runs over the
        /// loaded POUs.
        /// </summary>
        public void Load(FileHeader_CodeSys_Project hd)
        {
            var marco = Common.App.MC.Pro;
            int lp = hd.lpPous;
            for (int i = 0; i < hd.dwPousCount; i++)
            {
                var phd = (FileHeader_CodeSys_Pou)FileFormat.GetHeader(lp, FileHeaderTypes.CodeSys_Pou);
                var pou = Pou.LoadFile(phd, null);
                this.pous.Add(pou);
                lp += phd.HeaderSize;
            }
            //others
            this.NameApply();
        }
        #endregion
        #region - name
        /// <summary>
        /// Calls NameApply on every graphical element: each object in each network of LD and FBD
        /// POUs, and each item from Cfc.GetAll for CFC POUs. POUs in any other style are left as
        /// they are.
        /// </summary>
        public void NameApply()
        {
            foreach (var pou in this.pous)
            {
                if (pou.ProgStyle == Enum_PouProgStyle.LD || pou.ProgStyle == Enum_PouProgStyle.FBD)
                {
                    foreach (var net in pou.Children)
                        foreach (var obj in net.Objs)
                            obj.NameApply();
                }
                else if (pou.ProgStyle == Enum_PouProgStyle.CFC)
                {
                    foreach (var item in pou.Cfc.GetAll())
                        item.NameApply();
                }
            }
        }
        #endregion

        #region - create
        /// <summary>
        /// Adds "name:type;" to a POU's variable text. An open editor on this POU first saves its
        /// text, so the parse and the splice build on what the user sees. The text is then
        /// analyzed, the declaration is put into the first matching group or a new block is
        /// appended, and the editors are reloaded.
        /// </summary>
        public void CreateVariable(IPou pou, Enum_CsVar evar,
            string name, string type, string initvalue, string address,
            bool isconst, bool isretain, bool ispersistant)
        {
            //save first
            if (Common.App.PV.ActivedItem?.Core == pou) Common.App.PV.ActivedItem.SaveVarCode();
            //compile it, then modify it by fgets it
            using (var analyzer = new StAnalyzer((Pou)pou, pou.VariableCode, ((Pou)pou).VariableCodeTree))
            {
                var codes = analyzer.Analyze();
                IStVariableGroup gotVbg = null;

                foreach (var _code in codes)
                    if (_code is IStVariableGroup)
                    {
                        var vbg = (IStVariableGroup)_code;
                        // A group matches when its kind equals evar and its constant, retain and
                        // persistent flags each equal the requested ones; XOR is false only for
                        // equal booleans.
                        if (vbg.MainAttribute == evar &&
                            !(vbg.IsConstant ^ isconst) &&
                            !(vbg.IsRetain ^ isretain) &&
                            !(vbg.IsPersistent ^ ispersistant))
                        {
                            // Steps back 7 characters from the end of the group's text and splices
                            // "\tname:type;\n" in at that point, using SafeSub for both halves.
                            // Only the first matching group gets the declaration.
                            int index = vbg.TextIndex + vbg.TextLength - 7;
                            var code0 = pou.VariableCode;
                            var newcode = $"{ code0.SafeSub(0, index) }\t{ name }:{ type };\n{ code0.SafeSub(index) }";
                            pou.VariableCode = newcode;
                            gotVbg = vbg;
                            break;
                        }
                    }
                // No group matched, so a new block is appended. Example: evar In with name "x" and
                // type "INT" appends "VAR_IN\n\tx:INT;\nEND_VAR\n"; any kind not listed in the
                // switch keeps plain "VAR".
                if (gotVbg == null)
                {
                    string vtzp = "VAR";
                    string vtzp2 = "END_VAR";
                    string vkind = isconst ? "CONSTANT" : string.Empty;
                    string vretain = isretain ? "RETAIN" : string.Empty;
                    string vpersist = ispersistant ? "PERSISTENT" : string.Empty;
                    switch (evar)
                    {
                        case Enum_CsVar.In: vtzp = "VAR_IN"; break;
                        case Enum_CsVar.Out: vtzp = "VAR_OUT"; break;
                        case Enum_CsVar.In_Out: vtzp = "VAR_IN_OUT"; break;
                        case Enum_CsVar.Global: vtzp = "VAR_GLOBAL"; break;
                        case Enum_CsVar.Temp: vtzp = "VAR_TEMP"; break;
                        case Enum_CsVar.Static: vtzp = "VAR_STAT"; break;
                        case Enum_CsVar.External: vtzp = "VAR_EXTERNAL"; break;
                        case Enum_CsVar.Instance: vtzp = "VAR_INST"; break;
                        case Enum_CsVar.Config: vtzp = "VAR_CONFIG"; break;
                    }
                    var code0 = pou.VariableCode;
                    var newcode = $"{code0}{vtzp}\n\t{name}:{type};\n{vtzp2}\n";
                    pou.VariableCode = newcode;
                }
            }
            // Every view whose Core is this POU reloads the changed variable text and refreshes.
            Common.App.PV.ForEach((_pv) =>
            {
                if (_pv.Core == pou)
                {
                    _pv.LoadVarCode();
                    _pv.Update();
                }
            });
        }
        /// <summary>
        /// Wraps the descriptor that CsOperatorType.Get returns for the enum value; the overload
        /// below also sets InputCount.
        /// </summary>
        public ICsOperator CreateOperator(Enum_CsOperatorType eopertype)
        {
            return new CsOperator(CsOperatorType.Get(eopertype));
        }
        public ICsOperator CreateOperator(Enum_CsOperatorType eopertype, int inputcount)
        {
            return new CsOperator(CsOperatorType.Get(eopertype)) { InputCount = inputcount };
        }
        #endregion


        #region - find
        /// <summary>
        /// Splits off the part before the first dot and leaves the rest in path. Example:
        /// "Main.fb1.x" returns "Main" and leaves "fb1.x". With no dot it returns an empty string
        /// and leaves path unchanged, which is how callers detect a single-segment name.
        /// </summary>
        public string GetFirstName(ref string path)
        {
            var index = path.IndexOf('.');
            if (index < 0) return string.Empty;
            var rt = path.SafeSub(0, index);
            path = path.SafeSub(index + 1);
            return rt;
        }
        /// <summary>
        /// Looks up the first segment in pousdict, ignoring case through ToUpper, and hands any
        /// remaining segments to that POU's FindPouIncluded. Example: "Main" returns the POU keyed
        /// "MAIN", and "Main.Act" returns Main.FindPouIncluded("Act"). A null or empty name, or an
        /// unknown first segment, gives null.
        /// </summary>
        public IPou FindPou(string name)
        {
            var _name = name;
            if (string.IsNullOrEmpty(name)) return null;
            name = GetFirstName(ref _name);
            // No dot was found, so the whole text is the POU name and nothing remains.
            if (string.IsNullOrEmpty(name))
            {
                name = _name;
                _name = string.Empty;
            }
            IPou pou = null;
            if (this.pousdict.TryGetValue(name.ToUpper(), out pou))
            {
                if (string.IsNullOrEmpty(_name)) return pou;
                return pou.FindPouIncluded(_name);
            }
            return null;
        }
        /// <summary>
        /// Resolves "owner.rest" by asking the POU named owner, then the global list named owner,
        /// for FindVarIncluded(rest); the first non-null result wins. A name without a dot leaves
        /// rest empty, so both lookups are skipped and the result is null. Example: "GVL.x" with no
        /// POU called GVL falls through to globalsdict["GVL"].
        /// </summary>
        public ICsVar FindVar(string name)
        {
            var _name = name;
            IPou pou = null;
            if (string.IsNullOrEmpty(name)) return null;
            name = GetFirstName(ref _name);
            if (string.IsNullOrEmpty(name))
            {
                name = _name;
                _name = string.Empty;
            }
            if (!string.IsNullOrEmpty(_name))
                if (pousdict.TryGetValue(name.ToUpper(), out pou))
                {
                    var vv = pou.FindVarIncluded(_name);
                    if (vv != null) return vv;
                }

            if (!string.IsNullOrEmpty(_name))
                if (globalsdict.TryGetValue(name.ToUpper(), out pou))
                {
                    var vv = pou.FindVarIncluded(_name);
                    if (vv != null) return vv;
                }
            return null;
        }
        #endregion


        #region - inter
        /// <summary>
        /// Checks every POU, renames, counts references and orders the POUs through the intermap
        /// system, collecting errors into one list. Only when that list is empty is memory laid
        /// out. That means per-POU offsets for plain, persistent, retain and stack variables, then
        /// allocation over the level trees for retain, persistent and static storage. Returns the
        /// error list, which is empty on success.
        /// </summary>
        public IList<ICsError> Check()
        {
            var ers = new List<ICsError>();
            IList<IPou> pous_topicorder = null;
            var progress = Common.App.MC.Pro.Progress as Common.ICompileCodeSysLibraryProgress;
            foreach (var pou in this.pous)
            {
                pou.Check(ers);
                // Progress is counted only when the current progress object implements the
                // library-compile progress interface.
                if (progress != null) progress.PousChecked++;
            }
            //rename
            string cpref = string.Empty;
            // Editable libraries prefix C names with their namespace and an underscore; namespace
            // "Lib" gives "Lib_", and plain projects use no prefix.
            if (this is CsEditableLibrary)
            {
                var lib = (CsEditableLibrary)this;
                cpref = $"{lib.Namespace}_";
            }
            // Only top-level POUs are renamed here; POUs with a Parent are skipped.
            foreach (var pou in pous)
                if (pou.Parent == null)
                    pou.ToCRename(cpref);
            //reference counts
            this.intermapsystem.UpdateReferences();
            //topic order
            pous_topicorder = this.intermapsystem.GetPousWithTopicOrder(ers);
            // The topic ordering can add errors of its own, and any error stops the memory layout.
            if (ers.Count() == 0)
            {
                // An editable library marks the memory system as a library and gives it the
                // namespace before AllocReset.
                if (this is CsEditableLibrary)
                {
                    var lib = (CsEditableLibrary)this;
                    this.memorysystem.IsLibrary = true;
                    this.memorysystem.Namespace = lib.Namespace;
                }
                this.memorysystem.AllocReset();
                this.intermapsystem.UpdateLevelTrees();
                //变量内存偏移
                foreach (var pou in pous_topicorder)
                {
                    // virtual OP_PROGRAM prog
                    int value = 0;
                    // Offsets start at 16 for ProgNorm POUs, at 8 for FB and at 0 otherwise.
                    // Example: an FB with two plain variables of sizes 2 and 4 gives offsets 8 and
                    // 10 and MemoryOccupied 14.
                    if (pou.E == Common.Programs.CodeSys.Enum_Pou.ProgNorm) value += 16;
                    if (pou.E == Common.Programs.CodeSys.Enum_Pou.FB) value += 8;
                    //inputs,outputs,...
                    foreach (var v in pou.Variables)
                        if (!v.IsConstant && !v.IsRetain && !v.IsPersistant && !v.IsStaticStored() && !v.IsLocalStored())
                        {
                            // Only plain instance data reaches this point; constant, retain,
                            // persistent, static-stored and local-stored variables are excluded
                            // from this pass.
                            v.MemoryOffset = value;
                            value += v.DataType.MemoryOccupied;
                        }
                    pou.MemoryOccupied = value;
                }
                //Persist - 保持
                foreach (var pou in pous_topicorder)
                {
                    // Each category restarts at 0, so a variable's MemoryOffset is relative to the
                    // block of its own category and not to the POU's plain data.
                    int value = 0;
                    foreach (var v in pou.Variables)
                        if (v.IsPersistant && !v.IsStaticStored() && !v.IsLocalStored())
                        {
                            v.MemoryOffset = value;
                            value += v.DataType.MemoryOccupied;
                        }
                    pou.RetainOccupied = value;
                }
                //Retain - 保留
                foreach (var pou in pous_topicorder)
                {
                    int value = 0;
                    foreach (var v in pou.Variables)
                        if (v.IsRetain && !v.IsStaticStored() && !v.IsLocalStored())
                        {
                            v.MemoryOffset = value;
                            value += v.DataType.MemoryOccupied;
                        }
                    pou.PersistantOccupied = value;
                }
                //stack
                foreach (var pou in pous_topicorder)
                {
                    // Local-stored variables get offsets from 0, and their total becomes
                    // StackOccupied.
                    int value = 0;
                    foreach (var v in pou.Variables)
                        if (v.IsLocalStored())
                        {
                            v.MemoryOffset = value;
                            value += v.DataType.MemoryOccupied;
                        }
                    pou.StackOccupied = value;
                }
                // Each allocation pass is bracketed by its Begin/End pair on the memory system.
                // The passes run in the order retain, persistent, global, and each level tree
                // starts with a multiplier of 1.
                this.memorysystem.RetainBegin();
                foreach (var tree in intermapsystem.LevelTrees)
                    _AllocRetain(tree, 1);
                this.memorysystem.RetainEnd();
                this.memorysystem.PersistantBegin();
                foreach (var tree in intermapsystem.LevelTrees)
                    _AllocPersistant(tree, 1);
                this.memorysystem.PersistantEnd();
                this.memorysystem.GlobalBegin();
                foreach (var tree in intermapsystem.LevelTrees)
                    _AllocStatic(tree, 1);
                this.memorysystem.GlobalEnd();
            }
            return ers;
        }
        /// <summary>
        /// refcount is multiplied by each node's RefCount, so a node referenced 3 times under a
        /// parent referenced twice gets a multiplier of 6. A node without a Variable packs its
        /// static-stored retain children into one block sized once, then walks its static-stored
        /// children. A node with a Variable reserves RetainOccupied times refcount and walks its
        /// children that are neither static- nor local-stored.
        /// </summary>
        protected void _AllocRetain(IPouReferenceLevelTree tree, int refcount)
        {
            refcount *= tree.RefCount;
            var pou = tree.Pou;
            //alloc retain variables
            if (tree.Variable == null)
            {
                //pou - functions, fbs
                int memsize = 0;
                // Example: static retain children of sizes 4 and 2 get offsets 0 and 4, and the
                // block is 6.
                foreach (var vv in tree)
                    if (vv?.Variable != null && vv.Variable.IsStaticStored() && vv.Variable.IsRetain)
                    {
                        vv.Variable.MemoryOffset = memsize;
                        memsize += vv.Variable.DataType.MemoryOccupied;
                    }
                var entry = memorysystem.Alloc(memsize);
                tree.RetainEntry = pou.RetainEntry = entry;
                foreach (var vv in tree)
                    if (vv?.Variable != null && vv.Variable.IsStaticStored())
                        _AllocRetain(vv, refcount);
            }
            else if (pou != null)
            {
                var mem = memorysystem.Alloc(pou.RetainOccupied * refcount);
                tree.RetainEntry = pou.MemoryEntry = mem;
                foreach (var vv in tree)
                    if (vv?.Variable != null && !vv.Variable.IsStaticStored() && !vv.Variable.IsLocalStored())
                        _AllocRetain(vv, refcount);
            }
        }
        /// <summary>
        /// Same walk as _AllocRetain, for persistent variables: a node without a Variable packs its
        /// static-stored persistent children into one block, and a node with a Variable reserves
        /// PersistantOccupied times refcount and sets only the tree's PersistantEntry.
        /// </summary>
        protected void _AllocPersistant(IPouReferenceLevelTree tree, int refcount)
        {
            refcount *= tree.RefCount;
            var pou = tree.Pou;
            //alloc persistant variables
            if (tree.Variable == null)
            {
                //pou - functions, fbs
                int memsize = 0;
                foreach (var vv in tree)
                    if (vv?.Variable != null && vv.Variable.IsStaticStored() && vv.Variable.IsPersistant)
                    {
                        vv.Variable.MemoryOffset = memsize;
                        memsize += vv.Variable.DataType.MemoryOccupied;
                    }
                var entry = memorysystem.Alloc(memsize);
                tree.PersistantEntry = pou.PersistantEntry = entry;
                foreach (var vv in tree)
                    if (vv?.Variable != null && vv.Variable.IsStaticStored())
                        _AllocPersistant(vv, refcount);
            }
            else if (pou != null)
            {
                var mem = memorysystem.Alloc(pou.PersistantOccupied * refcount);
                tree.PersistantEntry = mem;
                foreach (var vv in tree)
                    if (vv?.Variable != null && !vv.Variable.IsStaticStored() && !vv.Variable.IsLocalStored())
                        _AllocPersistant(vv, refcount);
            }
        }
        /// <summary>
        /// Handles only nodes without a Variable: their static-stored children that are neither
        /// retain nor persistent are packed into one block, stored as both the tree's and the POU's
        /// MemoryEntry, without walking further into the children.
        /// </summary>
        protected void _AllocStatic(IPouReferenceLevelTree tree, int refcount)
        {
            refcount *= tree.RefCount;
            var pou = tree.Pou;
            //alloc static variables
            if (tree.Variable == null)
            {
                //pou - functions, fbs
                int memsize = 0;
                foreach (var vv in tree)
                    if (vv?.Variable != null && vv.Variable.IsStaticStored() && !vv.Variable.IsRetain && !vv.Variable.IsPersistant)
                    {
                        vv.Variable.MemoryOffset = memsize;
                        memsize += vv.Variable.DataType.MemoryOccupied;
                    }
                var entry = memorysystem.Alloc(memsize);
                tree.MemoryEntry = pou.MemoryEntry = entry;
            }
        }
        #endregion


        #region - compile
        /// <summary>
        /// Translates each accepted POU to a C file named simuc_&lt;Name&gt;.c under the
        /// simulator's build path. A POU whose CSimuFile is already set is skipped, so clearing
        /// CSimuFile is what makes it regenerate.
        /// </summary>
        public virtual void GenerateSimu()
        {
            //翻译成c代码 - forEach(pou: accepted)
            var progress = Common.App.MC.Pro.Progress as Common.ICompileCodeSysLibraryProgress;
            foreach (var pou in pous)
                if (pou.IsAccepted)
                {
                    if (!string.IsNullOrEmpty(pou.CSimuFile)) continue;
                    var tagf = $"{Common.App.MC.Sim.BuildPath}\\simuc_{pou.Name}.c";
                    pou.ToCSimu(tagf);
                    pou.CSimuFile = tagf;
                    if (progress != null) progress.PousSimuFileCreated++;
                }
        }
        /// <summary>
        /// For each accepted POU without a CFile, writes downc_&lt;Name&gt;.c in the building
        /// directory, records that file and the matching .o path, and queues a gcc compile task
        /// with the CPU's LadderConfigs applied. GenerateBin later links the recorded OFile paths.
        /// </summary>
        public virtual void GenerateFinal()
        {
            //cpu gcc settings
            var device = Common.App.MC.Pro.Device;
            var cpu = device.Cpu;
            var progress = Common.App.MC.Pro.Progress as Common.ICompileCodeSysLibraryProgress;
            //翻译成c代码 - forEach(pou: accepted)
            foreach (var pou in pous)
                if (pou.IsAccepted)
                {
                    if (!string.IsNullOrEmpty(pou.CFile)) continue;
                    var fh = $"{Common.App.MC.Cpl.GetBuildingDirectory()}\\downc_{pou.Name}.c";
                    var f0 = $"{Common.App.MC.Cpl.GetBuildingDirectory()}\\downc_{pou.Name}.o";
                    pou.ToCFinal(fh);
                    pou.CFile = fh;
                    pou.OFile = f0;
                    if (progress != null) progress.PousFinalFileCreated++;
                    //z flags - exec function
                    var task = Common.App.MC.Cpl.CreateGccTask(device, cpu);
                    foreach (var cfgi in cpu.LadderConfigs)
                        cfgi.Apply(task, false);
                    task.SourceFiles.Add(fh);
                    task.TargetFiles.Add(f0);
                    // The -c argument points at the source just added (index Count - 1) and the -o
                    // argument at the target just added; the unused index in each is -1.
                    task.AddArg(Common.App.MC.Cpl.CreateGccArg(task, "-c", task.SourceFiles.Count() - 1, -1));
                    task.AddArg(Common.App.MC.Cpl.CreateGccArg(task, "-o", -1, task.TargetFiles.Count() - 1));
                    Common.App.MC.Cpl.Add(task);
                }
        }
        /// <summary>
        /// Returns at once if any POU is not accepted, because every POU's file goes to the linker.
        /// Otherwise it queues the link task and, for projects that are not editable libraries, an
        /// objcopy task after it.
        /// </summary>
        public virtual void GenerateBin()
        {
            var that = this;
            //list the required files
            if (this.pous.FirstOrDefault(_pou => !_pou.IsAccepted) != null) return;
            //cpu gcc settings
            var device = Common.App.MC.Pro.Device;
            var cpu = device.Cpu;
            var o = string.Empty;
            o = $"{Common.App.MC.Cpl.GetBuildingDirectory()}\\{"down.elf"}";
            var task = Common.App.MC.Cpl.CreateGccTask(device, cpu);
            if (this is CsEditableLibrary)
            {
                var lib = (CsEditableLibrary)that;
                o = lib.DownAFile;
            }
            //链接命令
            foreach (var cfgi in cpu.FinalConfigs)
            {
                // For linker-script configs L and M the inputs are downlibcs.o from the download
                // directory followed by each POU's OFile, covered by one argument. Example: with 2
                // sources already present and 3 POUs, the start index is 2 and the count is 4.
                if (cfgi.E == Enum_DeviceCpuGccConfig.LINKERSCRIPT_L ||
                   cfgi.E == Enum_DeviceCpuGccConfig.LINKERSCRIPT_M)
                {
                    // special, arg[0] 
                    var file = $"{Common.App.MC.Cpl.GetDownloadDirectory()}\\{"downlibcs.o"}";
                    int OFilesStartIndex = task.SourceFiles.Count();
                    task.SourceFiles.Add(file);
                    foreach (var pou in pous)
                    {
                        task.SourceFiles.Add(pou.OFile);
                    }
                    task.AddArg(Common.App.MC.Cpl.Empty.Clone(task).Input(OFilesStartIndex, task.SourceFiles.Count() - OFilesStartIndex));
                }
                else if (cfgi.E == Enum_DeviceCpuGccConfig.LINKERSCRIPT_S)
                {
                    // special, arg[0] 
                    var file = $"{Common.App.MC.Cpl.GetDownloadDirectory()}\\{"downlibcs.o"}";
                    // Config S feeds the POUs' C files instead of their object files.
                    int OFilesStartIndex = task.SourceFiles.Count();
                    task.SourceFiles.Add(file);
                    foreach (var pou in pous)
                    {
                        task.SourceFiles.Add(pou.CFile);
                    }
                    task.AddArg(Common.App.MC.Cpl.Empty.Clone(task).Input(OFilesStartIndex, task.SourceFiles.Count() - OFilesStartIndex));
                }
                else
                    cfgi.Apply(task, false);
            }
            // The link task is queued before the objcopy task, which reads down.elf from the
            // building directory.
            Common.App.MC.Cpl.Add(task);
            //objcopy that dwnfgct.elf to *.bin
            if (!(this is CsEditableLibrary))
            {
                // The .bin name carries a random number and is recorded in Pro.BinFile.
                Random random = new Random();
                var fi = $"{Common.App.MC.Cpl.GetBuildingDirectory()}\\{"down.elf"}";
                var fo = $"{Common.App.MC.Cpl.GetBuildingDirectory()}\\downc_{random.Next()}.bin";
                Common.App.MC.Pro.BinFile = fo;
                task = Common.App.MC.Cpl.CreateObjCopyTask(device);
                task.SourceFiles.Add(fi);
                task.TargetFiles.Add(fo);
                // Input 0 gets the O_Binary argument and output 0 gets an empty argument.
                task.AddArg(Common.App.MC.Cpl.O_Binary.Clone(task).Input(0));
                task.AddArg(Common.App.MC.Cpl.Empty.Clone(task).Output(0));
                Common.App.MC.Cpl.Add(task);
            }
        }
        /// <summary>
        /// Starts monitoring on each POU; DisposeMonitor is its counterpart.
        /// </summary>
        public void InitializeMonitor()
        {
            foreach (var pou in pous)
                pou.InitializeMonitor();
        }
        public void DisposeMonitor()
        {
            foreach (var pou in pous)
                pou.DisposeMonitor();
        }
        /// <summary>
        /// Writes every POU's prepared values, then redraws all POUs so the shown values refresh.
        /// </summary>
        public void WriteAllPrepareValue()
        {
            foreach (var pou in pous)
                pou.WriteAllPrepareValue();
            this.InvalidateVisual();
        }
        public void InvalidateVisual()
        {
            foreach (var pou in pous)
                pou.InvalidateVisual();
        }
        #endregion

        #region - reb
        /// <summary>
        /// Builds the tree in three passes. First, every handle is detached and emptied and every
        /// POU's Actions cleared, so repeated calls do not duplicate children. Second, each handle
        /// is attached to the handle found by FaceParentGuid, or else by LogicParentGuid, through
        /// guidanddirs; when both the child and the parent hold a Pou, the child POU becomes an
        /// action of the parent POU. Third, the library manager, settings and info are read from
        /// directory data.
        /// </summary>
        public void RebuildDirectories()
        {
            foreach (var dir in directories)
            {
                dir.Parent = null;
                dir.Items.Clear();
                if (dir.Data is Pou)
                    ((Pou)dir.Data).Actions.Clear();
            }
            foreach (var dir in directories)//from face
            {
                ICsDirectoryHandle _dir = null;
                // A handle whose parent Guids match nothing stays a root with Parent null.
                if (guidanddirs.TryGetValue(dir.FaceParentGuid, out _dir))
                {
                    dir.Parent = _dir as CsDirectoryHandle;
                    dir.Parent.Items.Add(dir);
                }
                else if (guidanddirs.TryGetValue(dir.LogicParentGuid, out _dir))
                {
                    dir.Parent = _dir as CsDirectoryHandle;
                    dir.Parent.Items.Add(dir);
                }
                if (dir.Parent != null && dir.Data is Pou && dir.Parent.Data is Pou)
                {
                    var pou_parent = (Pou)dir.Parent.Data;
                    var pou = (Pou)dir.Data;
                    pou.Parent = pou_parent;
                    pou_parent.Actions.Add(pou);
                }
            }
            //once again for rebuilded
            foreach (var dir in directories)
            {
                // If several directories hold the same kind of object, the last one in list order
                // wins, and each assignment raises PropertyChanged; if none is found, the previous
                // value stays.
                if (dir.Data is CsLibraryManager)
                {
                    librarymanager = (CsLibraryManager)dir.Data;
                    this.IvProp(nameof(this.LibraryManager));
                }
                if (dir.Data is CsProjectSetting)
                {
                    this.projsetting = (CsProjectSetting)dir.Data;
                    this.IvProp(nameof(this.ProjSetting));
                }
                if (dir.Data is CsProjectInfo)
                {
                    this.projinfo = (CsProjectInfo)dir.Data;
                    this.IvProp(nameof(this.ProjInfo));
                }
            }
        }
        #endregion
    }
}

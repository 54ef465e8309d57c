/*
 * Keeps a searchable index over the compiled libraries loaded into a project. The libraries
 * collection is the only input: each add, remove, replace or reset raises CollectionChanged, and
 * the handler updates four case-insensitive dictionaries for libraries, POUs, global lists and
 * global variables. FindPou and FindVar resolve dotted names against these dictionaries. They
 * split off the first segment with GetFirstName and hand the remainder to the matched POU,
 * variable type block or library.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Compile;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Directories;
using Draverio.Common.Programs.CodeSys.Globals;
using Draverio.Common.Programs.CodeSys.Libraries.Compiled;
using Draverio.Common.Programs.CodeSys.Libraries.Editable;
using Draverio.Core.CodeSys.Libraries.Compiled;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Properties;
using Draverio.Core.CodeSys.Libraries.Editable;

namespace Draverio.Core.CodeSys.Libraries.Compiled
{
    public class CsLibraryManager : ICsLibraryManager
    {
        /// <summary>
        /// Changes to this collection are the only way the dictionaries below are updated, so
        /// libraries must be added or removed through it.
        /// </summary>
        private ObservableCollection<CsCompiledLibrary> libraries;
        /// <summary>
        /// Keys are upper-cased names and each value is a list, so equal names from different
        /// libraries can coexist; lookups use the first entry added.
        /// </summary>
        private Dictionary<string, IList<ICsCompiledLibrary>> librariesdictionary;
        private Dictionary<string, IList<IPou>> pousdictionary;
        private Dictionary<string, IList<IPou>> globallistsdictionary;
        private Dictionary<string, IList<ICsVar>> globalvariablesdictionary;

        public CsLibraryManager()
        {
            libraries = new ObservableCollection<CsCompiledLibrary>();
            librariesdictionary = new Dictionary<string, IList<ICsCompiledLibrary>>();
            pousdictionary = new Dictionary<string, IList<IPou>>();
            globallistsdictionary = new Dictionary<string, IList<IPou>>();
            globalvariablesdictionary = new Dictionary<string, IList<ICsVar>>();
            // The handler is attached only after all four dictionaries exist, because each change
            // event writes into them.
            libraries.CollectionChanged += OnLibrariesCollectionChanged;
        }
        public override string ToString() { return Resources.CodeSys_LibraryManager; }

        /// <summary>
        /// This returns the observable collection itself, so a caller's Add or Remove raises
        /// CollectionChanged and re-indexes.
        /// </summary>
        public IList<CsCompiledLibrary> Libraries { get { return libraries; } }
        IEnumerable<ICsCompiledLibrary> ICsLibraryManager.Libraries { get { return this.Libraries; } }
        public IDictionary<string, IList<ICsCompiledLibrary>> LibrariesDictionary { get { return librariesdictionary; } }
        public IDictionary<string, IList<IPou>> PousDictionary { get { return pousdictionary; } }
        public IDictionary<string, IList<IPou>> GlobalListsDictionary { get { return globallistsdictionary; } }
        public IDictionary<string, IList<ICsVar>> GlobalVariablesDictionary { get { return globalvariablesdictionary; } }

        /// <summary>
        /// Splits off the segment before the first dot and leaves the rest in path:
        /// "Lib.Motor.Speed" returns "Lib" and leaves "Motor.Speed". With no dot it returns an
        /// empty string and path is unchanged.
        /// </summary>
        public string GetFirstName(ref string path)
        {
            int pos = path.IndexOf('.');
            if (pos < 0) return string.Empty;
            string ret = path.SafeSub(0, pos);
            path = path.SafeSub(pos + 1);
            return ret;
        }
        public IPou FindPou(string name)
        {
            string fullpath = name;
            if (string.IsNullOrEmpty(name)) return null;
            name = GetFirstName(ref fullpath);
            // An undotted name such as "Motor" gets an empty head here, so the whole name becomes
            // the key and nothing remains to resolve.
            if (string.IsNullOrEmpty(name)) { name = fullpath; fullpath = string.Empty; }
            IPou foundPou = null; IList<IPou> matchedPous = null;
            // POU names are checked before library namespaces, so a POU whose name equals a
            // namespace hides that library in dotted lookups.
            if (pousdictionary.TryGetValue(name.ToUpper(), out matchedPous))
            {
                // Removal can leave an empty list under a key; FirstOrDefault then returns null
                // and the search falls through to the library check.
                foundPou = matchedPous.FirstOrDefault();
                if (foundPou != null) { if (string.IsNullOrEmpty(fullpath)) return foundPou; else return foundPou.FindPouIncluded(fullpath); }
            }
            ICsCompiledLibrary foundLibrary = null; IList<ICsCompiledLibrary> matchedLibraries = null;
            // A bare library name is not a POU, so this branch runs only when a remainder exists,
            // e.g. "Lib.Motor" asks library "LIB" for "Motor".
            if (librariesdictionary.TryGetValue(name.ToUpper(), out matchedLibraries) && (!string.IsNullOrEmpty(fullpath)))
            {
                foundLibrary = matchedLibraries.FirstOrDefault();
                if (foundLibrary != null) return foundLibrary.FindPou(fullpath);
            }
            return null;
        }
        public ICsVar FindVar(string name)
        {
            string fullpath = name;
            if (string.IsNullOrEmpty(name)) return null;
            name = GetFirstName(ref fullpath);
            if (string.IsNullOrEmpty(name)) { name = fullpath; fullpath = string.Empty; }
            ICsVar foundVar = null; IList<ICsVar> matchedVars = null;
            if (globalvariablesdictionary.TryGetValue(name.ToUpper(), out matchedVars))
            {
                foundVar = matchedVars.FirstOrDefault();
                // A dotted remainder is resolved inside the variable's data-type block; the result
                // is null when the variable has no data type or block.
                if (foundVar != null) { if (string.IsNullOrEmpty(fullpath)) return foundVar; else return foundVar.DataType?.Block?.FindVarIncluded(fullpath); }
            }
            ICsCompiledLibrary foundLibrary = null; IList<ICsCompiledLibrary> matchedLibraries = null;
            if (librariesdictionary.TryGetValue(name.ToUpper(), out matchedLibraries) && (!string.IsNullOrEmpty(fullpath)))
            {
                foundLibrary = matchedLibraries.FirstOrDefault();
                if (foundLibrary != null) return foundLibrary.FindVar(fullpath);
            }
            return null;
        }

        //HANDLE--------------------------
        private void OnLibrariesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Reset carries no item lists, so every index is cleared and rebuilt from the
            // current collection contents.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                librariesdictionary.Clear();
                pousdictionary.Clear();
                globallistsdictionary.Clear();
                globalvariablesdictionary.Clear();
                foreach (CsCompiledLibrary lib in libraries)
                    IvLibraryAdd(lib);
            }
            else
            {
                // Old items are removed before new ones are added, so a Replace swaps entries
                // cleanly and a Move keeps the same item indexed once.
                if (e.OldItems != null)
                    foreach (CsCompiledLibrary lib in e.OldItems)
                        IvLibraryRemove(lib);
                if (e.NewItems != null)
                    foreach (CsCompiledLibrary lib in e.NewItems)
                        IvLibraryAdd(lib);
            }
        }

        //INV-----------------------------
        private void IvLibraryAdd(CsCompiledLibrary lib)
        {
            IList<ICsCompiledLibrary> librarylist = null;
            IList<IPou> pouslist = null;
            IList<ICsVar> varslist = null;
            // The namespace list is created up front, but the library is appended only after its
            // POUs and globals have been indexed.
            if (!librariesdictionary.TryGetValue(lib.NameInfo.Namespace.ToUpper(), out librarylist))
            {
                librarylist = new List<ICsCompiledLibrary>();
                librariesdictionary.Add(lib.NameInfo.Namespace.ToUpper(), librarylist);
            }
            foreach (IPou item in lib.Pous)
            {
                if (!pousdictionary.TryGetValue(item.Name.ToUpper(), out pouslist))
                {
                    pouslist = new List<IPou>();
                    pousdictionary.Add(item.Name.ToUpper(), pouslist);
                }
                pouslist.Add(item);
            }
            foreach (IPou glstmp in lib.Globals)
            {
                if (!globallistsdictionary.TryGetValue(glstmp.Name.ToUpper(), out pouslist))
                {
                    pouslist = new List<IPou>();
                    globallistsdictionary.Add(glstmp.Name.ToUpper(), pouslist);
                }
                pouslist.Add(glstmp);
                // Each variable in a global list is also indexed alone, so FindVar can reach it by
                // name without the list's name.
                foreach (ICsVar item in glstmp.Variables)
                {
                    if (!globalvariablesdictionary.TryGetValue(item.Name.ToUpper(), out varslist))
                    {
                        varslist = new List<ICsVar>();
                        globalvariablesdictionary.Add(item.Name.ToUpper(), varslist);
                    }
                    varslist.Add(item);
                }
            }
            librarylist.Add(lib);
        }
        private void IvLibraryRemove(CsCompiledLibrary lib)
        {
            IList<ICsCompiledLibrary> librarylist = null;
            IList<IPou> pouslist = null;
            IList<ICsVar> varslist = null;
            // Items are removed by list equality, and the keys stay in place even when their lists
            // become empty.
            if (librariesdictionary.TryGetValue(lib.NameInfo.Namespace.ToUpper(), out librarylist))
                librarylist.Remove(lib);
            foreach (IPou item in lib.Pous)
                if (pousdictionary.TryGetValue(item.Name.ToUpper(), out pouslist))
                    pouslist.Remove(item);
            foreach (IPou glstmp in lib.Globals)
            {
                if (globallistsdictionary.TryGetValue(glstmp.Name.ToUpper(), out pouslist))
                    pouslist.Remove(glstmp);
                foreach (ICsVar item in glstmp.Variables)
                    if (globalvariablesdictionary.TryGetValue(item.Name.ToUpper(), out varslist))
                        varslist.Remove(item);
            }
        }
    }
}

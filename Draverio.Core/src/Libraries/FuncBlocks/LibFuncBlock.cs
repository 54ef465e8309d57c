/*
 * Holds one function block of a library: a name, path, comment, two entry-name strings and an
 * ordered list of LibFunc. Every property setter raises PropertyChanging before and
 * PropertyChanged after storing the value, including the assignments made by the constructor and
 * Load. Save writes the strings into header slots 0–4, allocates one header per function and saves
 * each function into it. Load reads the strings back and walks consecutive function headers
 * starting at lpFuncs.
 */
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Libraries;
using Draverio.Common.Libraries.FuncBlocks;
using Draverio.Common;
using Draverio.Common.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace Draverio.Core.Libraries.FuncBlocks
{
    public class LibFuncBlock : ILibFuncBlock
    {
        #region fields
        Library parent;
        string name;
        string path;
        string comment;
        string callmentryname;
        string callm8entryname;

        List<LibFunc> funcs;
        #endregion
        #region constructor/destructor
        /// <summary>
        /// Name starts from a resource string and Path and Comment start empty; the two entry names
        /// stay null until set or loaded.
        /// </summary>
        public LibFuncBlock(Library _parent)
        {
            Parent = _parent;
            Name = Resources.NewFuncblockName;
            Path = string.Empty;
            Comment = string.Empty;

            funcs = new List<LibFunc>();
        }
        /// <summary>
        /// Setting Parent to null here also raises the change events for Parent.
        /// </summary>
        public void Dispose()
        {
            funcs?.Clear();
            Parent = null;
        }
        #endregion
        #region public methods
        public override string ToString() { return Name; }
        #endregion
        #region properties
        // 基本信息
        public Library Parent { get { return parent; } set { _SetParent(value); } }
        /// <summary>
        /// A value that is not a Library is stored as null.
        /// </summary>
        ILibrary ILibFuncBlock.Parent { get => Parent; set => Parent = value as Library; }
        public string Name { get { return name; } set { _SetName(value); } }
        public string Path { get { return path; } set { _SetPath(value); } }
        public string Comment { get { return comment; } set { _SetComment(value); } }
        public string CallmEntryName { get { return callmentryname; } set { _SetCallmEntryName(value); } }
        public string Callm8EntryName { get { return callm8entryname; } set { _SetCallm8EntryName(value); } }
        // 实际数据
        public IList<LibFunc> Funcs { get { return funcs; } }

        // 集合性质
        public int Count { get { return funcs.Count(); } }
        /// <summary>
        /// Out-of-range ids return null instead of throwing.
        /// </summary>
        public ILibFunc this[int id] { get { if (id < 0 || id >= Count) return null; return funcs[id]; } }

        #endregion

        #region Modify

        /// <summary>
        /// Each setter brackets the field write with the changing and changed notifications for the
        /// public property name, even when the value is unchanged.
        /// </summary>
        protected void _SetParent(Library value) { IvProp0(nameof(Parent)); parent = value; IvProp1(nameof(Parent)); }
        protected void _SetName(string value) { IvProp0(nameof(Name)); name = value; IvProp1(nameof(Name)); }
        protected void _SetPath(string value) { IvProp0(nameof(Path)); path = value; IvProp1(nameof(Path)); }
        protected void _SetComment(string value) { IvProp0(nameof(Comment)); comment = value; IvProp1(nameof(Comment)); }
        protected void _SetCallmEntryName(string value) { IvProp0(nameof(CallmEntryName)); callmentryname = value; IvProp1(nameof(CallmEntryName)); }
        protected void _SetCallm8EntryName(string value) { IvProp0(nameof(Callm8EntryName)); callm8entryname = value; IvProp1(nameof(Callm8EntryName)); }

        #endregion
        #region Save/Load
        public void Save(LibraryFuncBlockHeader hd)
        {
            FileFormat.AllocHeaderString(hd, 0, Name);
            FileFormat.AllocHeaderString(hd, 1, Path);
            FileFormat.AllocHeaderString(hd, 2, Comment);
            FileFormat.AllocHeaderString(hd, 3, CallmEntryName);
            FileFormat.AllocHeaderString(hd, 4, Callm8EntryName);

            // Funcs
            var funcarr = funcs.Select(_func => FileFormat.AllocHeader(FileHeaderTypes.LibFuncBlock, -1)).ToArray();
            hd.dwFuncsCount = funcarr.Length;
            // lpFuncs points at the first allocated function header, or -1 when there are no
            // functions; Load expects the rest to follow it.
            hd.lpFuncs = funcarr.FirstOrDefault()?.LPHeader ?? -1;
            for (int i = 0; i < funcarr.Length; i++)
            {
                var funchd = funcarr[i].Header as LibraryFuncHeader;
                funcs[i].Save(funchd);
            }
        }
        public void Load(LibraryFuncBlockHeader hd)
        {
            Name = FileFormat.GetString(hd.spName);
            Path = FileFormat.GetString(hd.spPath);
            Comment = FileFormat.GetString(hd.spComment);
            CallmEntryName = FileFormat.GetString(hd.spCallmEntryName);
            Callm8EntryName = FileFormat.GetString(hd.spCallm8EntryName);

            // Funcs
            int head = hd.lpFuncs;
            funcs.Clear();
            // Headers are read in sequence, with head advancing by each header's HeaderSize, so
            // function headers must be stored back to back. Clearing first makes a repeated Load
            // replace the list rather than append to it.
            for (int i = 0; i < hd.dwFuncsCount; i++)
            {
                var funchd = FileFormat.GetHeader(head, FileHeaderTypes.LibFunc) as LibraryFuncHeader;
                // Each function is created with this block as its owner before its header is
                // loaded.
                var func = new LibFunc(this);
                func.Load(funchd);
                funcs.Add(func);
                head += funchd.HeaderSize;
            }
        }
        #endregion
        #region INotifyPropertyChanging / INotifyPropertyChanged
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp0(string propname) { PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propname)); }
        protected void IvProp1(string propname) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propname)); }
        #endregion
    }
}

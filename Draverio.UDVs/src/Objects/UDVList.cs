/*
 * Keeps a list's theme, line-number switch and column headers, and copies and stores them on top
 * of what the base object handles. Headers are owned through Header_Add and Header_Remove, which
 * keep each header's Parent in step with the header collection. Both the full copy and the XML
 * load empty the headers through Header_Remove and refill them through Header_Add. Rows are read
 * through Count and the indexer, and changes to the row collection are re-raised as this list's
 * CollectionChanged.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// 表（不推荐使用）：按主题列出数据的行，列由表头决定。
    /// </summary>
    public class UDVList : UDVObject, IUDVList
    {
        private ObservableCollection<IUDVListItem> items = new ObservableCollection<IUDVListItem>();
        private ObservableCollection<IUDVListHeader> headers = new ObservableCollection<IUDVListHeader>();
        private Enum_UDVListTheme theme = Enum_UDVListTheme.None;
        private bool showlinenumbers;

        public UDVList()
        {
            // Re-raises the row collection's changes with the list itself as sender, so listeners
            // subscribe to the list rather than to its private collection.
            items.CollectionChanged += (s, e) => CollectionChanged?.Invoke(this, e);
        }

        public Enum_UDVListTheme Theme { get { return theme; } set { IvProp0(nameof(Theme)); theme = value; IvProp1(nameof(Theme)); } }
        public IList<IUDVListHeader> Headers { get { return headers; } }
        public bool ShowLineNumbers { get { return showlinenumbers; } set { IvProp0(nameof(ShowLineNumbers)); showlinenumbers = value; IvProp1(nameof(ShowLineNumbers)); } }
        public int Count { get { return items.Count; } }
        public IUDVListItem this[int id] { get { return items[id]; } }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>A header joins the list's tree when added and leaves it when removed.</summary>
        public void Header_Add(UDVListHeader header)
        {
            // Detaches the header from wherever it was before it joins here; for a header whose
            // parent is neither a panel nor a content control, this only clears its Parent.
            header.ParentRemoveThis();
            headers.Add(header);
            header.Parent = this;
        }

        public void Header_Remove(UDVListHeader header)
        {
            // Parent is cleared only when the header really was in this list, so removing a header
            // from another list leaves it untouched.
            if (headers.Remove(header)) header.Parent = null;
        }

        public override IUDVObject Create()
        {
            return new UDVList();
        }

        public override void Load(IUDVObject _that)
        {
            // base.Load calls the virtual LoadCommon, so Theme and ShowLineNumbers are already
            // copied by the time the headers are replaced below.
            base.Load(_that);
            if (!(_that is UDVList)) return;
            UDVList that = (UDVList)_that;
            // ToList takes a snapshot because Header_Remove changes the collection being
            // enumerated.
            foreach (UDVListHeader header in headers.ToList()) Header_Remove(header);
            // Clones of the other list's headers are attached to this list one by one through
            // Header_Add.
            foreach (IUDVListHeader header in that.headers) Header_Add((UDVListHeader)header.Clone());
        }

        public override void LoadCommon(IUDVObject _that)
        {
            base.LoadCommon(_that);
            // Any IUDVList qualifies here, not only this class, so the common settings can be
            // copied between list implementations.
            if (!(_that is IUDVList)) return;
            Theme = ((IUDVList)_that).Theme;
            ShowLineNumbers = ((IUDVList)_that).ShowLineNumbers;
        }

        public override void Counter(UDVFileStored fs)
        {
            base.Counter(fs);
            foreach (IUDVListHeader header in headers) (header as UDVObject)?.Counter(fs);
        }

        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            // Theme is written on every save, unlike the base values, which are skipped when they
            // match the file's most frequent value.
            xe.SetV(nameof(Theme), Theme.ToString());
            xe.SetB(nameof(ShowLineNumbers), ShowLineNumbers);
            foreach (UDVListHeader header in headers) header.Save(fs, xe.AddC(header.XName));
        }

        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);
            Enum_UDVListTheme t;
            // An absent or unparsable Theme leaves the current theme as it is, while a missing
            // ShowLineNumbers falls back to false.
            if (Enum.TryParse(xe.GetV(nameof(Theme)), out t)) Theme = t;
            ShowLineNumbers = xe.GetB(nameof(ShowLineNumbers), false);
            // Existing headers are dropped first, so loading replaces the headers rather than
            // appending to them.
            foreach (UDVListHeader header in headers.ToList()) Header_Remove(header);
            // Only sub-elements named UDVListHeader are read back as headers.
            foreach (XElement xh in xe.Elements(nameof(UDVListHeader)))
            {
                UDVListHeader header = new UDVListHeader();
                header.Load(fs, xh);
                Header_Add(header);
            }
        }
    }
}

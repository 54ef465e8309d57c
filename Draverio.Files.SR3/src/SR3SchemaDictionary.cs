/*
 * Keeps a table of schema entries, each a numbered, named list of typed items, and loads it from
 * or saves it to a binary file. Entries are held twice: by Identify number in entries, and in
 * per-name lists in entryofguids. The loading constructor and Add fill both maps and keep
 * maxinumidentify at the highest number seen, so new entries get fresh numbers. Names are read and
 * written through SR3FileHelper with an SR3WordDictionary, which is why loading and Save both take
 * one. SR3SchemaTableEntry defines the value equality that GetFimiliar uses to find a matching
 * stored entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Draverio.Files.SR3
{
    public class SR3SchemaDictionary
    {
        private string filename;
        /// <summary>
        /// Keyed by Identify; when two entries share a number, only the first one added is kept
        /// here.
        /// </summary>
        private Dictionary<int, SR3SchemaTableEntry> entries;
        /// <summary>
        /// Grouped by Name; a list here keeps every entry with that name, including those with
        /// duplicate numbers.
        /// </summary>
        private Dictionary<string, IList<SR3SchemaTableEntry>> entryofguids;
        /// <summary>
        /// Starts at 0, so the first Add on an empty dictionary assigns 1.
        /// </summary>
        private int maxinumidentify;

        public SR3SchemaDictionary()
        {
            this.filename = null;

            this.entries = new Dictionary<int, SR3SchemaTableEntry>();
            this.entryofguids = new Dictionary<string, IList<SR3SchemaTableEntry>>();

            this.maxinumidentify = 0;
        }
        /// <summary>
        /// A missing file leaves an empty dictionary. Any other failure is shown to the user on the
        /// main window's dispatcher, and the constructor returns with whatever was read, so callers
        /// never see an exception.
        /// </summary>
        public SR3SchemaDictionary(string _filename, SR3WordDictionary _worddict, Action<double> _percentage_callback)
        {
            this.filename = _filename;

            this.entries = new Dictionary<int, SR3SchemaTableEntry>();
            this.entryofguids = new Dictionary<string, IList<SR3SchemaTableEntry>>();

            this.maxinumidentify = 0;

            FileStream fs = null;

            try
            {
                fs = File.OpenRead(this.filename);

                // With 4 records the callback sees 0, 0.25, 0.5, 0.75 and then 1.0; with 0 the
                // loop is skipped, so nothing is divided by zero.
                int length = SR3FileHelper.ReadNumber(fs);

                for (int idx = 0; idx < length; idx++)
                {
                    try
                    {
                        if (_percentage_callback != null)
                        {
                            _percentage_callback((double)idx / length);
                        }

                        // Record layout: number, name, item count, then per item a name, one
                        // format byte and, when the format has construction-type bits, a type guid
                        // string. Save writes the same order.
                        int identify = SR3FileHelper.ReadNumber(fs);
                        string name = SR3FileHelper.ReadString(fs, _worddict);
                        int countofitem = SR3FileHelper.ReadNumber(fs);

                        IList<SR3SchemaTableEntry> listofentryofguids = null;
                        SR3SchemaTableEntry entry = new SR3SchemaTableEntry(identify, name);
                        while (countofitem-- > 0)
                        {
                            name = SR3FileHelper.ReadString(fs, _worddict);
                            SR3ObjectFormat format = (SR3ObjectFormat)(byte)fs.ReadByte();
                            SR3SchemaItem item = new SR3SchemaItem(name, format);

                            if ((format & SR3ObjectFormat.HasConstructionTypeMask) != 0)
                            {
                                item.TypeGuid = SR3FileHelper.ReadString(fs, _worddict);
                            }

                            entry.Items.Add(item);
                        }

                        // Raised before the duplicate check, so a later Add never reuses any
                        // number found in the file.
                        this.maxinumidentify = Math.Max(this.maxinumidentify, entry.Identify);
                        if (!this.entries.ContainsKey(entry.Identify))
                        {
                            this.entries.Add(entry.Identify, entry);
                        }

                        if (!this.entryofguids.TryGetValue(entry.Name, out listofentryofguids))
                        {
                            listofentryofguids = new List<SR3SchemaTableEntry>();
                            this.entryofguids.Add(entry.Name, listofentryofguids);
                        }
                        listofentryofguids.Add(entry);
                    }
                    catch (EndOfStreamException)
                    {
                        // A truncated file stops here; completed entries stay and the partial
                        // record is dropped, because entries are stored only after being fully
                        // read.
                        break;
                    }
                }

                if (_percentage_callback != null)
                {
                    _percentage_callback(1.0f);
                }
            }
            catch (FileNotFoundException)
            {
                return;
            }
            catch (Exception exce)
            {
                //	エラー報告。
                Common.App.MW.DispatcherInvoke(
                    delegate
                    {
                        Common.App.MW.ShowUnder(exce.Message, Common.MessageBoxs.Enum_MessageBoxIcon.Stop);
                    });
                return;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }

                fs = null;
            }
        }

        public string FileName
        {
            get { return this.filename; }
        }
        public IDictionary<int, SR3SchemaTableEntry> Entries
        {
            get { return this.entries; }
        }
        public IDictionary<string, IList<SR3SchemaTableEntry>> EntryOfGuids
        {
            get { return this.entryofguids; }
        }

        /// <summary>
        /// Returns the first entry under _old.Name that Equals _old, which also compares Identify
        /// and every item in order; null if the name is unknown or nothing matches.
        /// </summary>
        public SR3SchemaTableEntry GetFimiliar(SR3SchemaTableEntry _old)
        {
            IList<SR3SchemaTableEntry> list = null;
            if (!this.entryofguids.TryGetValue(_old.Name, out list))
            {
                return null;
            }

            if (list == null)
            {
                return null;
            }

            return (from entry in list where entry.Equals(_old) select entry).FirstOrDefault();
        }
        /// <summary>
        /// Overwrites _new.Identify with the next number, ignoring the caller's value: after
        /// loading numbers 3 and 7, Add assigns 8.
        /// </summary>
        public void Add(SR3SchemaTableEntry _new)
        {
            IList<SR3SchemaTableEntry> list = null;

            _new.Identify = ++this.maxinumidentify;

            if (!this.entries.ContainsKey(_new.Identify))
            {
                this.entries.Add(_new.Identify, _new);
            }

            if (!this.entryofguids.TryGetValue(_new.Name, out list))
            {
                list = new List<SR3SchemaTableEntry>();
                this.entryofguids.Add(_new.Name, list);
            }
            list.Add(_new);
        }

        /// <summary>
        /// FileName changes to _filename even if writing then fails; errors are shown to the user
        /// and not rethrown.
        /// </summary>
        public void Save(string _filename, SR3WordDictionary _worddict)
        {
            FileStream fs = null;
            BinaryWriter bw = null;

            this.filename = _filename;

            try
            {
                fs = File.Create(this.filename);
                bw = new BinaryWriter(fs);

                // The count comes from entries, so an entry kept out of entries because its number
                // was a duplicate is not written, even though it stays in entryofguids.
                SR3FileHelper.WriteNumber(fs, this.entries.Count());

                foreach (var entry in this.entries.Values.ToArray())
                {
                    SR3FileHelper.WriteNumber(fs, entry.Identify);
                    SR3FileHelper.WriteString(fs, entry.Name, _worddict);
                    SR3FileHelper.WriteNumber(fs, entry.Items.Count());

                    foreach (var item in entry.Items)
                    {
                        SR3FileHelper.WriteString(fs, item.Name, _worddict);
                        // Written through the BinaryWriter on the same stream, between helper
                        // writes, matching the single fs.ReadByte on load.
                        bw.Write((byte)item.Format);

                        if ((item.Format & SR3ObjectFormat.HasConstructionTypeMask) != 0)
                        {
                            SR3FileHelper.WriteString(fs, item.TypeGuid, _worddict);
                        }
                    }
                }
            }
            catch (Exception exce)
            {
                //	エラー報告。
                Common.App.MW.DispatcherInvoke(
                    delegate
                    {
                        Common.App.MW.ShowUnder(exce.Message, Common.MessageBoxs.Enum_MessageBoxIcon.Stop);
                    });
                return;
            }
            finally
            {
                if (bw != null)
                {
                    bw.Close();
                }

                if (fs != null)
                {
                    fs.Close();
                }

                bw = null;
                fs = null;
            }
        }
    }
    public class SR3SchemaTableEntry
    {
        private int identify;
        private string name;
        private List<SR3SchemaItem> items;

        public SR3SchemaTableEntry(int _identify, string _name)
        {
            this.identify = _identify;
            this.name = _name;

            this.items = new List<SR3SchemaItem>();
        }

        public int Identify
        {
            get { return this.identify; }
            set { this.identify = value; }
        }
        public string Name
        {
            get { return this.name; }
        }
        public IList<SR3SchemaItem> Items
        {
            get { return this.items; }
        }

        /// <summary>
        /// Items are cloned one by one and Identify is kept, so the copy Equals the original until
        /// either is changed.
        /// </summary>
        public SR3SchemaTableEntry Clone()
        {
            SR3SchemaTableEntry ste = new SR3SchemaTableEntry(this.identify, this.name);

            foreach (var item in this.items)
            {
                ste.items.Add(item.Clone());
            }

            return ste;
        }
        /// <summary>
        /// Null and empty names add nothing, matching Equals, which treats them as the same. XOR
        /// ignores item order, so entries whose items differ only in order share a hash but are not
        /// equal.
        /// </summary>
        public override int GetHashCode()
        {
            int r = 0;

            r ^= this.identify.GetHashCode();

            if (!string.IsNullOrEmpty(this.name)) { r ^= this.name.GetHashCode(); }

            foreach (var item in this.items)
            {
                r ^= item.GetHashCode();
            }

            return r;
        }
        public override bool Equals(object obj)
        {
            if (!(obj is SR3SchemaTableEntry))
            {
                return false;
            }

            SR3SchemaTableEntry x = (SR3SchemaTableEntry)obj;

            if (this.identify != x.identify) { return false; }

            // Fails only when exactly one side is null or empty; two null-or-empty names count as
            // equal.
            if (string.IsNullOrEmpty(this.name) ^ string.IsNullOrEmpty(x.name)) { return false; }
            if (!string.IsNullOrEmpty(this.name) && !string.IsNullOrEmpty(x.name) && !this.name.Equals(x.name)) { return false; }

            if (this.items.Count() != x.items.Count()) { return false; }

            for (int i = 0; i < this.items.Count(); i++)
            {
                if (!this.items[i].Equals(x.items[i])) { return false; }
            }

            return true;
        }
    }
}

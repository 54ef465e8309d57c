/*
 * Records monitored values over time as chart points and rolls full point sets out to backup
 * files. Samples arrive through NoticeChange, are timed in milliseconds from StartTime and are
 * appended to the matching item's path. When one item reaches PointCapacity, every item in every
 * table gets a fresh path on the UI thread, the old points go to a numbered text file, and a
 * ValPathTimeline for that file is added to Timelines. Start must run before recording so the time
 * origin and the first table's points are reset. Visibles, Start and the header-based Save and
 * Load use only the first table.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Values;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using Draverio.Common.MessageBoxs;

namespace Draverio.Core.Programs.Values
{
    public class ValPathSystem : IValPathSystem
    {
        /// <summary>
        /// 65536 points. When any single item's path reaches this count, NoticeChange swaps the
        /// paths of all items at once, not just the full one.
        /// </summary>
        public static int PointCapacity = 1024 * 64;

        private Project parent;
        /// <summary>
        /// The constructor always adds one default table, so index 0 exists unless a caller removes
        /// it.
        /// </summary>
        private List<ValPathList> children;
        private DateTime starttime;
        private ObservableCollection<ValPathTimeline> timelines;

        public ValPathSystem(Project _parent)
        {
            this.children = new List<ValPathList>();
            this.timelines = new ObservableCollection<ValPathTimeline>();

            this.Parent = _parent;
            // Parent is assigned first because this line reads parent.VS through the field the
            // setter fills.
            children.Add(new ValPathList(this, parent.VS) { Name = Common.Properties.Resources.DefaultTable });
        }
        public void Dispose()
        {
            this.Parent = null;

            if (this.children != null)
                foreach (var item in children)
                    item.Dispose();
            this.children?.Clear();
            this.timelines?.Clear();
        }
        public override string ToString()
        {
            return Common.Properties.Resources.ChartDiagram;
        }

        public Project Parent { get => this.parent;
            set => _SetParent(value); }
        IProject IValPathSystem.Parent => this.Parent;
        public IList<ValPathList> Children { get => this.children; }
        public DateTime StartTime { get => this.starttime;
            set => _SetStartTime(value); }
        public ObservableCollection<ValPathTimeline> Timelines { get => this.timelines; }
        IEnumerable<IValPathTimeline> IValPathSystem.Timelines => Timelines;

        public int Count => this.children.Count();
        /// <summary>
        /// Out-of-range ids give null instead of throwing.
        /// </summary>
        public IValPathList this[int id] { get
            {
                if (id < 0 || id >= Count)
                    return null;
                return this.children[id];
            } 
        }
        public IEnumerable<IMonitorViewportElement> Visibles
        {
            get
            {
                if (this.children == null)
                    return new ValPathItem[] { };
                return this.children[0].Items;
            }
        }

        /// <summary>
        /// Skips anything that is not a ValPathItem, a null Store, and samples stamped before
        /// StartTime. X is milliseconds since StartTime: a store time 2.5 s after start gives X =
        /// 2500. The value is read as an int and replaced by the float reading for FLOAT data.
        /// </summary>
        public void NoticeChange(IMonitorViewportElement vs)
        {
            if (!(vs is ValPathItem item))
                return;

            if (vs.Store == null)
                return;

            DateTime binarytime = vs.Store.Parent.BinaryTime;
            TimeSpan delta = binarytime - this.starttime;
            double time = delta.TotalMilliseconds;
            double value = vs.Store.GetInt();

            if (time < 0)
                return;

            if (vs.Store.Dat.E == Enum_IValDataType.FLOAT)
                value = vs.Store.GetFloat();

            // For BOOL data, when the new value and the last point's Y differ in being zero, an
            // extra point at the old Y is inserted 99% of the way to the new time, so the line
            // draws as a step. Last (1000, 0) and new value 1 at 2000 inserts (1990, 0). With no
            // points yet, LastOrDefault gives (0, 0).
            if (vs.Store.Dat.E == Enum_IValDataType.BOOL)
            {
                Point lastpt = item.Data.LastOrDefault();
                if (value == 0 != (lastpt.Y == 0))
                    item.Data.Add(new Point(lastpt.X + (time - lastpt.X) * 0.99, lastpt.Y));
            }

            item.AddPoint(new Point(time, value), vs.Store.Dat);

            // Rollover: on the UI thread, each item's current path is moved into item2datas and
            // replaced with an empty one, a new box core is made and active items are rebrushed.
            // Errors in this step are shown in a message box, not thrown.
            if (item.Data.Count >= PointCapacity)
            {
                MQuickTendencyBoxCore oldcore = null, newcore = null;
                Dictionary<IValPathItem, MQuickTendencyPath> item2datas = new Dictionary<IValPathItem, MQuickTendencyPath>();
                App.MW.Dispatcher.Invoke(() =>
                {
                    try
                    {

                        oldcore = App.MW.GetVPSBoxCore();
                        foreach (var down in this.children)
                        {
                            for (int i = 0; i < down.Count; i++)
                            {
                                item = down[i] as ValPathItem;
                                item2datas.Add(item, item.Data);
                                item.Data = new MQuickTendencyPath();
                            }
                        }
                        newcore = App.MW.NewVPSBoxCore();
                        foreach (var down in this.children)
                            down.RebrushActiveItems();
                    }
                    catch (Exception ex)
                    {
                        App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.ERROR);
                    }
                });
                try
                {
                    // The file is written on the calling thread. Only the change to Timelines goes
                    // through the UI thread, as the swap above does.
                    string filename = SaveBackup(item2datas);
                    ValPathTimeline timeline = new ValPathTimeline(this, filename, item2datas);
                    App.MW.Dispatcher.Invoke(() =>
                    {
                        this.timelines.Add(timeline);
                    });
                }
                catch (Exception ex)
                {
                    App.MW.Dispatcher.Invoke(() =>
                    {
                        App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.ERROR);
                    });
                }
            }
        }
        /// <summary>
        /// Picks the first free Backup_N.txt under App.Path/Backups/Diagrams: with Backup_0 and
        /// Backup_1 present it writes Backup_2. Each item becomes a "% name type" line followed by
        /// one "X Y" line per point. ValPathTimeline.Open parses this layout and matches the header
        /// text against "name type" of the current items.
        /// </summary>
        public string SaveBackup(Dictionary<IValPathItem, MQuickTendencyPath> item2datas)
        {
            var dir = Path.Combine(App.Path, "Backups", "Diagrams");
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);

            string prefix = "Backup";
            int idx = 0;
            string filename = Path.Combine(dir, $"{prefix}_{idx}.txt");
            while (File.Exists(filename))
                filename = Path.Combine(dir, $"{prefix}_{++idx}.txt");


            var alls = new List<string>();
            foreach (var kvp in item2datas)
            {
                var vpi = kvp.Key;
                alls.Add($"% {vpi.Name} {vpi.DataType.E}");
                foreach (var item in kvp.Value)
                    alls.Add($"{item.X} {item.Y}");
            }
            File.WriteAllLines(filename, alls);
            return filename;
        }

        #region Property
        /// <summary>
        /// Each setter raises PropertyChanged with the property's name.
        /// </summary>
        protected void _SetParent(Project value)
        {
            this.parent = value;
            IvProp(nameof(Parent));
        }
        protected void _SetStartTime(DateTime value)
        {
            this.starttime = value;
            IvProp(nameof(StartTime));
        }
        #endregion

        #region ISavable

        /// <summary>
        /// The XML and binary overloads do nothing. Persistence goes through the ValueLineHeader
        /// overloads below.
        /// </summary>
        public void Save(XElement xe)
        {
        }
        public void Load(XElement xe)
        {
        }
        public void Save(BinaryWriter bw)
        {
        }
        public void Load(BinaryReader br)
        {
        }


        /// <summary>
        /// Allocates one VPI header per item of the first table. The parent header records the
        /// count and the position of the first child header. Load reads the child headers one after
        /// another from that position.
        /// </summary>
        public void Save(ValueLineHeader header)
        {
            ValPathList list = this.children[0];

            LocatedFileHeader[] chdheaders = list.Items.Select(item => FileFormat.AllocHeader(FileHeaderTypes.VPI, -1)).ToArray();
            header.dwCount = list.Count;
            header.lpChildren = chdheaders.FirstOrDefault()?.LPHeader ?? -1;

            for (int i = 0; i < list.Count; i++)
            {
                ValPathItem vpi = list.Items[i];
                ValueStoryHeader vph = (ValueStoryHeader)chdheaders[i].Header;
                vpi.Save(vph);
            }
        }
        /// <summary>
        /// Clears the first table and rebuilds it from dwCount VPI headers, starting at lpChildren
        /// and stepping by each header's HeaderSize.
        /// </summary>
        public void Load(ValueLineHeader header)
        {
            ValPathList list = this.children[0];
            int lpchd = header.lpChildren;
            list.Items.Clear();

            for (int i = 0; i < header.dwCount; i++)
            {
                ValPathItem vpi = new ValPathItem(list);
                ValueStoryHeader vph = (ValueStoryHeader)FileFormat.GetHeader(lpchd, FileHeaderTypes.VPI);
                vpi.Load(vph);
                list.Add(vpi);
                lpchd += vph.HeaderSize;
            }
        }
        #endregion

        public IValPathList Create()
        {
            return Create(null);
        }
        /// <summary>
        /// A null or empty name falls back to the new list's own default name. GetUniqueName then
        /// makes it unique among the existing lists' names before the list is added and
        /// CollectionChanged reports the Add.
        /// </summary>
        public IValPathList Create(string name)
        {
            ValPathList result = new ValPathList(this, parent.VS);
            if (string.IsNullOrEmpty(name))
                name = result.Name;
            result.Name = children.GetUniqueName(name, _list => _list.Name, null);
            children.Add(result);
            this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, result));
            return result;
        }
        public void Remove(IValPathList list)
        {
            // Lists of other IValPathList types are ignored.
            if (!(list is ValPathList vpl))
                return;
            children.Remove(vpl);
            this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, list));
        }

        /// <summary>
        /// Resets the time origin, so the next samples start near X = 0. Only the first table's
        /// points are cleared, and existing timelines stay.
        /// </summary>
        public void Start()
        {
            ValPathList down = this.children[0];
            this.StartTime = DateTime.Now;
            foreach (var item in down.Items)
                item.Data.Clear();
        }
        public void End()
        {
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region INotifyCollectionChanged
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        #endregion

        protected void IvProp(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        public void IvLang()
        {
        }
    }
}

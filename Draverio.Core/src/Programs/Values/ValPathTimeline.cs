/*
 * Gives access to one backup file written by ValPathSystem's rollover. The constructor keeps only
 * the file name and the time span of the handed-over paths. Open reads the file back, matches each
 * section to an item of the parent system by "name type" text, and fills Item2Paths and a fresh
 * UICore. Failures set OpenException instead of throwing. Close drops the loaded data so the
 * timeline can be opened again.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace Draverio.Core.Programs.Values
{
    public class ValPathTimeline : IValPathTimeline
    {
        private IValPathSystem parent;
        private string filename;
        private MQuickTendencyBoxCore uicore;
        private Dictionary<IValPathItem, MQuickTendencyPath> item2paths;
        private int timestart, timeend;

        private bool isopenned;
        private Exception openexception;

        public ValPathTimeline(IValPathSystem _parent, string _filename, IDictionary<IValPathItem, MQuickTendencyPath> _item2paths)
        {
            this.parent = _parent;
            this.filename = _filename;
            // Starts from the extreme ints so the first non-empty path sets both ends. Each path's
            // first and last X are taken as its range, truncated to int. Paths at 0..5000 and
            // 200..6000 give 0 ~ 6000. If all paths are empty, the range stays MaxValue ~
            // MinValue.
            this.timestart = int.MaxValue;
            this.timeend = int.MinValue;

            foreach (MQuickTendencyPath down in _item2paths.Values)
            {
                if (down.Count != 0)
                {
                    timestart = Math.Min(timestart, (int)down[0].X);
                    timeend = Math.Max(timeend, (int)down[down.Count - 1].X);
                }
            }
        }
        public void Dispose()
        {
            this.Close();
            this.parent = null;
        }
        public void SetTimeRange(int _timestart, int _timeend)
        {
            this.timestart = _timestart;
            this.timeend = _timeend;
        }
        /// <summary>
        /// Milliseconds are shown in the largest fitting unit, with remainders truncated: 1500
        /// gives seconds 1, and 125000 gives minutes 2 and seconds 5 (125000 / 60000 = 2, 125 % 60
        /// = 5).
        /// </summary>
        public string GetTimeString(int time)
        {
            if (time < 1000)
                return $"{time} 毫秒";
            if (time < 1000 * 60)
                return $"{time / 1000} 秒";
            if (time < 1000 * 60 * 60)
                return $"{time / (1000 * 60)} 分 {time / 1000 % 60} 秒";
            return $"{time / (1000 * 60 * 60)} 小时 {time / (1000 * 60) % 60} 分";
        }
        public override string ToString()
        {
            return $"{GetTimeString(this.TimeStart)} ~ {GetTimeString(this.TimeEnd)}";
        }

        public IValPathSystem Parent => this.parent;
        public string FileName => this.filename;
        public MQuickTendencyBoxCore UICore => this.uicore;
        public IDictionary<IValPathItem, MQuickTendencyPath> Item2Paths => this.item2paths;
        public int TimeStart => this.timestart;
        public int TimeEnd => this.timeend;
        public bool IsOpenned => this.isopenned;
        public Exception OpenException => this.openexception;

        public void Open()
        {
            var tmpmap = new Dictionary<string, MQuickTendencyPath>();
            string name = null;
            var item = new List<Point>();

            uicore = new MQuickTendencyBoxCore();
            item2paths = new Dictionary<IValPathItem, MQuickTendencyPath>();
            try
            {
                // A '%' line closes the previous section, storing its points under the previous
                // header text, and starts a new one. When a header text repeats, only its first
                // section is kept. A point line splits at its first space. A line with no space or
                // an unparsable number throws, which is caught below and marks the open as failed.
                foreach (var line in File.ReadAllLines(this.filename))
                {
                    string str = line.Trim();
                    if (str.StartsWith("%"))
                    {
                        if (!string.IsNullOrEmpty(name))
                        {
                            if (!tmpmap.ContainsKey(name))
                            {
                                var down = new MQuickTendencyPath();
                                down.ResetPoints(item);
                                tmpmap.Add(name, down);
                            }
                            item.Clear();
                        }
                        name = str.Substring(1).Trim();
                    }
                    else
                    {
                        int idx = str.IndexOf(' ');
                        var pt = new Point(double.Parse(str.Substring(0, idx).Trim()), double.Parse(str.Substring(idx+1).Trim()));
                        item.Add(pt);
                    }
                }
                // The last section has no following '%' line, so it is stored here.
                if (!string.IsNullOrEmpty(name))
                    if (!tmpmap.ContainsKey(name))
                    {
                        var down = new MQuickTendencyPath();
                        down.ResetPoints(item);
                        tmpmap.Add(name, down);
                        item.Clear();
                    }

                // Only items currently in the parent system and whose name and type text matches a
                // section are mapped. BOOL items stay in Item2Paths but are not drawn, and
                // inactive items are not drawn either.
                for (int i = 0; i < parent.Count; i++)
                {
                    IValPathList vpl = parent[i];
                    for (int j = 0; j < vpl.Count; j++)
                    {
                        IValPathItem vpi = vpl[j];
                        MQuickTendencyPath data = null;
                        name = $"{vpi.Name} {vpi.DataType.E}";
                        if (tmpmap.TryGetValue(name, out data))
                        {
                            item2paths.Add(vpi, data);
                            if (vpi.IsActive)
                                if (vpi.DataType?.E != Enum_IValDataType.BOOL)
                                    uicore.Paths.Add(data);
                        }
                    }
                }

                this.isopenned = true;
                this.openexception = null;
            }
            catch (Exception ex)
            {
                this.isopenned = false;
                this.openexception = ex;
            }
        }
        /// <summary>
        /// Clears and releases the map and the UI core and resets the open state, so IsOpenned is
        /// false until Open runs again.
        /// </summary>
        public void Close()
        {
            this.item2paths?.Clear();

            this.uicore = null;
            this.item2paths = null;

            this.isopenned = false;
            this.openexception = null;
        }
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Devices;

namespace Draverio.Translators.XD.Remap
{
    /// <summary>
    /// Computes how one base is relocated: the source block span (hostart, hcount), the target
    /// range (estart, ecount) and the gaps where the block may start (validspaces).
    /// </summary>
    public class XDValueRemapCore : INotifyPropertyChanging, INotifyPropertyChanged
    {
// propers

        /// <summary>
        /// project setting
        /// </summary>
        private XDProject  project;

        /// <summary>
        /// value base type to modify
        /// </summary>
        private Enum_XDValue        bas;

        /// <summary>
        /// starting address of norrotor allocation
        /// </summary>
        private int        estart;
        /// <summary>
        /// count number of norrotor allocation
        /// </summary>
        private int        ecount;
        /// <summary>
        /// old starting address of current holding base
        /// </summary>
        private int        hostart;
        /// <summary>
        /// new starting address to do remapping
        /// </summary>
        private int        hstart;
        /// <summary>
        /// count number of holding allocation
        /// </summary>
        private int       hcount;

        /// <summary>
        /// norrotor address that valid for currrent projet
        /// </summary>
        private List<int> validspaces = new List<int>();

        /// <summary>
        /// make a register remap core
        /// </summary>
        /// <param name="_project"></param>
        /// <param name="_bas"></param>
        public XDValueRemapCore(XDProject _project, Enum_XDValue _bas)
        {
            project = _project;
            bas     = _bas;

            /// get remapping region data...
            var presity = project.Interacts.FirstOrDefault(
                _it => _it.Parent.E == GetHoldingType());
            if (presity != null)
            {
                // Min is seeded with Parent.End and max with Parent.Start, so any key narrows
                // them. hcount spans from the lowest to the highest key, unused addresses inside
                // included; keys {10, 14} give hostart 10 and hcount 5. With no keys, hcount is
                // Start − End + 1, clamped to 0 when End > Start.
                int mi = presity.Parent.End;
                int mx = presity.Parent.Start;
                foreach (int key in presity.Items.Keys)
                {
                    mi = Math.Min(mi, key); mx = Math.Max(mx, key);
                }
                hostart = mi;
                hstart = 0;
                hcount = mx - mi + 1;
                hcount = Math.Max(hcount, 0);
            }
            else
            {
                hostart = 0;
                hstart = 0;
                hcount = 0;
            }

            /// get tyep data
            IValBaseType tdt = GetNorrotorType();
            /// check if append have an alternative for holding base
            IDeviceHoldingItem hdi = GetNorrotorHoldingSection();
            // Prefer the device holding section, then the type's full range. With neither, the
            // range is empty.
            if (hdi != null)
            {
                estart = hdi.Start;
                ecount = hdi.Count;
            }
            else if (tdt != null)
            {
                estart = tdt.Start;
                ecount = tdt.Count;
            }
            else
            {
                estart = 0;
                ecount = 0;
            }

            /// get ofs space that valid for current project
            /// get a list for intersect sections
            var proxy = project.Interacts.FirstOrDefault((_it) => { return _it.Parent.E == Bas; });
            // Gaps are found among addresses already used by this base, not by the holding type.
            // With none used, the whole range is one space if the block fits.
            if (proxy == null || proxy.Items.Count == 0)
            {
                if (ecount >= hcount)
                    validspaces.AddRange(new int[2] { estart, ecount });
            }
            else
            {
                // Every space added is at least hcount long, which the widget relies on when
                // snapping. Example: range (0, 1000), used keys {5, 40, 900} and hcount 20 give
                // (6, 34), (41, 859) and (901, 99); 0–4 is too short.
                List<int> lst = proxy.Items.Keys.ToList<int>();
                lst.Sort();
                /// determined the first space
                if (estart + hcount <= lst.First())
                {
                    validspaces.AddRange(new int[2] { estart, lst.First() - estart });
                }
                /// determined any infix spaces
                for (int i = 0; i + 1 < lst.Count; i++)
                {
                    int x = Math.Max(lst[i], estart - 1);
                    int y = lst[i + 1];
                    if (y - x - 1 >= hcount)
                    {
                        validspaces.AddRange(new int[2] { x + 1, y - x - 1 });
                    }
                }
                /// determined the last space
                int last = Math.Max(lst.Last(), estart - 1);
                if (last + hcount + 1 <= estart + ecount)
                {
                    validspaces.AddRange(new int[2] { last + 1, estart + ecount - last - 1 });
                }
            }

            /// default value for remapping...
            /// get avail address...
            if (validspaces.Count > 0)
            {
                // The default start is the first space. With no spaces, hstart stays 0.
                hstart = validspaces[0];
            }
        }

        public XDProject Project { get { return project; } }

        public Enum_XDValue Bas { get { return bas; } }

        // samkn dats

        public int EStart { get { return estart; } }
        public int ECount { get { return ecount; } }

        /// xd dats

        public int HOStart { get { return hostart; } }
        public int HStart { get { return hstart;  }
            set
            {
                // An equal value raises no events. Changing fires before the store and Changed
                // after it, which the widget needs to capture the old value.
                if (hstart == value)
                    return;
                
                IvProp0("HStart");
                hstart = value;

                IvProp1("HStart");
            }
        }

        public int HCount { get { return hcount; } }

        /// valid spaces

        public List<int> ValidSpaces { get { return validspaces; } }

// self method

        /// <summary>
        /// get XD holding type from base type...
        /// </summary>
        /// <returns></returns>
        public Enum_XDValue GetHoldingType()
        {
            switch (this.bas)
            {
                case Enum_XDValue.M: return Enum_XDValue.HM;
                case Enum_XDValue.D: return Enum_XDValue.HD;
                case Enum_XDValue.S: return Enum_XDValue.HS;
                case Enum_XDValue.C: return Enum_XDValue.HC;
                case Enum_XDValue.T: return Enum_XDValue.HT;
            }
            // Bases without a holding counterpart map to themselves.
            return this.bas;
        }

        /// <summary>
        /// get norrotor type from base type...
        /// </summary>
        /// <returns></returns>
        public IValBaseType GetNorrotorType()
        {
            // Falls back to HelpPro when Pro is null, and returns null when neither or VS is set.
            // The base is looked up by the enum's name.
            var pro = Draverio.Common.App.MC.Pro ?? Draverio.Common.App.MC.HelpPro;
            if (pro == null) return null;
            return pro.VS?.GetBase(this.bas.ToString());
        }

        /// <summary>
        /// get norrotor holding type from base type...
        /// </summary>
        /// <returns></returns>
        public IDeviceHoldingItem GetNorrotorHoldingSection()
        {
            /// get the name of base holding section and find its co responding type
            var bas = GetNorrotorType();
            if (bas == null) return null;
            // The Pro/HelpPro choice cannot be null here, since GetNorrotorType already found a
            // base through it.
            return (Draverio.Common.App.MC.Pro ?? Draverio.Common.App.MC.HelpPro).Device.Holding.Items.FirstOrDefault((_holding) =>
            {
                return _holding.Core.E == bas.E;
            });
        }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp0(string name)
        {
            if (PropertyChanging != null) PropertyChanging(this, new PropertyChangingEventArgs(name));
        }
        protected void IvProp1(string name)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}

/*
 * Translates XD register references into target base types through two sorted tables: ranged
 * remaps that shift whole blocks, and single-address points for system flags, system data and
 * timers. The constructor fills the range table first, then the fixed SM/SD points, then timer
 * points built from the project's T interacts. It sorts both lists last, because GetRemap and
 * GetRemapPoint run binary searches that depend on that order. Convert looks in the points first
 * and the ranges second, and returns the input text unchanged when neither matches. AddRemaps
 * extends the range table later and re-sorts it so the searches stay valid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draverio.Common.Programs.Values;

namespace Draverio.Translators.XD.Remap
{
    public class XDValueRemapSystem
    {

        private XDProject         project;

        /// <summary>
        /// Ranged entries, kept sorted by their own CompareTo so GetRemap can bisect them.
        /// </summary>
        private List<XDValueRemap>           remaps;
        /// <summary>
        /// Single-address entries, also kept sorted; in Convert they take precedence over the
        /// ranged remaps.
        /// </summary>
        private List<XDValueRemapPoint>      points;

        /// <summary>
        /// Running counts of timers already placed in the 1 ms, 10 ms and 100 ms target groups;
        /// InitializeTimer uses each count both as the next free slot index and to enforce that
        /// group's capacity.
        /// </summary>
        private int n1ms;
        private int n10ms;
        private int n100ms;

        public XDValueRemapSystem(XDProject _project)
        {
            project     = _project;

            remaps  = new List<XDValueRemap>();
            points  = new List<XDValueRemapPoint>();

            /// load base remaps
            InitializeCustomRegisters();
            InitializeSystemRegisters();
            // Must run after the fixed points are added and before the sort below, because it
            // appends its timer points to the same list.
            InitializeTimer();

            /// sort
            remaps.Sort();
            // Sorting after all three loaders is what makes the binary searches in GetRemap and
            // GetRemapPoint valid; adding entries after this point without re-sorting would break
            // lookups.
            points.Sort();
        }

        public XDProject Project { get { return project; } }

        /// <summary>
        /// load regular base registers
        /// </summary>
        protected void InitializeCustomRegisters()
        {
            /// for x/y, each section holds 4096 addresses
            remaps.Add(new XDValueRemap(Enum_XDValue.X,  0x0000,  0x1000, Enum_IValBaseType.X,           0x0000, 0x1000));
            remaps.Add(new XDValueRemap(Enum_XDValue.X, 0x1000,  0x1000, Enum_IValBaseType.X,           0x1000, 0x1000));
            remaps.Add(new XDValueRemap(Enum_XDValue.X, 0x2000,  0x1000, Enum_IValBaseType.X,           0x2000, 0x1000));
            remaps.Add(new XDValueRemap(Enum_XDValue.X, 0x3000,  0x1000, Enum_IValBaseType.X,           0x3000, 0x1000));

            remaps.Add(new XDValueRemap(Enum_XDValue.Y,  0x0000,  0x1000, Enum_IValBaseType.Y,           0x0000, 0x1000));
            remaps.Add(new XDValueRemap(Enum_XDValue.Y, 0x1000,  0x1000, Enum_IValBaseType.Y,           0x1000, 0x1000));
            remaps.Add(new XDValueRemap(Enum_XDValue.Y, 0x2000,  0x1000, Enum_IValBaseType.Y,           0x2000, 0x1000));
            remaps.Add(new XDValueRemap(Enum_XDValue.Y, 0x3000,  0x1000, Enum_IValBaseType.Y,           0x3000, 0x1000));

            /// for indexed registers, id and qd each have their own spaces
            remaps.Add(new XDValueRemap(Enum_XDValue.ID, 0x0000,  0x2710, Enum_IValBaseType.AI,        0x0000, 0x63));
            // ID and QD are each split into four consecutive XD blocks of 0x2710 addresses,
            // starting at 0, 0x2710, 0x4E20 and 0x7530.
            remaps.Add(new XDValueRemap(Enum_XDValue.ID, 0x2710,  0x2710, Enum_IValBaseType.AI,        0x0064, 0x3E8));
            remaps.Add(new XDValueRemap(Enum_XDValue.ID, 0x4E20,  0x2710, Enum_IValBaseType.AI,        0x4E20, 0x2710));
            remaps.Add(new XDValueRemap(Enum_XDValue.ID, 0x7530,  0x2710, Enum_IValBaseType.AI,        0x7530, 0x2710));

            remaps.Add(new XDValueRemap(Enum_XDValue.QD,  0x0000,  0x2710, Enum_IValBaseType.AO,        0x0000, 0x63));
            remaps.Add(new XDValueRemap(Enum_XDValue.QD,  0x2710,  0x2710, Enum_IValBaseType.AO,        0x0064, 0x3E8));
            remaps.Add(new XDValueRemap(Enum_XDValue.QD,  0x4E20,  0x2710, Enum_IValBaseType.AO,        0x4E20, 0x2710));
            remaps.Add(new XDValueRemap(Enum_XDValue.QD,  0x7530,  0x2710, Enum_IValBaseType.AO,        0x7530, 0x2710));

            remaps.Add(new XDValueRemap(Enum_XDValue.M,  0x0000,  0x1F40, Enum_IValBaseType.M, 0x0000, 0x1F40));
            remaps.Add(new XDValueRemap(Enum_XDValue.S,  0x0000,  0x03E8, Enum_IValBaseType.S,        0x0000, 0x03E8));
            remaps.Add(new XDValueRemap(Enum_XDValue.T,  0x0000, 0x0258, Enum_IValBaseType.T,           0x0000, 0x0258));
            remaps.Add(new XDValueRemap(Enum_XDValue.TD, 0x0000, 0x0258, Enum_IValBaseType.TV,            0x0000, 0x0258));
            remaps.Add(new XDValueRemap(Enum_XDValue.C,  0x0000, 0x0258, Enum_IValBaseType.C,           0x0000, 0x0258));
            remaps.Add(new XDValueRemap(Enum_XDValue.CD, 0x0000, 0x0258, Enum_IValBaseType.CV,            0x0000, 0x0258));
            // HSC targets the C base type, the same as the C entry above, but with a target-side
            // start of 0x00C8.
            remaps.Add(new XDValueRemap(Enum_XDValue.HSC,0x0000,  0x00C8, Enum_IValBaseType.C,           0x00C8, 0x0064));
            remaps.Add(new XDValueRemap(Enum_XDValue.D,   0x0000, 0xEA60, Enum_IValBaseType.D,             0x0000, 0x1F40));
        }

        /// <summary>
        /// load XD-limit base registers
        /// </summary>
        protected void InitializeSystemRegisters()
        {
            /// M
            points.Add(new XDValueRemapPoint(Enum_XDValue.SM, 0x0000, Enum_IValBaseType.M, 0x1FD7));
            points.Add(new XDValueRemapPoint(Enum_XDValue.SM, 0x0001, Enum_IValBaseType.M, 0x1FD8));
            points.Add(new XDValueRemapPoint(Enum_XDValue.SM, 0x0002, Enum_IValBaseType.M, 0x1FD6));

            points.Add(new XDValueRemapPoint(Enum_XDValue.SM, 0x000B, Enum_IValBaseType.M, 0x1FDE));
            points.Add(new XDValueRemapPoint(Enum_XDValue.SM, 0x000C, Enum_IValBaseType.M, 0x1FDF));
            points.Add(new XDValueRemapPoint(Enum_XDValue.SM, 0x000D, Enum_IValBaseType.M, 0x1FE0));
            points.Add(new XDValueRemapPoint(Enum_XDValue.SM, 0x000E, Enum_IValBaseType.M, 0x1FE1));

            points.Add(new XDValueRemapPoint(Enum_XDValue.SM, 0x0014, Enum_IValBaseType.M, 0x1FEB));
            points.Add(new XDValueRemapPoint(Enum_XDValue.SM, 0x0015, Enum_IValBaseType.M, 0x1FEA));
            points.Add(new XDValueRemapPoint(Enum_XDValue.SM, 0x0016, Enum_IValBaseType.M, 0x1FE9));

            points.Add(new XDValueRemapPoint(Enum_XDValue.SM, 0x0020, Enum_IValBaseType.M, 0x1FE3));
            points.Add(new XDValueRemapPoint(Enum_XDValue.SM, 0x0022, Enum_IValBaseType.M, 0x1FE4));

            points.Add(new XDValueRemapPoint(Enum_XDValue.SM, 0x0082, Enum_IValBaseType.M, 0x1FF5));
            points.Add(new XDValueRemapPoint(Enum_XDValue.SM, 0x008C, Enum_IValBaseType.M, 0x1FF6));

            points.Add(new XDValueRemapPoint(Enum_XDValue.SM, 0x0190, Enum_IValBaseType.M, 0x1FDB));
            points.Add(new XDValueRemapPoint(Enum_XDValue.SM, 0x019A, Enum_IValBaseType.M, 0x1FED));

            // Ten groups with an XD stride of 0x14 and a target stride of one: for i = 2 the first
            // entry maps SM 0x0410 to M 0x1FC5.
            for (int i = 0; i < 10; i++)
            {
                points.Add(new XDValueRemapPoint(Enum_XDValue.SM, 0x03E8 + i * 0x14, Enum_IValBaseType.M, 0x1FC3 + i));
                points.Add(new XDValueRemapPoint(Enum_XDValue.SM, 0x03E9 + i * 0x14, Enum_IValBaseType.M, 0x1FA6 + i));
                points.Add(new XDValueRemapPoint(Enum_XDValue.SM, 0x03EA + i * 0x14, Enum_IValBaseType.M, 0x1FB6 + i));
                points.Add(new XDValueRemapPoint(Enum_XDValue.SM, 0x03EB + i * 0x14, Enum_IValBaseType.M, 0x1FB6 + i));
                points.Add(new XDValueRemapPoint(Enum_XDValue.SM, 0x03F2 + i * 0x14, Enum_IValBaseType.M, 0x1F96 + i));
            }
            /// D
            points.Add(new XDValueRemapPoint(Enum_XDValue.SD, 0x000A, Enum_IValBaseType.D, 0x1FEF));
            points.Add(new XDValueRemapPoint(Enum_XDValue.SD, 0x000C, Enum_IValBaseType.D, 0x1FF1));
            points.Add(new XDValueRemapPoint(Enum_XDValue.SD, 0x0028, Enum_IValBaseType.D, 0x1F68));

            // Same ten-group layout for SD, except that the middle pair advances its D target by
            // two per group: for i = 1, SD 0x03FE maps to D 0x1FCE.
            for (int i = 0; i < 10; i++)
            {
                points.Add(new XDValueRemapPoint(Enum_XDValue.SD, 0x03E8 + i * 0x14, Enum_IValBaseType.D, 0x1FBC + i));
                points.Add(new XDValueRemapPoint(Enum_XDValue.SD, 0x03EA + i * 0x14, Enum_IValBaseType.D, 0x1FCC + i * 2));
                points.Add(new XDValueRemapPoint(Enum_XDValue.SD, 0x03EC + i * 0x14, Enum_IValBaseType.D, 0x1FCC + i * 2));
                points.Add(new XDValueRemapPoint(Enum_XDValue.SD, 0x03F3 + i * 0x14, Enum_IValBaseType.D, 0x1FAC + i));
            }
        }

        /// <summary>
        /// load XD timer modifications
        /// </summary>
        protected void InitializeTimer()
        {
            // Counters start at zero, and every accepted timer consumes the next index of its
            // group.
            n1ms = 0;
            n10ms = 0;
            n100ms = 0;
            /// load each timer interact
            foreach (XDValueInteract _int in project.Interacts)
            {
                /// only clarify T timer
                if (_int.Parent.E == Enum_XDValue.T)
                {
                    /// check each timer item
                    foreach (XDValueInteractItem iit in _int.Items.Values)
                    {
                        /// clarify if preset time is valid for system scale
                        bool clar = true;
                        // clar starts true and can only turn false; the three flags record which
                        // time bases the item's TMR units use.
                        bool sca1 = false;
                        bool sca10 = false;
                        bool sca100 = false;
                        /// read each unit
                        foreach (XDUnit unit in iit.Units)
                        {
                            int tck = 0;
                            int bef = 0;
                            /// check tick scale
                            if (unit.InstName.Equals("TMR"))
                            {
                                /// get tick
                                if (unit.Args[2].Length < 2) { clar = false; }
                                if (!unit.Args[2].StartsWith("K", StringComparison.CurrentCultureIgnoreCase)) { clar = false; }
                                // This break leaves the unit loop, not a switch, so a bad tick
                                // argument stops the scan of the item's remaining units; clar is
                                // already false, so the item is rejected.
                                if (!clar) { break; }
                                // On a failed parse tck is zero, which falls into the default
                                // case; clar is already false there, so the item still ends up
                                // rejected.
                                if (!int.TryParse(unit.Args[2].SafeSub(1), out tck)) { clar = false; }

                                switch (tck)
                                {
                                    /// increment 1ms
                                    case 1:
                                        sca1 = true;
                                        break;
                                    /// increment 10ms
                                    case 10:
                                        sca10 = true;
                                        break;
                                    /// increment 100ms
                                    case 100:
                                        sca100 = true;
                                        break;
                                    // A tick other than 1, 10 or 100 is classified by its total
                                    // preset time (the preset multiplied by the tick), using the
                                    // coarsest base that divides it: tick 5 with K20 gives 100 and
                                    // picks 100 ms, while tick 5 with K3 gives 15 and picks 1 ms.
                                    default:
                                        /// get preset time
                                        if (!unit.Args[1].StartsWith("K", StringComparison.CurrentCultureIgnoreCase)) { clar = false; }
                                        // These breaks only leave the switch, so the unit loop
                                        // carries on with clar false.
                                        if (!clar) { break; }
                                        if (!int.TryParse(unit.Args[1].SafeSub(1), out bef)) { clar = false; }
                                        if (!clar) { break; }

                                        bef *= tck;
                                        if (bef % 100 == 0)
                                        {
                                            sca100 = true;
                                            break;
                                        }
                                        if (bef % 10 == 0)
                                        {
                                            sca10 = true;
                                            break;
                                        }
                                        sca1 = true;
                                        break;
                                }
                            }
                        }

                        /// check 1 scale only
                        int c100 = 0;
                        if (sca1) { c100++; }
                        if (sca10) { c100++; }
                        if (sca100) { c100++; }
                        // An item needs exactly one time base across all of its TMR units; items
                        // with no TMR unit or with mixed bases get no point and fall back to the
                        // range table in Convert.
                        if (c100 != 1)
                        {
                            clar = false;
                        }
                        // The caps of 16, 40 and 200 keep the groups contiguous and
                        // non-overlapping in the target: 100 ms uses 0 to 199, 10 ms uses 200 to
                        // 239 and 1 ms uses 240 to 255.
                        if (sca1 && n1ms >= 16)
                        {
                            clar = false;
                        }
                        if (sca10 && n10ms >= 40)
                        {
                            clar = false;
                        }
                        if (sca100 && n100ms >= 200)
                        {
                            clar = false;
                        }
                        /// clarified; do time remap
                        if (clar)
                        {
                            if (sca1)
                            {
                                // The counter is incremented only on the second Add, so the T and
                                // TD points of one timer share the same target index: the first 1
                                // ms timer gets T 240 and TV 240, and the next gets 241.
                                points.Add(new XDValueRemapPoint(Enum_XDValue.T, iit.Value.Ofs, Enum_IValBaseType.T,  240 + n1ms));
                                points.Add(new XDValueRemapPoint(Enum_XDValue.TD, iit.Value.Ofs, Enum_IValBaseType.TV, 240 + (n1ms++)));
                            }
                            else if (sca10)
                            {
                                points.Add(new XDValueRemapPoint(Enum_XDValue.T, iit.Value.Ofs, Enum_IValBaseType.T, 200 + n10ms));
                                points.Add(new XDValueRemapPoint(Enum_XDValue.TD, iit.Value.Ofs, Enum_IValBaseType.TV, 200 + (n10ms++)));
                            }
                            else if (sca100)
                            {
                                points.Add(new XDValueRemapPoint(Enum_XDValue.T, iit.Value.Ofs, Enum_IValBaseType.T,  n100ms));
                                points.Add(new XDValueRemapPoint(Enum_XDValue.TD, iit.Value.Ofs, Enum_IValBaseType.TV, (n100ms++)));
                            }
                        }
                    }
                }
            }
        }

// basic attributes

        /// <summary>
        /// check if v is x/y register
        /// </summary>
        public bool IsXY(string v)
        {
            // Parses the text into an XDValue and tests only its base; the address is ignored.
            XDValue vue = new XDValue(v);
            switch (vue.E)
            {
                case Enum_XDValue.X:  case Enum_XDValue.Y :
                    return true;
            }
            return false;
        }
        /// <summary>
        /// check if v is high speed counter register
        /// </summary>
        public bool IsHighCounter(string v)
        {
            XDValue vue = new XDValue(v);
            if (vue.E == Enum_XDValue.HC) return true;
            else return false;
        }
        /// <summary>
        /// check if v is low speed counter register
        /// </summary>
        public bool IsCounter(string v)
        {
            XDValue vue = new XDValue(v);
            if (vue.E == Enum_XDValue.C) return true;
            else return false;
        }

        /// <summary>
        /// extra the base of XD value in string
        /// </summary>
        public string GetBase(string v)
        {
            XDValue vue = new XDValue(v);
            // Returns the enum member name of the parsed base.
            return vue.E.ToString();
        }

        /// <summary>
        /// extra the address of XD value in string
        /// </summary>
        public int GetAddress(string v)
        {
            XDValue vue = new XDValue(v);
            return vue.Ofs;
        }

// core calc

        /// <summary>
        /// get global points of XD value
        /// </summary>
        public XDValueRemapPoint GetRemapPoint(string _v)
        {
            XDValue vue = new XDValue(_v);

            /// search in points to get the nearest sections, and then check if provided value is located in tnat sections
            int l = 0;
            int r = points.Count() - 1;
            // Loops only while at least three candidates remain; mid then lies strictly inside the
            // window, so the window never empties, and the one or two survivors are checked
            // directly below.
            while (r - l >= 2)
            {
                int mid = (l + r) >> 1;

                XDValueRemapPoint rmp = points[mid];
                /// return the only one
                int ret0 = rmp.CompareTo(vue);
                if (ret0 == 0)
                {
                    return rmp;
                }
                if (ret0 > 0)
                {
                    r = mid - 1;
                }
                if (ret0 < 0)
                {
                    l = mid + 1;
                }
            }
            // An empty list leaves l at 0 and r at -1, so both checks fail and null is returned.
            if (l >= 0 && l < points.Count())
            {
                var rmps = points[l];
                if (rmps.CompareTo(vue) == 0) return rmps;
            }
            if (r >= 0 && r < points.Count())
            {
                var rmps = points[r];
                if (rmps.CompareTo(vue) == 0) return rmps;
            }

            return null;
        }

        /// <summary>
        /// get global remaps of XD value
        /// </summary>
        public XDValueRemap GetRemap(string _v)
        {
            XDValue vue = new XDValue(_v);

            /// search in remaps to get the nearest sections, and then check if provided value is located in tnat sections
            int l = 0;
            int r = remaps.Count() - 1;
            while (r - l >= 2)
            {
                int mid = (l + r) >> 1;
                
                XDValueRemap rmp = remaps[mid];
                /// return the only one
                int ret0 = rmp.CompareTo(vue);
                if (ret0 == 0)
                {
                    return rmp;
                }
                if (ret0 > 0)
                {
                    r = mid - 1;
                }
                if (ret0 < 0)
                {
                    l = mid + 1;
                }
            }
            if (l >= 0 && l < remaps.Count())
            {
                var rmps = remaps[l];
                if (rmps.CompareTo(vue) == 0) return rmps;
            }
            if (r >= 0 && r < remaps.Count())
            {
                var rmps = remaps[r];
                if (rmps.CompareTo(vue) == 0) return rmps;
            }

            return null;
        }

        /// <summary>
        /// convert XD value into Norrotor flavor
        /// </summary>
        public string Convert(string _v)
        {
            XDValue vue = new XDValue(_v);

            // Points are checked first, so a single-address entry such as a remapped timer wins
            // over the generic range for the same base.
            var rp = GetRemapPoint(_v);
            if (rp != null)
            {
                return rp.Convert(vue);
            }
            var rm = GetRemap(_v);
            if (rm != null)
            {
                return rm.Convert(vue);
            }
            return _v;
        }

        /// <summary>
        /// convert XD value into Norrotor flavor
        /// </summary>
        public string Convert(string _v, Enum_IValDataType _dat)
        {
            // Same precedence as the one-argument overload; _dat is passed through to whichever
            // entry matches.
            XDValue vue = new XDValue(_v);
            /// convert base number...
            var rp = GetRemapPoint(_v);
            if (rp != null)
            {
                return rp.Convert(vue, _dat);
            }
            var rm = GetRemap(_v);
            if (rm != null)
            {
                return rm.Convert(vue, _dat);
            }
            return _v;
        }

        /// <summary>
        /// input some XD value remaps
        /// </summary>
        public void AddRemaps(
            IEnumerable<XDValueRemap>  adds)
        {
            remaps.AddRange(adds);

            // Re-sorting is needed after every addition because GetRemap bisects this list; the
            // points list is not touched.
            remaps.Sort();
        }
    }
}

/*
 * Describes one position in the STL listing: its kind (program title, network title, add row,
 * unit, comment or table), the program and network it belongs to, a column x, a row y and a
 * sub-line yi. From these it works out the unit at row y and the value index for the column. It
 * also gives the line count and layout size of the position. For values it builds display text,
 * which in monitor status carries the live stored value.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Values;
using Draverio.View.Programs.Ladders;


namespace Draverio.View.Programs.STLs { 
    public class StlScanItem : IStlScanItem {
        /// <summary>
        /// The column x is offset by one from the unit's value list: VI maps column 1 to value 0,
        /// and column 0 never maps to a value.
        /// </summary>
        private Enum_IStlScanItem e;
        private IStl stl;
        private IStlNet stlnet;

        private int x;
        private int y;
        /// <summary>
        /// The sub-line index, used only by network titles to choose one comment line height.
        /// </summary>
        private int yi;

        /// <summary>
        /// Leaves the network null and x and y at their default of 0, so Unit, VI and the text
        /// getters all yield nothing for this item.
        /// </summary>
        public StlScanItem (Enum_IStlScanItem _e, IStl _stl) {
            this.e = _e;
            this.stl = _stl;
            this.stlnet = null;
            return;
        }
        /// <summary>
        /// The program is taken from the network's Parent, so a null network also gives a null
        /// program.
        /// </summary>
        public StlScanItem (Enum_IStlScanItem _e, IStlNet _stlnet) {
            this.e = _e;
            this.stl = _stlnet?.Parent;
            this.stlnet = _stlnet;
            this.x = 0;
            this.y = 0;
            return;
        }
        public StlScanItem (Enum_IStlScanItem _e, IStlNet _stlnet, int _x, int _y) {
            this.e = _e;
            this.stl = _stlnet?.Parent;
            this.stlnet = _stlnet;
            this.x = _x;
            this.y = _y;
            return;
        }

        public Enum_IStlScanItem E {
            get { return this.e; }
            set { this.e = value; }
        }
        public IStl Stl {
            get { return this.stl; }
            set { this.stl = value; }
        }
        public IStlNet StlNet {
            get { return this.stlnet; }
            set { this.stlnet = value; }
        }
        public int X {
            get { return this.x; }
            set { this.x = value; }
        }
        public int Y {
            get { return this.y; }
            set { this.y = value; }
        }
        public int YI {
            get { return this.yi; }
            set { this.yi = value; }
        }

        /// <summary>
        /// A network title spans one line per comment line of its ladder network, and at least one;
        /// for example 3 comment lines give 3, and none give 1. Every other kind spans one line.
        /// </summary>
        public int HI { 
            get {
                if (this.E == Enum_IStlScanItem.NetworkTitle) {
                    if (this.stlnet?.LadNet != null && this.stlnet.LadNet.CommentLines.Count > 0) {
                        return this.stlnet.LadNet.CommentLines.Count;
                    }
                    return 1;
                }
                return 1;
            }
        }

        public IStlUnit Unit { 
            get {
                // Only unit and comment items that have a network resolve to a unit, found by
                // indexing the network with row y.
                if (this.stlnet == null || (this.E != Enum_IStlScanItem.Unit && this.E != Enum_IStlScanItem.Comment)) {
                    return null;
                }
                return this.stlnet[this.y];

            }
        }

        /// <summary>
        /// Gives the zero-based value index x-1 for unit items, or -1. For example, x=3 on a unit
        /// with 4 values gives 2. When the unit's ladder unit has an extension, x-1 equal to Count
        /// is accepted too, naming the slot just past the last value. Any other x, including 0,
        /// gives -1.
        /// </summary>
        public int VI {
            get {
                if (this.Unit == null) {
                    return -1;
                }
                if (this.E != Enum_IStlScanItem.Unit) {
                    return -1;
                }
                if (this.Unit.LadUnit?.Ex != null && (this.x - 1) == this.Unit.Count) {
                    return (this.x - 1);
                }
                if (this.x < 1 || (this.x - 1) >= this.Unit.Count) {
                    return -1;
                }
                return (this.x - 1);
            }
        }

        /// <summary>
        /// Built through the program constructor and then given the network, so the copy keeps the
        /// source's program instead of deriving it again from the network's Parent.
        /// </summary>
        public StlScanItem Clone () {
            StlScanItem ret = new StlScanItem(this.e, this.stl);
            ret.StlNet = this.StlNet;
            ret.X = this.X;
            ret.Y = this.Y;
            ret.YI = this.YI;
            return ret;
        }
        IStlScanItem IStlScanItem.Clone () {
            return this.Clone();
        }

        /// <summary>
        /// With isout set, every kind except the fallback takes the ladder's ActualWidth as its
        /// width. Otherwise titles and add rows get NaN width and the other kinds get the fixed
        /// unit width. Heights depend on the kind; kinds not listed below get a 0 by 0 size.
        /// </summary>
        public Size GetSize (bool isout) {
            IStlNet item = this.StlNet;
            double aw = 0;
            double ah = 0;
            if (this.e == Enum_IStlScanItem.ProgramTitle
                || this.e == Enum_IStlScanItem.NetworkTitle
                || this.e == Enum_IStlScanItem.ADD
            ) {
                aw = isout ? this.stl.Lad.ActualWidth : double.NaN;
                if (this.e == Enum_IStlScanItem.ProgramTitle) {
                    ah = this.stl?.Lad?.ActualHeight ?? 0;
                }
                if (this.e == Enum_IStlScanItem.NetworkTitle) {
                    // A network title with comment lines takes the height of line yi, and 0 when
                    // yi falls outside them. Without comment lines it takes the whole network's
                    // ActualHeight.
                    if (item?.LadNet != null) {
                        if (item.LadNet.CommentLineHeights.Count > 0) {
                            if (this.yi < 0) {
                                ah = 0;
                            } else if (this.yi >= item.LadNet.CommentLineHeights.Count) {
                                ah = 0;
                            } else {
                                ah = item.LadNet.CommentLineHeights[this.yi];
                            }
                        } else {
                            ah = item.LadNet.ActualHeight;
                        }
                    }
                }
                if (this.e == Enum_IStlScanItem.ADD) {
                    ah = LadViewItem.UnitHeight;
                }
                return new Size(aw, ah);
            }
            if (this.e == Enum_IStlScanItem.Unit) {
                aw = isout ? this.stl.Lad.ActualWidth : LadViewItem.UnitWidth;
                ah = LadViewItem.UnitHeight;
                return new Size(aw, ah);
            }
            if (this.e == Enum_IStlScanItem.Comment) {
                // A comment takes the comment height of row y, or 0 when the network returns no
                // row.
                IStlRow st = item.GetRow(this.y);
                aw = isout ? this.stl.Lad.ActualWidth : LadViewItem.UnitWidth;
                ah = st?.CommentHeight ?? 0;
                return new Size(aw, ah);
            }
            if (this.e == Enum_IStlScanItem.Table) {
                aw = isout ? this.stl.Lad.ActualWidth : LadViewItem.UnitWidth;
                // The last table, or an out-of-range Y, adds the table margin below. For example,
                // with TableCount 3, Y=2 or Y=-1 adds the margin and Y=1 does not.
                ah = LadViewItem.TableHeight + ((this.Y < 0 || this.Y >= item.LadNet.TableCount -1)
                    ? LadViewItem.TableMargin : 0
                );
                return new Size(aw, ah);
            }

            return new Size(aw, ah);
        }

        /// <summary>
        /// Builds the full label for value id. It starts from the value's text, or "??.?" when that
        /// is empty, and uses the store's ShowName when the value has a store. In monitor status a
        /// non-constant, non-local store adds "=value", with string-shown types quoted through
        /// GetShowString, so name X holding 5 reads "X=5". Without a live value, a typed value is
        /// prefixed with its type's FullName and a colon.
        /// </summary>
        public string GetText (int id) {
            string zipstring;
            ILadVal val;
            if (this.Unit != null && id >= 0 && id < this.Unit.Count) {
                val = this.Unit[id];
                zipstring = string.IsNullOrEmpty(val?.Text) ? "??.?" : val.Text;
                string vstr = null;
                if (val?.Store != null) {
                    zipstring = val.Store.ShowName;
                    if (Draverio.Common.App.MC?.Pro?.Status == Enum_LadStatus.Monitor) {
                        if (!val.Store.IsConst & !val.Store.IsLocal) {
                            if (val.Type?.Ex == Enum_ILadValTypeEx.ShowAsString) {
                                vstr = this.GetShowString(val);
                            }
                            else {
                                vstr = val.Store.ShowValue;
                            }                            
                        }
                    }
                }
                if (!string.IsNullOrEmpty(vstr)) {
                    zipstring = string.Format("{0}={1}", zipstring, vstr);
                }
                else if (val?.Type != null) {
                    zipstring = string.Format("{0}:{1}", val.Type.FullName, zipstring);
                }
                return zipstring;
            }
            // Exactly one past the last value on an extensible unit that is not an OUT unit gives
            // the "more" label; every other out-of-range id gives null.
            if (this.Unit?.LadUnit?.Ex != null) {
                if (id == this.Unit.Count) {
                    if (this.Unit.LadUnit.Type.E != Enum_ILadUnitType.OUT) {
                        return Draverio.Common.Properties.Resources.LadEx_More;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// A shorter label that depends on level lv. Level 0 matches GetText but uses the short
        /// type Name. Level 1 shows only the live value when there is one, otherwise the bare name
        /// with no type prefix. Level 2 and above give null.
        /// </summary>
        public string GetZipText (int id, int lv) {
            string zipstring;
            ILadVal val;
            if (lv >= 2) {
                return null;
            }
            if (this.Unit != null && id >= 0 && id < this.Unit.Count) {
                val = this.Unit[id];
                zipstring = string.IsNullOrEmpty(val?.Text) ? "??.?" : val.Text;
                string vstr = null;
                if (val?.Store != null) {
                    zipstring = val.Store.ShowName;
                    if (Draverio.Common.App.MC?.Pro?.Status == Enum_LadStatus.Monitor) {
                        if (!val.Store.IsConst & !val.Store.IsLocal) {
                            if (val.Type?.Ex == Enum_ILadValTypeEx.ShowAsString) {
                                vstr = this.GetShowString(val);
                            }
                            else {
                                vstr = val.Store.ShowValue;
                            }                            
                        }
                    }
                }
                if (!string.IsNullOrEmpty(vstr)) {
                    if (lv == 0) {
                        zipstring = string.Format("{0}={1}", zipstring, vstr);
                    }
                    else {
                        zipstring = string.Format("{0}", vstr);
                    }
                }
                else if (val?.Type != null && lv == 0) {
                    zipstring = string.Format("{0}:{1}", val.Type.Name, zipstring);
                }
                return zipstring;
            }
            // Unlike GetText, any id at or past Count on an extensible unit gives the "more"
            // label, with no check against OUT units.
            if (this.Unit?.LadUnit?.Ex != null) {
                if (id >= this.Unit.Count) {
                    return Draverio.Common.Properties.Resources.LadEx_More;
                }
            }
            return null;
        }
        public ILadVal GetLadVal (int id) {
            if (this.Unit != null && id >= 0 && id < this.Unit.Count) {
                return this.Unit[id];
            }
            return null;
        }
        /// <summary>
        /// Reads the live text of the string view bound to this value from the shared Instances
        /// map, taking its lock because other code shares that map. No view gives a pair of empty
        /// quotes, and found text is wrapped in double quotes.
        /// </summary>
        protected string GetShowString (ILadVal val) {
            LadViewString viewelement = null;
            lock (LadViewString.Instances) {
                LadViewString.Instances.TryGetValue(val, out viewelement);
            }
            if (viewelement == null) {
                return "\"\"";
            }
            return string.Format("\"{0}\"", viewelement.Text);
        }
        /// <summary>
        /// Gives the error of value id, and null when there is no unit, the id is out of range or
        /// the slot is null.
        /// </summary>
        public IValError GetError (int id) {
            if (this.Unit != null && id >= 0 && id < this.Unit.Count) {
                return this.Unit[id]?.Error;
            }
            return null;
        }
    }
}

/*PATH:Draverio.Core/CodeSys/SFCs/PouSfcCaret.cs*/
using Draverio.Common.Programs.CodeSys.SFCs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Core.CodeSys.SFCs
{
    /// <summary>
    /// Marks a spot in a POU's SFC tree: a target object, a caret kind, and for SequEdit a start
    /// and count inside that sequence. It converts to and from a comma-separated symbol path, and
    /// the origin-side flag is not part of that path.
    /// </summary>
    public class PouSfcCaret : IPouSfcCaret
    {
        private Enum_PouSfcCaret e;
        private PouSfcObj obj;
        private int sequstart;
        private int sequcount;
        private bool isoriginright;

        //----------------------------------------------------------------

        public static PouSfcCaret ParseSymbolPath(Pou pou, string symbolpath)
        {
            // no sfc , no symbol
            if (pou.SfcRoot == null) { return new PouSfcCaret(Enum_PouSfcCaret.None, null); }

            // find target by symbol path
            PouSfcObj targetobj = null;
            // Example: "0,2,SequEdit,1:3" splits into four parts. "0" selects the root, "2"
            // selects child 2 of the root, "SequEdit" ends the numeric walk and gives the kind,
            // and "1:3" gives start 1 and count 3.
            string[] syms = symbolpath.Split(',');
            int index = 0; int n = 0;
            // The first number only has to parse. Its value is ignored, because the walk always
            // starts at pou.SfcRoot.
            if (syms.Length > n && int.TryParse(syms[n], out index))
            {
                targetobj = pou.SfcRoot;
                // Each further number indexes into the current object, but only when that object
                // is a PouSfcSequ. Any other object ignores the index and stays the target. If an
                // earlier index yielded null, the method returns null instead of a None caret.
                while (++n < syms.Length && int.TryParse(syms[n], out index))
                {
                    if (targetobj == null) { return null; }
                    if (targetobj is PouSfcSequ) { targetobj = (PouSfcObj)((PouSfcSequ)targetobj)[index]; }
                }
            }
            // A path whose first part is not a number ends here as a None caret.
            if (targetobj == null) { return new PouSfcCaret(Enum_PouSfcCaret.None, null); }

            // get a error symbol
            if (n >= syms.Length) { return new PouSfcCaret(Enum_PouSfcCaret.None, null); }

            // ok, get enum
            Enum_PouSfcCaret tenum;
            // An unknown kind name returns null rather than a None caret, so callers must handle
            // both.
            if (!Enum.TryParse<Enum_PouSfcCaret>(syms[n++], out tenum)) { return null; }
            // For SequEdit the range part is optional. If it is missing or has fewer than two
            // parts, start and count stay at 0, unlike the two-argument constructor's default
            // count of 1. A part that fails to parse is set to 0 by TryParse. The origin side is
            // always false after parsing.
            if (tenum == Enum_PouSfcCaret.SequEdit)
            {
                int start = 0;
                int count = 0;
                if (n < syms.Length)
                {
                    string[] sym2 = syms[n++].Split(':');
                    if (sym2.Length >= 2)
                    {
                        int.TryParse(sym2[0], out start);
                        int.TryParse(sym2[1], out count);
                    }
                }
                return new PouSfcCaret(tenum, targetobj, start, count, false);
            }
            else { return new PouSfcCaret(tenum, targetobj); }
        }

        //----------------------------------------------------------------

        public PouSfcCaret(Enum_PouSfcCaret _e, PouSfcObj _obj) : this(_e, _obj, 0, 1, false) { }

        /// <summary>
        /// Holds the values as given, with no range checks on start or count.
        /// </summary>
        public PouSfcCaret(Enum_PouSfcCaret _e, PouSfcObj _obj, int _sequstart, int _sequcount, bool _isoriginright)
        {
            this.e = _e;
            this.obj = _obj;
            this.sequstart = _sequstart;
            this.sequcount = _sequcount;
            this.isoriginright = _isoriginright;
        }

        //----------------------------------------------------------------

        public Enum_PouSfcCaret E { get => e; }
        public PouSfcObj Obj { get => obj; }
        IPouSfcObj IPouSfcCaret.Obj { get => obj; }
        /// <summary>
        /// Non-null only for a SequEdit caret whose target is a sequence. ToSymbolPath relies on
        /// this to decide whether to append the range.
        /// </summary>
        public IPouSfcSequ Sequ => this.e != Enum_PouSfcCaret.SequEdit ? null : this.obj as IPouSfcSequ;
        public int SequStart { get => sequstart; }
        public int SequCount { get => sequcount; }
        public bool IsOriginRight { get => isoriginright; }

        //----------------------------------------------------------------

        public PouSfcCaret Clone()
        {
            // The clone is built from the same values and then Load copies them again. It refers
            // to the same target object.
            PouSfcCaret clone = new PouSfcCaret(e, obj, sequstart, sequcount, isoriginright);
            clone.Load(this);
            return clone;
        }
        public void Load(PouSfcCaret that)
        {
            this.e = that.e;
            this.obj = that.obj;
            this.sequstart = that.sequstart;
            this.sequcount = that.sequcount;
            this.isoriginright = that.isoriginright;
        }

        //----------------------------------------------------------------

        public string ToSymbolPath()
        {
            List<int> syms = new List<int>();
            StringBuilder builder = new StringBuilder();
            // Walks from the target up to the root, recording each object's index in its parent,
            // with 0 for the root. Every parent is cast to PouSfcSequ, so a parent of any other
            // type throws InvalidCastException.
            for (PouSfcObj obj1 = this.obj; obj1 != null; obj1 = obj1.Parent)
            {
                if (obj1.Parent != null)
                {
                    PouSfcSequ parent = (PouSfcSequ)obj1.Parent;
                    syms.Add(parent.IndexOf(obj1));
                }
                else
                {
                    syms.Add(0);
                }
            }
            // The indexes were collected leaf first, so they are written in reverse to put the
            // root first, as ParseSymbolPath expects. Example: child 2 of the root gives the list
            // [2,0], which is written as "0,2,". With a null target the path is just the kind
            // name, and parsing that yields a None caret.
            for (int index = syms.Count() - 1; index >= 0; index--)
            {
                builder.Append(syms[index]);
                builder.Append(",");
            }
            builder.Append(this.e);
            if (this.Sequ != null)
            {
                builder.Append(",");
                builder.Append(this.SequStart);
                builder.Append(":");
                builder.Append(this.SequCount);
            }
            return builder.ToString();
        }

        //----------------------------------------------------------------
    }
}

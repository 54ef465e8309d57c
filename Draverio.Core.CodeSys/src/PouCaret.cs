/*
 * Points at one place in a network of procedure objects, and converts that place into a
 * comma-separated path string and back. ToSymbolPath climbs from obj through its Parent chain,
 * recording each object's index in its parent and finally in the network's Objs. It writes those
 * indices root first, then the kind name, and for a branch a start:count pair. ParseSymbolPath
 * reads the same form by indexing down from net.Objs. On several kinds of bad or out-of-range
 * input it falls back to a caret on the whole network, while an unknown kind name or a null step
 * yields null.
 */
namespace Draverio.Core.CodeSys
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Microsoft.CSharp;
    using System.Xml.Serialization;
    using Draverio.Common.Programs.CodeSys;
    using Draverio.Common.Programs.STLs;
    using Draverio.Common.Programs.CodeSys.STs;
    using Draverio.Core.CodeSys.Compile;
    using Draverio.Common.Collection;

    /// <summary>
    /// パウ手続きオブジェクトを指し示すカレットクラスです。
    /// </summary>
    public class PouCaret : IPouCaret
    {
        /// <summary>
        /// 解析結果も分類です。
        /// </summary>
        private Enum_PouCaret e;

        /// <summary>
        /// このオブジェクトが属するネットワークです。
        /// </summary>
        private PouNet net;

        /// <summary>
        /// このカレットが指し示しているオブジェクトです。
        /// </summary>
        private PouObj obj;

        /// <summary>
        /// 芯枝の開始節位置です。
        /// </summary>
        private int sequstart;

        /// <summary>
        /// 芯枝で含まれている節の個数です。
        /// </summary>
        private int sequcount;

        /// <summary>
        /// 芯枝で右端から合流するコネクトに接続するかどうかの値です。
        /// true : 芯枝の右端から合流するコネクトに接続することを示します。
        /// false： 芯枝の左端から合流するコネクトに接続することを示します。
        /// </summary>
        private bool isoriginright;

        /// <summary>
        /// このインスタンスの記号パス値からカレットオブジェクトを復元します。
        /// </summary>
        /// <param name="net">初めの位置。</param>
        /// <param name="symbolpath">記号パスです。</param>
        /// <returns>パース結果。</returns>
        public static PouCaret ParseSymbolPath(PouNet net, string symbolpath)
        {
            // An empty network has nothing to index into, so the caret addresses the network
            // itself, whatever the path says.
            if (net.Count <= 0)
            {
                return new PouCaret(Enum_PouCaret.Network, net, null);
            }

            PouObj obj = null;
            // The expected form is integer indices from the network downward, then an
            // Enum_PouCaret name, then for SequBranch an optional start:count token, e.g.
            // "2,0,SequBranch,1:3".
            string[] pathnames = symbolpath.Split(',');
            int navi = 0;
            int pathindex = 0;

            // If the first token is not an integer, obj stays null and the check below returns a
            // network caret.
            if (pathnames.Length != 0 && int.TryParse(pathnames[pathindex], out navi))
            {
                // An out-of-range first index finds no element, so the caret falls back to the
                // network.
                if (navi < 0 || navi >= net.Count)
                {
                    return new PouCaret(Enum_PouCaret.Network, net, null);
                }
                obj = net.Objs[navi];

                // Each further integer token descends one level; the loop stops at the first
                // non-integer token and leaves pathindex on it, where the kind name is read.
                while (++pathindex < pathnames.Length && int.TryParse(pathnames[pathindex], out navi))
                {
                    // A null reached by an earlier step aborts parsing with null rather than a
                    // network caret.
                    if (obj == null)
                    {
                        return null;
                    }

                    if (obj is PouSequ)
                    {
                        obj = (PouObj)((PouSequ)obj)[navi];
                    }
                    else if (obj is PouUnit)
                    {
                        obj = ((PouUnit)obj)[navi];
                    }
                    else if (obj is PouArg)
                    {
                        // For a PouArg the number is ignored and Ex is taken; ToSymbolPath writes
                        // 0 for any parent that is neither PouSequ nor PouUnit. Other object types
                        // leave obj unchanged.
                        obj = (PouObj)((PouArg)obj).Ex;
                    }
                }
            }

            // Reached when the first token is not an integer, or when the selected element or the
            // last index step is null.
            if (obj == null)
            {
                return new PouCaret(Enum_PouCaret.Network, net, null);
            }

            // A path made only of indices, with no kind name, also addresses the network.
            if (pathindex >= pathnames.Length)
            {
                return new PouCaret(Enum_PouCaret.Network, net, null);
            }

            Enum_PouCaret e;

            // Enum.TryParse reads back the names ToSymbolPath writes; an unrecognized name returns
            // null.
            if (!Enum.TryParse(pathnames[pathindex++], out e))
            {
                return null;
            }

            if (e == Enum_PouCaret.SequBranch)
            {
                int start = 0;
                int count = 0;

                // The start:count token is optional; if it is missing, has fewer than two parts,
                // or a part is not an integer, that value stays 0, not the count of 1 the shorter
                // constructor uses.
                if (pathindex < pathnames.Length)
                {
                    string[] ary = pathnames[pathindex++].Split(':');

                    if (ary.Length >= 2)
                    {
                        int.TryParse(ary[0], out start);
                        int.TryParse(ary[1], out count);
                    }
                }

                // The origin side always comes back false, because ToSymbolPath does not record
                // it.
                return new PouCaret(e, net, obj, start, count, false);
            }

            return new PouCaret(e, net, obj);
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="_e">解析された列挙型。</param>
        /// <param name="_net">オブジェクトが属するネットワーク。</param>
        /// <param name="_obj">対象のオブジェクト。</param>
        public PouCaret(Enum_PouCaret _e, PouNet _net, PouObj _obj)
            : this(_e, _net, _obj, 0, 1, false)
        {
        }

        /// <summary>
        /// 芯枝の場合のコンストラクタです。
        /// </summary>
        /// <param name="_e">解析された列挙型。</param>
        /// <param name="_net">オブジェクトが属するネットワーク。</param>
        /// <param name="_obj">対象のオブジェクト。</param>
        /// <param name="_sequstart">芯枝の開始節位置。</param>
        /// <param name="_sequcount">芯枝で含まれている節の個数。</param>
        /// <param name="_isoriginright">芯枝で右端から合流するコネクトに接続するかどうかの値。</param>
        public PouCaret(Enum_PouCaret _e, PouNet _net, PouObj _obj, int _sequstart, int _sequcount, bool _isoriginright)
        {
            this.e = _e;
            this.net = _net;
            this.obj = _obj;
            this.sequstart = _sequstart;
            this.sequcount = _sequcount;
            this.isoriginright = _isoriginright;
        }

        /// <summary>
        /// このカレットが参照しているデータ種類を取得します。
        /// </summary>
        public Enum_PouCaret E
        {
            get
            {
                return this.e;
            }
        }

        /// <summary>
        /// このオブジェクトが属するネットワークを取得します。
        /// </summary>
        public PouNet Net
        {
            get
            {
                return this.net;
            }
        }

        /// <summary>
        /// このオブジェクトが属するネットワークを取得します。
        /// </summary>
        IPouNet IPouCaret.Net
        {
            get
            {
                return this.net;
            }
        }

        /// <summary>
        /// このカレットが指し示しているオブジェクトを取得します。
        /// PouNetの場合は、代入先に利用できるオブジェクトになります。
        /// </summary>
        public PouObj Obj
        {
            get
            {
                return this.obj;
            }
        }

        /// <summary>
        /// このカレットが指し示しているオブジェクトを取得します。
        /// PouNetの場合は、代入先に利用できるオブジェクトになります。
        /// </summary>
        IPouObj IPouCaret.Obj
        {
            get
            {
                return this.obj;
            }
        }

        /// <summary>
        /// このカレットが芯枝を指し示している時の芯枝を取得します。
        /// </summary>
        public IPouSequ Sequ
        {
            get
            {
                // Returns null unless the caret is in SequBranch mode and obj implements IPouSequ;
                // ToSymbolPath writes start:count only in that case.
                if (this.e != Enum_PouCaret.SequBranch)
                {
                    return null;
                }

                return this.obj as IPouSequ;
            }
        }

        /// <summary>
        /// このインスタンスの芯枝の開始節位置を取得します。
        /// </summary>
        public int SequStart
        {
            get
            {
                return this.sequstart;
            }
        }

        /// <summary>
        /// このインスタンスの芯枝で含まれている節の個数を取得します。
        /// </summary>
        public int SequCount
        {
            get
            {
                return this.sequcount;
            }
        }

        /// <summary>
        /// このインスタンスの芯枝で右端から合流するコネクトに接続するかどうかの値を取得します。
        /// </summary>
        public bool IsOriginRight
        {
            get
            {
                return this.isoriginright;
            }
        }

        /// <summary>
        /// カレットの複製を作ります。
        /// </summary>
        /// <returns>複製オブジェクト。</returns>
        public PouCaret Clone()
        {
            // The copy shares the net and obj references with this caret; only the caret's own
            // fields are separate, so changing the copy leaves this caret unchanged.
            PouCaret caret = new PouCaret(this.e, this.net, this.obj, this.sequstart, this.sequcount, this.isoriginright);
            caret.Load(this);
            return caret;
        }

        /// <summary>
        /// カレットの値を読み込みます。
        /// </summary>
        /// <param name="that">だれから読み込むの。</param>
        public void Load(PouCaret that)
        {
            this.e = that.e;
            this.net = that.net;
            this.obj = that.obj;
            this.sequstart = that.sequstart;
            this.sequcount = that.sequcount;
            this.isoriginright = that.isoriginright;
        }

        /// <summary>
        /// 芯経由分岐に指定されているならば芯接続分岐に変換して取得します。
        /// それ以外ならば変換対象のオブジェクトがないため関数結果はnull。
        /// </summary>
        /// <returns>芯接続分岐です。</returns>
        public IPouSequ GetCenteredBranch()
        {
            IPouSequ sequ = null;

            // A network caret uses the network's first element and an Obj caret uses obj; other
            // kinds, SequBranch included, yield null. Even then, only an object whose E is
            // Enum_PouObj.Sequ is returned.
            if (this.e == Enum_PouCaret.Network && this.net != null && this.net[0] is IPouSequ)
            {
                sequ = (IPouSequ)this.net[0];
            }

            if (this.e == Enum_PouCaret.Obj && this.obj is IPouSequ)
            {
                sequ = (IPouSequ)this.obj;
            }

            if (sequ != null && sequ.E == Enum_PouObj.Sequ)
            {
                return sequ;
            }

            return null;
        }

        /// <summary>
        /// このオブジェクトを記号パス値にしましょう。
        /// </summary>
        /// <returns>記号パス値です。</returns>
        public string ToSymbolPath()
        {
            List<int> pathlist = new List<int>();
            StringBuilder buf = new StringBuilder();
            // Indices are collected leaf first while climbing Parent links and then written in
            // reverse, so the string reads from the network downward.
            PouObj obj = this.obj;

            while (obj != null)
            {
                if (obj.Parent is PouSequ)
                {
                    PouSequ sequ = (PouSequ)obj.Parent;
                    pathlist.Add(sequ.IndexOf(obj));
                }
                else if (obj.Parent is PouUnit)
                {
                    PouUnit sequ = (PouUnit)obj.Parent;
                    pathlist.Add(sequ.IndexOf(obj));
                }
                else if (obj.Parent != null)
                {
                    pathlist.Add(0);
                }
                else
                {
                    // At the top of the chain the index comes from the object's own network, or
                    // this caret's network when that is null; with neither, this level writes no
                    // index.
                    PouNet net = obj.Network;

                    if (net == null)
                    {
                        net = this.net;
                    }

                    if (net != null)
                    {
                        int s = net.Objs.IndexOf(obj);

                        // An object missing from Objs is written as Count, one past the end, which
                        // ParseSymbolPath rejects as out of range and turns into a network caret.
                        if (s < 0)
                        {
                            s = net.Objs.Count();
                        }

                        pathlist.Add(s);
                    }
                }

                obj = obj.Parent;
            }

            // E.g. leaf index 0 under root index 2 is collected as [0, 2] and written as "2,0,"
            // ahead of the kind name.
            for (int i = pathlist.Count() - 1; i >= 0; i--)
            {
                buf.Append(pathlist[i]);
                buf.Append(",");
            }

            // The enum is written by name; with no obj the whole path is just the name, e.g.
            // "Network", which parses back to a network caret.
            buf.Append(this.e);

            if (this.Sequ != null)
            {
                buf.Append(",");
                buf.Append(this.SequStart);
                buf.Append(":");
                buf.Append(this.SequCount);
            }

            return buf.ToString();
        }

        /// <summary>
        /// 保存場所の説明文を作ります。
        /// </summary>
        /// <returns>説明文。</returns>
        public string ToLocationMessage()
        {
            // Null when no object is selected, e.g. for a network caret.
            return this.obj?.ToLocationMessage();
        }
    }
}

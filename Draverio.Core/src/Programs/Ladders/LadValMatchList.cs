/*
 * Builds one flat, indexed list of input suggestions for a search text by chaining four sources in
 * a fixed order: input keys from the variable system, labels, variables collected from the type's
 * non-local bases, and address-range matches. Setting InputText rebuilds every source, and the
 * constructor does this too. Count and the indexer walk the sources in the same order, subtracting
 * each source's size to turn a global index into a position inside one source. Variable entries
 * are wrapped in ValInputKey objects on first read and cached per IValInfo. ValBaseMatchList turns
 * an address prefix into ranges of positions in a segment tree.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Values;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.Ladders
{
    /// <summary>类型匹配列表。</summary>
    public class LadValMatchList :
        ILadValMatchList, IQList<IValInputKey>, IDisposable
    {
        /// <summary>变量系统。</summary>
        private IValSystem valsys;

        /// <summary>变量类型。</summary>
        private ILadValType valtype;

        /// <summary>搜索的文本。</summary>
        private string inputtext;

        /// <summary>输入枚举值。</summary>
        private IList<IValInputKey> inkeys;

        /// <summary>输入变量。</summary>
        private IList<IValInfo> infos;

        /// <summary>同源的匹配列表。</summary>
        private IList<ValBaseMatchList> bases;

        /// <summary>输入标签。</summary>
        private IValSystem_LabelMatchList labels;

        /// <summary>缓存的变量信息与输入元素的对应表。</summary>
        private Dictionary<IValInfo, ValInputKey> vi2iks = new Dictionary<IValInfo, ValInputKey>();

        /// <summary>构造器。</summary>
        public LadValMatchList(IValSystem _valsys, ILadValType _valtype, string _inputtext)
        {
            valsys = _valsys;
            valtype = _valtype;

            // This must run before InputText is assigned, because _SetInputText writes
            // labels.InputText and would fail on a null label list.
            labels = valsys.GetLabelMatchList();
            InputText = _inputtext;
        }

        /// <summary>释放枚举器。</summary>
        public void Dispose()
        {
            // Only the label list is disposed here; base lists that earlier _SetInputText calls
            // replaced were already disposed there.
            labels?.Dispose();
            inkeys = null;
            infos = null;
            bases = null;
            valsys = null;
            valtype = null;
            labels = null;
        }

        /// <summary>变量系统。</summary>
        public IValSystem ValSys
        {
            get { return valsys; }
        }

        /// <summary>变量类型。</summary>
        public ILadValType ValType
        {
            get { return valtype; }
        }

        /// <summary>搜索的文本。</summary>
        public string InputText
        {
            get { return inputtext; }
            set { _SetInputText(value); }
        }

        /// <summary>列表个数。</summary>
        public int Count
        {
            get { return _GetCount(); }
        }

        /// <summary>得到其中的成员。</summary>
        public IValInputKey this[int id]
        {
            get
            {
                // A negative index returns null instead of throwing, and so does any index past
                // the last source.
                if (id < 0)
                {
                    return null;
                }
                if (inkeys != null)
                {
                    if (id < inkeys.Count())
                    {
                        return inkeys[id];
                    }
                    // Example: with 3 input keys, 2 labels and 4 infos, id 6 becomes 3 after the
                    // keys and 1 after the labels, so infos[1] is returned.
                    id -= inkeys.Count();
                }
                if (labels != null)
                {
                    if (id < labels.Count)
                    {
                        return labels[id];
                    }
                    id -= labels.Count;
                }
                if (infos != null)
                {
                    if (id < infos.Count())
                    {
                        ValInputKey vik = null;
                        // Any exception while wrapping or caching the variable makes this read
                        // return null.
                        try
                        {
                            if (!vi2iks.TryGetValue(infos[id], out vik))
                            {
                                // The wrapper is an Address key that carries the current search
                                // text and match index 0. It is cached so later reads of the same
                                // variable return the same object.
                                vik = new ValInputKey(Enum_IValInputKey.Address, infos[id]);
                                vik.InputText = InputText;
                                vik.MatchIndex = 0;
                                vi2iks[infos[id]] = vik;
                            }
                            return vik;
                        }
                        catch { return null; }
                    }
                    id -= infos.Count();
                }
                if (bases != null)
                {
                    // Null base lists are skipped without changing id, which matches _GetCount,
                    // where they add nothing.
                    foreach (ValBaseMatchList vbml in bases)
                    {
                        if (vbml != null)
                        {
                            if (id < vbml.Count)
                            {
                                IValInfo vi = vbml[id];
                                // A null element ends the lookup with null; it does not move on to
                                // the next list.
                                if (vi == null)
                                {
                                    return null;
                                }
                                ValInputKey vik = null;
                                try
                                {
                                    if (!vi2iks.TryGetValue(vi, out vik))
                                    {
                                        vik = new ValInputKey(Enum_IValInputKey.Address, vi);
                                        vik.InputText = InputText;
                                        vik.MatchIndex = 0;
                                        vi2iks[vi] = vik;
                                    }
                                    return vik;
                                }
                                catch { return null; }
                            }
                            id -= vbml.Count;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>得到列表个数。</summary>
        protected int _GetCount()
        {
            // The sources and null checks here must stay in the same order as in the indexer, or
            // Count would not match the indices it accepts.
            int count = 0;
            if (inkeys != null)
            {
                count += inkeys.Count();
            }
            if (labels != null)
            {
                count += labels.Count;
            }
            if (infos != null)
            {
                count += infos.Count();
            }
            if (bases != null)
            {
                foreach (ValBaseMatchList vbml in bases)
                {
                    if (vbml != null)
                    {
                        count += vbml.Count;
                    }
                }
            }
            return count;
        }

        /// <summary>设置搜索文本。</summary>
        protected void _SetInputText(string value)
        {
            // Input keys and labels are refreshed for every text, before the address check below
            // can return early.
            inputtext = value;
            inkeys = valsys.GetInputKeys(valtype, inputtext);
            labels.InputText = value;
            infos = new List<IValInfo>();
            // The old base lists are disposed before a new list replaces them.
            if (bases != null)
            {
                foreach (ValBaseMatchList vbml in bases)
                {
                    vbml?.Dispose();
                }
                bases.Clear();
            }
            bases = new List<ValBaseMatchList>();

            // When the text parses without error as an address, only that base's range list is
            // added and infos stays empty.
            IValAna ana = valsys.GetAna(inputtext);
            if (ana.Error == null && ana.E == Enum_IValAna.Address)
            {
                ValBaseMatchList vbml = new ValBaseMatchList(
                    valsys.GetSegTree(ana.Bas), ana.Bas, ana.Idx);
                bases.Add(vbml);
                return;
            }
            // Otherwise, for non-empty text, each non-local base of the type whose name starts
            // with the text contributes its variables. The match ignores case under the current
            // culture. Only variables with RecentInputCount at or below zero are added.
            if (valtype != null && !string.IsNullOrEmpty(value))
            {
                for (int i = 0; i < valtype.Count; i++)
                {
                    ILadVal vl = valtype[i];
                    if (vl?.Store?.Bas != null &&
                        vl.Store.Bas.IsLocal == false &&
                        vl.Store.Bas.ToString().StartsWith(inputtext, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // There is no duplicate check, so a base shared by several entries of the
                        // type adds its variables once for each entry.
                        foreach (IValInfo vi in valsys.GetSegTree(vl.Store.Bas).Values)
                        {
                            if (vi.RecentInputCount <= 0)
                            {
                                infos.Add(vi);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>类型的同源匹配列表。</summary>
    public class ValBaseMatchList :
        IQList<IValInfo>, IDisposable
    {
        /// <summary>变量线段树。</summary>
        private SegTree<uint, IValInfo> tree;

        /// <summary>同源链。</summary>
        private IValBaseType bas;

        /// <summary>数量偏移。</summary>
        private int ofs;

        /// <summary>对应i1值的i0值。</summary>
        private List<int> i0s;

        /// <summary>区域结尾边界。</summary>
        private List<int> i1s;

        /// <summary>匹配个数。</summary>
        private int count;

        /// <summary>构造器。</summary>
        public ValBaseMatchList(SegTree<uint, IValInfo> _tree,
            IValBaseType _bas, int _ofs)
        {
            // Selects the tree elements that match an address offset under a base. A negative
            // offset selects the whole tree. Zero selects the whole tree only when NBase is 8, and
            // nothing otherwise.
            tree = _tree;
            bas = _bas;
            ofs = _ofs;
            i0s = new List<int>();
            i1s = new List<int>();

            if (ofs < 0)  // 搜索所有
            {
                count = tree.Count;
                return;
            }
            if (ofs == 0)  // 只搜索完全匹配
            {
                count = bas.NBase == 8 ? tree.Count : 0;
                return;
            }
            int cnt = 1;
            // Each loop pass covers the keys that begin with the offset and are one digit longer
            // than the last pass. Example: NBase 10 and offset 3 give key ranges [3,3], then
            // [30,39], then [300,399], and so on while bas.Contain accepts the start.
            while (bas.Contain(_ofs))
            {
                int i0 = _ofs;
                int i1 = _ofs + cnt - 1;
                // GetMore and GetLess turn the key bounds into tree positions i0 and i1. The
                // indexer later reads tree[i0 + id] from them.
                tree.GetMore((uint)i0, out i0);
                tree.GetLess((uint)i1, out i1);
                _ofs *= bas.NBase;
                cnt *= bas.NBase;
                // A pair is kept only when both positions exist and i0 is not past i1, which skips
                // ranges with no stored keys.
                if (i0 >= 0 && i1 >= 0 && i0 <= i1)
                {
                    i0s.Add(i0);
                    i1s.Add(i1);
                    count += i1 - i0 + 1;
                }
            }
        }

        /// <summary>释放枚举器。</summary>
        public void Dispose()
        {
            // The lists are cleared before being released. After this call the indexer can no
            // longer be used.
            i0s?.Clear();
            i1s?.Clear();
            tree = null;
            bas = null;
            i0s = null;
            i1s = null;
        }

        /// <summary>变量线段树。</summary>
        public SegTree<uint, IValInfo> Tree
        {
            get { return tree; }
        }

        /// <summary>同源链。</summary>
        public IValBaseType Bas
        {
            get { return bas; }
        }

        /// <summary>数量偏移。</summary>
        public int Ofs
        {
            get { return ofs; }
        }

        /// <summary>对应i1值的i0值。</summary>
        public IList<int> I0s
        {
            get { return i0s; }
        }

        /// <summary>区域结尾边界。</summary>
        public IList<int> I1s
        {
            get { return i1s; }
        }

        /// <summary>匹配个数。</summary>
        public int Count
        {
            get { return count; }
        }

        /// <summary>得到其中子元素。</summary>
        public IValInfo this[int id]
        {
            get
            {
                // For offsets of zero or less, id is a direct tree position. With NBase other than
                // 8 and offset zero, Count is 0, so callers that check Count never reach this
                // path.
                if (ofs <= 0) // 直接返回树里面的元素
                {
                    return ((IQList<IValInfo>)tree)[id];
                }
                // Example: with i0s [2,10] and i1s [4,15], id 4 skips the first range of 3 and
                // becomes 1, so tree position 11 is returned.
                for (int i = 0; i < i0s.Count(); i++)
                {
                    int cnt = i1s[i] - i0s[i] + 1;
                    if (id < cnt)
                    {
                        return ((IQList<IValInfo>)tree)[i0s[i] + id];
                    }
                    id -= cnt;
                }
                return null;
            }
        }
    }
}

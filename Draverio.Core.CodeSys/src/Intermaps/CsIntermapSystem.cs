/*
 * Builds cross references between a project's POUs and structures from their variable types, and
 * uses them to order the POUs and find reference cycles. UpdateReferences must run before
 * GetPousWithTopicOrder, which reads the reference list and target lookup that it fills.
 * UpdateLevelTrees separately builds one lookup tree per global or POU name, which GetLevelTree
 * searches by a dotted path.
 */
using Draverio.Common;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Intermaps;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Core.CodeSys.Globals;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.CodeSys.Intermaps
{
    /// <summary>
    /// 代表一个代码系统的交叉索引引擎。可以计算交叉索引，但是差距索引必须依赖交叉索引才能完成。
    /// </summary>
    public class CsIntermapSystem : ICsIntermapSystem
    {
        //数据。
        private CodeSysProject parent; //文件父服务。

        private List<PouVariableReference> pourefers; //文件变量中的引用列表。

        /// <summary>
        /// Keyed by referenced block: each list holds the references that point to that key. Every
        /// POU and structure has a key even when nothing refers to it.
        /// </summary>
        private Dictionary<IPou, List<PouVariableReference>> poureferdict; //文件变量中引用的词典列表。将文件按引用顺序排序。

        private Dictionary<IPou, int> poudepends; //每个POU尚未满足的依赖计数。

        private Dictionary<string, PouReferenceLevelTree> leveltrees; //每个POU必须定义一个字典树。

        public CsIntermapSystem(CodeSysProject _parent)
        {
            parent = _parent;
            pourefers = new List<PouVariableReference>();
            poureferdict = new Dictionary<IPou, List<PouVariableReference>>();
            poudepends = new Dictionary<IPou, int>();
            leveltrees = new Dictionary<string, PouReferenceLevelTree>();
        }
        /// <summary>
        /// 获取每个POU文件的指针所在位置。
        /// </summary>
        public IEnumerable<IPouReferenceLevelTree> LevelTrees
        {
            get { return leveltrees.Values; }
        }
        /// <summary>
        /// 分析所有POU文件的变量分配情况，并生成检索。
        /// </summary>
        public void UpdateReferences()
        {
            //清空POU文件的变量分配情况。
            pourefers.Clear();

            //清空从POU到其被引用列表的字典。
            poureferdict.Clear();

            //确保在循环中使用POU文件的变量的“Code”副本，即POU文件的变量副本。
            foreach (CsGlobal g in parent.Globals)
                g.VarCodeToList();
            foreach (Pou p in parent.Pous.Concat(parent.Structs))
                p.VarCodeToList();

            //记录每个POU文件的引用。
            foreach (Pou p in parent.Pous.Concat(parent.Structs))
            {
                List<PouVariableReference> list = new List<PouVariableReference>();
                // Dictionary.Add throws on a duplicate key, so each object may appear only once
                // across Pous and Structs.
                poureferdict.Add(p, list);
            }

            //为每个POU文件中的所有变量生成引用。
            foreach (Pou p in parent.Pous.Concat(parent.Structs))
                foreach (var v in p.Variables)
                    if (v.DataType.Block != null) //只有结构体成员才会产生POU变量的引用。
                        if (v.DataType.Converters.FirstOrDefault(_conv => _conv is ICsDataTypePointer) == null) //指针就不是POU变量引用了。而是保留POU变量引用的变量内存。
                        {
                            PouVariableReference reference = new PouVariableReference(p, v.DataType.Block, v);
                            List<PouVariableReference> list = null;
                            // A target outside Pous and Structs gets its own list here, so it also
                            // becomes a key and takes part in ordering.
                            if (!poureferdict.TryGetValue(reference.Target, out list))
                            {
                                list = new List<PouVariableReference>();
                                poureferdict.Add(reference.Target, list);
                            }
                            pourefers.Add(reference);
                            list.Add(reference);
                        }
        }
        /// <summary>
        /// 更新树结构索引。
        /// </summary>
        public void UpdateLevelTrees()
        {
            leveltrees.Clear();
            foreach (Pou p in parent.Globals.Concat(parent.Pous))
            {
                // Globals are added before POUs, and the first object with a given name wins;
                // later objects with the same name get no tree.
                if (!leveltrees.ContainsKey(p.Name))
                {
                    PouReferenceLevelTree tree = PouReferenceLevelTree.Build(null, p);
                    leveltrees.Add(p.Name, tree);
                }
            }
        }
        /// <summary>
        /// 获取排好序的文件列表。
        /// </summary>
        /// <param name="errors"></param>
        /// <returns></returns>
        public IList<IPou> GetPousWithTopicOrder(IList<ICsError> errors)
        {
            List<IPou> res = new List<IPou>();
            poudepends.Clear();

            // Counts each source's outgoing references, duplicates included, as its unmet
            // dependencies, and clears the visited marks left by any earlier call.
            foreach (PouVariableReference r in pourefers)
            {
                r.IsVisited = false;
                if (!poudepends.ContainsKey(r.Source))
                    poudepends.Add(r.Source, 1);
                else
                    ++poudepends[r.Source];
            }
            // Objects with no outgoing references start the order.
            foreach (IPou p in poureferdict.Keys)
                if (!poudepends.ContainsKey(p))
                    res.Add(p);

            // res grows while it is scanned, so each object appended below is processed in turn.
            // Example: if A has a variable of block B and B has none, res starts as [B].
            // Processing B visits A to B, A's count drops to 0 and res becomes [B, A], so each
            // object comes after what it uses.
            for (int i = 0; i < res.Count; ++i)
            {
                var p = res[i];
                List<PouVariableReference> list = null;
                if (poureferdict.TryGetValue(p, out list))
                    foreach (var r in list)
                    {
                        r.IsVisited = true;
                        if (poudepends.ContainsKey(r.Source))
                        {
                            var c = --poudepends[r.Source];
                            if (c == 0)
                            {
                                res.Add(r.Source);
                                poudepends.Remove(r.Source);
                            }
                        }
                    }
            }

            // A reference stays unvisited when its target never entered the order, as in a cycle.
            // With A using B and B using A neither one starts, and each reference adds one error
            // naming its target, blamed on its source.
            foreach (var r in pourefers)
                if (!r.IsVisited)
                {
                    string s = string.Format("和{0}形成了循环引用。", r.Target.Name);
                    PouError error = new PouError(Enum_CsError.NormalError, s, r.Source);
                    errors.Add(error);
                }
            return res;
        }

        /// <summary>
        /// 转化树结构路径。
        /// </summary>
        /// <param name="path">路径名称。路径中可以使用 “.” 点来分割树结构路径，例如输入 “1.2.3” 然后得到的结果是从上往下检索的。</param>
        /// <returns></returns>
        public IPouReferenceLevelTree GetLevelTree(string path)
        {
            // Example: "Main.a.b" looks up tree "Main", then indexes it with "a.b"; "Main" with no
            // dot gives the tree itself.
            int i = path.IndexOf('.');
            string name = path;
            PouReferenceLevelTree res = null;
            if (i >= 0) //如果有点。
            {
                name = path.SafeSub(0, i);
                path = path.SafeSub(i + 1);
            }
            // An unknown root name returns null before the tree's indexer is used.
            if (!leveltrees.TryGetValue(name, out res))
                return null;
            return res[i >= 0 ? path : string.Empty];
        }
    }
}

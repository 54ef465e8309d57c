/*
 * Represents one node in a tree of language texts. Each node has a name, a parent and a run of
 * textcount entries in the root LangSystem's shared Texts list, starting at textindex. ToString
 * adds the root's current Lang to textindex to pick one entry. SetText copies strings from a
 * caller's list into that run. GetPath follows parent links upward to build a dotted name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Common.Langs
{
    /// <summary>
    /// 语言系统词条。核心类。
    /// </summary>
    class LangTree : IDisposable
    {
        /// <summary>
        /// textindex and textcount mark this node's run in root.Texts, which holds one entry per
        /// language index.
        /// </summary>
        private LangSystem root;
        private LangTree parent;
        private string name;
        private int textindex;
        private int textcount;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_root"></param>
        public LangTree(LangSystem _root) { root = _root; }
        /// <summary>
        /// 析构
        /// </summary>
        public void Dispose() { root = null; }
        /// <summary>
        /// 字符串化
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A negative textindex, or a Lang that is not below textcount, means there is no text
            // for that language, so the placeholder with the node name is returned. Example:
            // textindex 10, textcount 3, Lang 1 gives Texts[11], while Lang 3 gives the
            // placeholder.
            if (textindex < 0 || root.Lang >= textcount) return string.Format("{{LangTree:{0}}}", name);
            return root.Texts[textindex + root.Lang];
        }

        /// <summary>
        /// 根节点
        /// </summary>
        public LangSystem Root { get { return root; } }
        /// <summary>
        /// 父节点
        /// </summary>
        public LangTree Parent { get { return parent; } set { parent = value; } }
        /// <summary>
        /// 该节点名称
        /// </summary>
        public string Name { get { return name; } set { name = value; } }
        /// <summary>
        /// 词条数据文本在根节点中的起始位置
        /// </summary>
        public int TextIndex { get { return textindex; } set { textindex = value; } }
        /// <summary>
        /// 词条数据文本长度
        /// </summary>
        public int TextCount { get { return textcount; } set { textcount = value; } }

        /// <summary>
        /// 设置文本
        /// </summary>
        /// <param name="_list"></param>
        /// <param name="_start"></param>
        public void SetText(IList<string> _list, int _start)
        {
            // Each step i copies _list[_start + i] into Texts[textindex + i], for at most
            // textcount steps.
            for (int i = 0; i < textcount; i++)
            {
                // A negative index is skipped with continue, because a larger i may come back into
                // range. Going past the end breaks the loop, because every later i is past the end
                // too. Example: _start -1 and textcount 3 skip i 0, then copy _list[0] and
                // _list[1] to textindex+1 and textindex+2.
                if (_start + i < 0) continue;
                if (_start + i >= _list.Count) break;
                if (textindex + i < 0) continue;
                if (textindex + i >= root.Texts.Count) break;
                root.Texts[textindex + i] = _list[_start + i];
            }
        }
        /// <summary>
        /// 取得节点树路径
        /// </summary>
        /// <returns></returns>
        public string GetPath()
        {
            // A node without a parent gives just its name. Child "b" under "a" gives "a.b", and
            // the recursion is as deep as the tree.
            if (parent == null) return name;
            return String.Format("{0}.{1}", parent.GetPath(), name);
        }

    }
}

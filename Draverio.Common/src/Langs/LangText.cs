using System;
using System.Collections.Generic;

namespace Draverio.Common.Langs
{
    /// <summary>
    /// 词条。基本信息存储都在这里。
    /// </summary>
    public class LangText:IDisposable
    {
        /// <summary>
        /// When core is set, ToString, SetText and GetPath all go to the tree node. Otherwise the
        /// plain text is shown, SetText does nothing and the path is empty.
        /// </summary>
        private LangTree core;
        private string text;

        /// <summary>
        /// Built from a tree node, the entry's own text stays empty and ToString reads the node.
        /// </summary>
        internal LangText(LangTree _core) { text = String.Empty;  core = _core; }
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_old"></param>
        public LangText(LangText _old) { text = String.Empty; core = _old !=null ? _old.core : null; }
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_text"></param>
        public LangText(string _text) { text = _text; core = null;  }

        /// <summary>
        /// 析构
        /// </summary>
        public void Dispose()
        {
            // After Dispose the entry has no node and null text, so ToString returns null.
            text = default(string);
            core = null;
        }
        /// <summary>
        /// 字符串化
        /// </summary>
        /// <returns></returns>
        public override string ToString() { return core?.ToString() ?? text; }
        /// <summary>
        /// 设置文字值
        /// </summary>
        /// <param name="_list"></param>
        /// <param name="_start"></param>
        public void SetText(IList<string> _list,int _start) { core?.SetText(_list,_start); }
        /// <summary>
        /// 得到节点树路径。用点分割。
        /// </summary>
        public string GetPath() { return core?.GetPath() ?? string.Empty; }
    }
}

/*
 * Holds one text argument of a FuncAttr, with a back-reference to that attribute; both values are
 * fixed at construction and exposed read-only.
 */
using System;

using Collection = Draverio.Common.Collection;
using Func = Draverio.Core.Programs.FuncBlocks.Func;
using FuncAttr = Draverio.Core.Programs.FuncBlocks.FuncAttr;
using FuncAttrArg = Draverio.Core.Programs.FuncBlocks.FuncAttrArg;
using FuncBlock = Draverio.Core.Programs.FuncBlocks.FuncBlock;
using IFuncAttr = Draverio.Common.Programs.FuncBlocks.IFuncAttr;
using IFuncAttrArg = Draverio.Common.Programs.FuncBlocks.IFuncAttrArg;

namespace Draverio.Core.Programs.FuncBlocks
{
    /// <summary>
    /// 属性
    /// </summary>
    public class FuncAttrArg : IFuncAttrArg
    {

        // [準備]
        FuncAttr parent;

        // [内容]
        string text;

        /// <summary>
        /// 新しく作る
        /// </summary>
        public FuncAttrArg(FuncAttr _parent, string _text)
        {
            this.parent = _parent;
            // The text is stored exactly as given, with no parsing or trimming, and there is no
            // setter to change it later.
            this.text = _text;
        }

        /// <summary>
        /// 親
        /// </summary>
        public FuncAttr Parent
        {
            get { return this.parent; }
        }

        /// <summary>
        /// 親
        /// </summary>
        IFuncAttr IFuncAttrArg.Parent
        {
            get { return this.Parent; }
        }

        /// <summary>
        /// 文字列
        /// </summary>
        public string Text
        {
            get { return this.text; }
        }
    }
}

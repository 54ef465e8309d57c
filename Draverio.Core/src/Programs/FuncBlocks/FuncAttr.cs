/*
 * Stores one attribute attached to a Func: a name fixed at construction and a list of FuncAttrArg
 * text arguments that callers fill through the live Args list. The indexer and Count serve the
 * IQList view of those arguments. Func.CanUse and Func.CannotUsedReason judge an attribute by its
 * Name alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Collection = Draverio.Common.Collection;
using Func = Draverio.Core.Programs.FuncBlocks.Func;
using FuncAttr = Draverio.Core.Programs.FuncBlocks.FuncAttr;
using FuncAttrArg = Draverio.Core.Programs.FuncBlocks.FuncAttrArg;
using FuncBlock = Draverio.Core.Programs.FuncBlocks.FuncBlock;
using IFunc = Draverio.Common.Programs.FuncBlocks.IFunc;
using IFuncAttr = Draverio.Common.Programs.FuncBlocks.IFuncAttr;
using IFuncAttrArg = Draverio.Common.Programs.FuncBlocks.IFuncAttrArg;

namespace Draverio.Core.Programs.FuncBlocks
{

    /// <summary>
    /// 属性
    /// </summary>
    public class FuncAttr : IFuncAttr, Collection.IQList<IFuncAttrArg>
    {

        // [準備]
        Func parent;

        // [名称]
        string name;

        // [引数]
        List<FuncAttrArg> args;


        /// <summary>
        /// 新しく作る
        /// </summary>
        public FuncAttr(Func _parent, string _name)
        {
            this.parent = _parent;
            this.name = _name;
            // Args starts empty; nothing here parses arguments.
            this.args = new List<FuncAttrArg>();
        }

        /// <summary>
        /// 親
        /// </summary>
        public Func Parent
        {
            get { return this.parent; }
        }

        /// <summary>
        /// 親
        /// </summary>
        IFunc IFuncAttr.Parent
        {
            get { return this.Parent; }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// 引数
        /// </summary>
        public IList<FuncAttrArg> Args
        {
            get { return this.args; }
        }

        /// <summary>
        /// インターフェース：要素数
        /// </summary>
        public int Count { get { return this.args.Count(); } }

        /// <summary>
        /// インターフェース：参照
        /// </summary>
        public IFuncAttrArg this[int id]
        {
            get
            {
                // Ids outside 0..Count-1 return null instead of throwing.
                if(id < 0) {
                    return null;
                }
                if(id >= this.Count) {
                    return null;
                }

                return this.args[id];
            }
        }

    }
}

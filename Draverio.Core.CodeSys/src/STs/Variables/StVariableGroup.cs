using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Core.CodeSys.STs.Variables
{
    /// <summary>
    /// <<変数の定義ブロック>> %stvargroup
    /// 
    /// Type     = ExternalAccess, GlobalVariables | None, LocalVariables, Input, InOut, Output
    /// Constant = Constant
    /// Retain   = Retain
    /// Persistent = Persistent
    /// </summary>
    public class StVariableGroup : StObject, IStVariableGroup
    {
        // メインの属性
        private Enum_CsVar mainattribute;

        // constant属性
        private bool isconstant;

        // retain属性
        private bool isretain;

        // persistent属性
        private bool ispersistent;

        // 変数
        // %stvardeclear %stvardeclear ...
        private List<StVariableDeclear> variables;



        /// <summary>
        /// By default there is no main attribute and every qualifier is off, so an unqualified
        /// block reads as plain variables until the flags are set.
        /// </summary>
        public StVariableGroup()
        {
            this.variables = new List<StVariableDeclear>();
            this.mainattribute = Enum_CsVar.__NONE;
            this.isconstant = false;
            this.isretain = false;
            this.ispersistent = false;
        }

        /// <summary>
        /// メイン属性
        /// </summary>
        public Enum_CsVar MainAttribute
        {
            set => this.mainattribute = value;
            get => this.mainattribute;
        }

        /// <summary>
        /// 定数属性
        /// </summary>
        public bool IsConstant
        {
            // The qualifier flags are independent of each other and of MainAttribute, and no
            // combination is rejected here.
            set => this.isconstant = value;
            get => this.isconstant;
        }

        /// <summary>
        /// リテイン属性
        /// </summary>
        public bool IsRetain
        {
            set => this.isretain = value;
            get => this.isretain;
        }

        /// <summary>
        /// パーシステント属性
        /// </summary>
        public bool IsPersistent
        {
            set => this.ispersistent = value;
            get => this.ispersistent;
        }

        /// <summary>
        /// 定義したリスト - 変数
        /// </summary>
        public IList<StVariableDeclear> Variables => this.variables;

        /// <summary>
        /// 定義したリストの個数
        /// </summary>
        public int Count => this.variables.Count();

        /// <summary>
        /// 要素を取得
        /// </summary>
        /// <param name="id">添え字</param>
        /// <returns>添え字が有効 IStVariableDeclear / 添え字が無効 null</returns>
        public IStVariableDeclear this[int id] =>
            this.Test(id) ? this.variables[id] : null;

        /// <summary>
        /// Shared bounds check, so the indexer returns null for negative or too-large ids.
        /// </summary>
        private bool Test(int id)
        {
            return 0 <= id && id < this.Count;
        }
    }
}

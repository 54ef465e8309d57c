using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Programs.CodeSys.STs;

namespace Draverio.Core.CodeSys.STs.Logics
{
    // OF 定数式1, 定数式2, ...:
    //   文1;
    //   文2;
    //   ...;
    // 
    // ELSE
    //   文1;
    //   文1;
    public class StCaseOf : StObject, IStCaseOf
    {
        //-------------------------
        // -構文解析用
        // 比較値

        // 比較値で発生する文
        protected List<IStObject> conditions;

        // 値がマッチした後に発生する文
        // 実行するプログラム
        protected List<StObject> statements;

        // 範囲かどうかを示す K1, K2, K3, K4_K5_K6の有無
        protected bool isrange;

        //-------------------------



        public StCaseOf()
            : base()
        {
            // Conditions hold either the listed values or the two range bounds. An empty list
            // means ELSE.
            this.conditions = new List<IStObject>();

            this.statements = new List<StObject>();
            
            // デフォルトでは範囲ではない
            this.isrange = false;
        }

        /// <summary>
        /// 比較値
        /// </summary>
        public IList<IStObject> Conditions => this.conditions;

        /// <summary>
        /// 比較値で発生する文
        /// </summary>
        public IList<StObject> Statements => this.statements;

        /// <summary>
        /// 範囲かどうかを示す K1, K2, K3, K4_K5_K6の有無
        /// CASE E OF
        /// K1:
        /// 
        /// K2..K3:
        /// 
        /// K4, K5, K6:
        /// </summary>
        public bool IsRange
        {
            // When true, the CASE output reads exactly two conditions as the lower and upper
            // bound.
            set => this.isrange = value;
            get => this.isrange;
        }

        /// <summary>
        /// 比較値で発生する文 要素の個数
        /// </summary>
        public int Count => this.statements.Count();

        /// <summary>
        /// 比較値で発生する文の取得
        /// </summary>
        /// <param name="id">添え字</param>
        /// <returns>添え字が有効/IStObject 添え字が無効/NULL</returns>
        public IStObject this[int id] =>
            this.Test(id) ? this.statements[id] : null;

        /// <summary>
        /// Count and the indexer cover the statements, not the conditions.
        /// </summary>
        private bool Test(int id)
        {
            return 0 <= id && id < this.Count;
        }

        /// <summary>
        /// Conditions are visited before the statements.
        /// </summary>
        public override void ForEach(Action<IStObject> action)
        {
            base.ForEach(action);

            this.conditions.ForEach(action);
            this.statements.ForEach(action);
        }
    }

}

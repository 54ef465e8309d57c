/*
 * Represents a CASE statement as a compared value plus an ordered list of StCaseOf branches, and
 * writes them as a chain of C if/else blocks. ForEach visits the node, then the compared value
 * when set, then each branch. ToCFinal writes the branches in list order, so the list order
 * decides which match is tested first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Core.CodeSys.Compile;

namespace Draverio.Core.CodeSys.STs.Logics
{

    // CASE OF
    public class StCase : StObject, IStCase
    {
        //---------------------------------------
        // 構文解析用

        // 比較値
        // 変数もしくは式
        protected StObject entervalue;

        /// <summary>
        /// Branches in source order; an entry with no conditions is written as a bare block.
        /// </summary>
        protected List<StCaseOf> cases;

        //---------------------------------------


        public StCase()
            : base()
        {
            // null ENTERVALUEの存在しない時
            // それ以外 ENTERVALUEを指定している時
            this.entervalue = null;


            this.cases = new List<StCaseOf>();
        }



        /// <summary>
        /// <<比較値>>
        /// </summary>
        public StObject EnterValue
        {
            set => this.entervalue = value;
            get => this.entervalue;
        }

        IStObject IStCase.EnterValue { get => this.EnterValue;
            set => this.EnterValue = (StObject)value; }

        /// <summary>
        /// <<条件一致措置>>
        /// </summary>
        public IList<StCaseOf> Cases => this.cases;

        /// <summary>
        /// <<条件一致措置>>の個数
        /// </summary>
        public int Count => this.cases.Count();

        /// <summary>
        /// <<条件一致措置>>の取得
        /// </summary>
        /// <param name="id">添え字</param>
        /// <returns>添え字が有効/IStCaseOf 添え字が無効/NULL</returns>
        public IStCaseOf this[int id] =>
            this.Test(id) ? this.cases[id] : null;

        /// <summary>
        /// True only for 0 &lt;= id &lt; Count, so the indexer returns null instead of throwing for
        /// an out-of-range id.
        /// </summary>
        private bool Test(int id)
        {
            return 0 <= id && id < this.Count;
        }

        public override void ForEach(Action<IStObject> action)
        {
            base.ForEach(action);

            // EnterValveを検査する
            if (this.entervalue != null) action(this.entervalue);

            // Casesを検査する
            this.cases.ForEach(action);
        }

        public override void ToCFinal(CsCCodeBuilder cb, bool inexpr)
        {
            for(int i = 0; i < this.cases.Count(); ++i)
            {
                StCaseOf co = this.cases[i];

                // else if
                if (i > 0) cb.Write("else ");

                // A branch with no conditions gets only a line break, so after the else prefix
                // written for later branches its block becomes the final else; as the first branch
                // it is an unconditional block.
                if(co.Conditions.Count() == 0)
                {
                    cb.WriteLine();
                }
                else if (co.IsRange)
                {
                    // range
                    cb.Write("if (");
                    // A range branch compares the value against both bounds, e.g. CASE x OF 1..5
                    // gives if (x>=1&&x<=5); the value expression is written twice and only
                    // Conditions[0] and Conditions[1] are read.
                    this.entervalue.ToCFinal(cb, inexpr: true);
                    cb.Write(">=");
                    ((StObject)co.Conditions[0]).ToCFinal(cb, inexpr: true);
                    cb.Write("&&");
                    this.entervalue.ToCFinal(cb, inexpr: true);
                    cb.Write("<=");
                    ((StObject)co.Conditions[1]).ToCFinal(cb, inexpr: true);
                    cb.WriteLine(")");
                }
                else
                {
                    // if
                    cb.Write("if (");

                    // A list branch joins one equality per condition with ||, e.g. CASE x OF 1, 2:
                    // gives if (x==1||x==2); the value expression is written again for every
                    // condition.
                    for(int j = 0; j < co.Conditions.Count(); ++j)
                    {
                        StObject ste = co.Conditions[j] as StObject;

                        if (j > 0) cb.Write("||");

                        this.entervalue.ToCFinal(cb, inexpr: true);

                        cb.Write("==");

                        ste.ToCFinal(cb, inexpr: true);
                    }

                    cb.WriteLine(")");
                }

                cb.WriteLine("{{");

                foreach (StObject st in co.Statements)
                {
                    st.ToCFinal(cb, inexpr: false);
                }

                cb.WriteLine("}}");
            }
        }
    }
}

/*
 * Holds one guarded block, a condition plus the statements it governs, used as an IF, ELSIF or
 * ELSE branch and as the base of the WHILE and REPEAT nodes. ForEach visits the node, the
 * condition when set, then each statement in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Core.CodeSys.Compile;

namespace Draverio.Core.CodeSys.STs.Logics
{
    public class StIfCase : StObject, IStIfCase
    {
        //--------------------
        // 構文解析用

        // if condition then
        protected StObject condition;

        // プログラム
        protected List<StObject> statements;
        //--------------------

        public StIfCase()
            : base()
        {
            // A null condition means an unguarded branch; ToCFinal then writes the block without
            // an if header.
            this.condition = null;

            this.statements = new List<StObject>();
        }



        /// <summary>
        /// IF文の条件
        /// </summary>
        public StObject Condition
        {
            set => this.condition = value;
            get => this.condition;
        }

        IStObject IStIfCase.Condition { get => this.Condition;
            set => this.Condition = (StObject)value; }

        /// <summary>
        /// IF文 の条件に当てはまる時に実行するプログラム
        /// </summary>
        public IList<StObject> Statements => this.statements;

        /// <summary>
        /// IF文 の条件に当てはまる時に実行するプログラムの個数
        /// </summary>
        public int Count => this.statements.Count();

        /// <summary>
        /// IF文 の条件に当てはまる時に実行するプログラム
        /// </summary>
        /// <param name="id">添え字</param>
        /// <returns>添え字が有効/IStObject 添え字が無効/NULL</returns>
        public IStObject this[int id] =>
            this.Test(id) ? this.statements[id] : null;

        private bool Test(int id)
        {
            return 0 <= id && id < this.Count;
        }

        public override void ForEach(Action<IStObject> action)
        {
            base.ForEach(action);

            // 条件が存在する
            if (this.condition != null && action != null) action(this.condition);

            this.statements.ForEach(action);
        }

        public override void ToCFinal(CsCCodeBuilder cb, bool inexpr)
        {
            // Without a condition only the braces and statements are written, which after the else
            // written by StIf forms the final else branch.
            if(this.condition != null)
            {
                cb.Write("if (");

                this.condition.ToCFinal(cb, inexpr: true);

                cb.WriteLine(")");
            }

            cb.WriteLine("{{");

            // The condition is written with inexpr true inside the if parentheses, while each
            // statement is written with inexpr false, in list order.
            foreach(StObject st in this.statements)
            {
                st.ToCFinal(cb, inexpr: false);
            }

            cb.WriteLine("}}");
        }
    }

}

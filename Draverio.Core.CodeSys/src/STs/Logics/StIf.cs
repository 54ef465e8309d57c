/*
 * Represents an IF statement as an ordered list of StIfCase branches for IF, each ELSIF and ELSE,
 * and writes them one after another with else between them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Core.CodeSys.Compile;

namespace Draverio.Core.CodeSys.STs.Logics
{
    public class StIf : StObject, IStIf
    {
        //--------------------
        // 構文解析用

        // if a>0 then
        //   ;
        // elsif a>1 then
        // else
        protected List<StIfCase> cases;

        //--------------------

        public StIf()
            : base()
        {
            // if a>0 then
            // elsif a>1 then
            // else
            this.cases = new List<StIfCase>();
        }



        public IList<StIfCase> Cases => this.cases;

        public int Count => this.cases.Count();

        /// <param name="id">添え字</param>
        /// <returns>添え字が有効/IStIfCase 添え字が無効/NULL</returns>
        public IStIfCase this[int id] =>
            this.Test(id) ? this.cases[id] : null;

        /// <summary>
        /// Valid ids are 0 to Count-1; any other id makes the indexer return null.
        /// </summary>
        private bool Test(int id)
        {
            return 0 <= id && id < this.Count;
        }

        public override void ForEach(Action<IStObject> action)
        {
            base.ForEach(action);

            this.cases.ForEach(action);
        }

        /// <summary>
        /// Each branch writes its own if header and block, so IF a&gt;0 … ELSIF a&gt;1 … ELSE
        /// becomes if (a&gt;0){…} else if (a&gt;1){…} else {…}, the last branch having no
        /// condition.
        /// </summary>
        public override void ToCFinal(CsCCodeBuilder cb, bool inexpr)
        {
            for(int i = 0; i < this.Count; ++i)
            {
                StIfCase ssi = this.cases[i];

                if (i > 0) cb.Write("else ");

                ssi.ToCFinal(cb, inexpr: false);
            }
        }


    }
}

/*
 * Emits a WHILE loop as a C while block, taking its condition and statements from StIfCase;
 * StRepeat overrides this output with a do/while form.
 */
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Core.CodeSys.Compile;

namespace Draverio.Core.CodeSys.STs.Logics
{
    public class StWhile: StIfCase, IStWhile { IStObject IStWhile.Condition { get => this.Condition;
            set => this.Condition = (StObject)value; }

        public override void ToCFinal(CsCCodeBuilder cb, bool inexpr)
        {
            // while (condition)
            cb.Write("while (");

            // A missing condition is written as false, so the loop body never runs.
            if (this.condition == null) cb.Write("false");
            else this.condition.ToCFinal(cb, inexpr: true);

            cb.WriteLine(")");

            cb.WriteLine("{{");

            foreach (StObject st in this.statements)
            {
                st.ToCFinal(cb, inexpr: false);
            }

            cb.WriteLine("}}");
        }
    }

}

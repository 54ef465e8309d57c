/*
 * Emits a REPEAT loop as a C do/while, reusing the condition and statements inherited through
 * StWhile from StIfCase.
 */
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Core.CodeSys.Compile;

namespace Draverio.Core.CodeSys.STs.Logics
{
    // REPEAT
    //   statements
    // UNTIL
    //   condition
    // END_REPEAT
    public class StRepeat: StWhile, IStRepeat
    {
        IStObject IStRepeat.Condition { get => this.Condition;
            set => this.Condition = (StObject)value; }

        public override void ToCFinal(CsCCodeBuilder cb, bool inexpr)
        {
            // do

            // while (!condition);
            cb.WriteLine("do");

            cb.WriteLine("{{");

            foreach (StObject st in this.statements)
            {
                st.ToCFinal(cb, inexpr: false);
            }

            cb.WriteLine("}}");

            cb.Write("while (");

            // UNTIL stops the loop when true, so the condition is negated: UNTIL x>5 gives while
            // (!(x>5)); a missing condition gives while (false), running the body once.
            if (this.condition == null) cb.Write("false");
            else
            {
                cb.Write("!(");
                this.condition.ToCFinal(cb, inexpr: true);
                cb.Write(")");
            }

            cb.WriteLine(");");
        }
    }
}

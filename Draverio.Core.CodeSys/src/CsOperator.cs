/*
 * Represents one placed operator: its type plus its input and output counts. Assigning a type
 * raises each count to at least that type's default and never lowers it, so counts enlarged
 * earlier survive a change of type.
 */
using Draverio.Common.Programs.CodeSys;
using System;
using System.Linq;

namespace Draverio.Core.CodeSys
{
    public class CsOperator: ICsOperator
    {
        private CsOperatorType type;
        private int inputcount;
        private int outputcount;

        public CsOperator(CsOperatorType _type)
        {
            // Goes through the Type setter so the counts, which start at 0, are lifted to the
            // type's defaults.
            Type = _type;
        }

        public CsOperatorType Type
        {
            get => type;
            set => _SetType(value); 
        }
        ICsOperatorType ICsOperator.Type
        {
            get => Type;
            set => Type = (CsOperatorType)value;
        }

        public int InputCount
        {
            get => inputcount;
            set => inputcount = value;
        }

        public int OutputCount
        {
            get => outputcount;
            set => outputcount = value;
        }

        protected void _SetType(CsOperatorType value)
        {
            type = value;
            // A null type leaves both counts as they were.
            if (type != null)
            {
                // With inputcount 5, switching to ADD (default 2) keeps 5; starting from 0 it
                // becomes 2.
                inputcount = Math.Max(inputcount, type.DefaultInputCount);
                outputcount = Math.Max(outputcount, type.DefaultOutputCount);
            }
            
        }
    }
}

/*
 * Holds one time point of simulated input: a time value, a note, and the variables to set, each
 * given by data type, base, index and text value.
 */
using System.Collections.Generic;
using Draverio.Common;
using Draverio.Common.Programs.Values;

namespace Draverio.LLM.Simulate
{
    public class LLM_InputTimeline
    {
        public struct Variable
        {
            public Values.LLM_DataType Dat;
            public Enum_IValBaseType Bas;
            public int Idx;
            public string Value;
        }
        public int Time;
        public string Comment;
        public readonly List<Variable> Variables = new List<Variable>();
    }
}

/*
 * Implements ISysFuncRelinkFailed by storing only a function name and reporting no defining source
 * names.
 */
using System.Collections.Generic;

namespace Draverio.Common.Compile
{
    public class SysFuncRelinkFailed : ISysFuncRelinkFailed
    {
        private string funcname;

        public SysFuncRelinkFailed( string _funcname )
        {
            funcname = _funcname;
        }

        public string FunctionName { get { return funcname; } }

        /// <summary>
        /// Each read returns a new empty array, never null.
        /// </summary>
        public IEnumerable<string> DefineSourceNames { get { return new string[0]; } }
    }
}

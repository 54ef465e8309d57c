/*
 * Replaces the error's span in its parent core's code with a new variable name and reports where
 * the new name landed.
 */
using Draverio.Common;
using Draverio.Common.Programs.STs;
using System;
using System.Linq;
using System.Text;

namespace Draverio.Core.Programs.STs.Fixings
{
    /// <summary>
    /// replace variable name by other variable name
    /// </summary>
    public class ReplaceVariable : IStFixingScheme, IStFixingCode
    {
        private string newname;
        private IStError error;

        public ReplaceVariable(IStError _error, string _newname)
        {
            error = _error;
            newname = _newname;
        }

        public override string ToString()
        {
            return Draverio.Common.Properties.Resources.ST_FixingScheme_ReplaceVariable;
        }

        public string NewName { get { return newname; } }
        public IStError Error { get { return error; } }

        /// <summary>
        /// For "a := foo + 1;" with an error at index 5 of length 3 and the new name bar, the
        /// result is "a := bar + 1;" with mod_start 5 and mod_length 3. newname must not be null,
        /// because its Length is read.
        /// </summary>
        public string FixedCode(out int mod_start, out int mod_length)
        {
            mod_start = -1;
            mod_length = 0;

            var core = error?.Parent;
            if (core == null)
                return string.Empty;



            var sb = new StringBuilder();

            sb.Append(core.Code.SafeSub(0, error.Index));

            mod_start = sb.Length;
            mod_length = newname.Length;
            sb.Append(newname);

            sb.Append(core.Code.SafeSub(error.Index + error.Length));


            return sb.ToString();
        }
    }
}

/*
 * Builds a fix that rewrites the declared data type of a block variable to the type carried by a
 * variable error. The constructor runs Initialize once, which records where the old type text sits
 * in the parent core's code and what the new type text is. FixedCode later splices the new text
 * into that recorded span. Because the offsets are captured at construction, FixedCode assumes the
 * code has not changed since then.
 */
using System;
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Programs;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace Draverio.Core.Programs.STs.Fixings
{
    /// <summary>
    /// change data type of the variable
    /// </summary>
    public class ChangeVarDataType : IStFixingScheme, IStFixingCode, INotifyPropertyChanged
    {
        private IStError error;
        private IStBlockVariable blockvar;

        /// <summary>
        /// True only when Initialize found a declared type whose span lies inside the code and an
        /// IStVariableError with a data type. Otherwise FixedCode returns the code unchanged.
        /// </summary>
        private bool inited;
        private int datatype_textindex;
        private int datatype_textlength;
        private string datatype_old;
        private string datatype_new;

        public ChangeVarDataType(IStError _error, IStBlockVariable _blockvar)
        {
            error = _error;
            blockvar = _blockvar;

            Initialize();
        }

        public override string ToString()
        {
            return Draverio.Common.Properties.Resources.ST_FixingScheme_ChangeVarDataType;
        }

        public string PlcDataType
        {
            get
            {
                // Maps the target type to a PLC type, for example UINT to WORD. Any other value,
                // including null when initialisation stopped early, gives an empty string.
                switch (datatype_new)
                {
                    case "INT": return "WORD";
                    case "UINT": return "WORD";
                    case "DINT": return "DWORD";
                    case "UDINT": return "DWORD";
                    case "REAL": return "FLOAT";
                }

                return string.Empty;
            }
        }



        public IStError Error { get { return error; } }
        public IStBlockVariable BlockVar { get { return blockvar; } }



        private void Initialize()
        {
            inited = false;

            var core = error?.Parent;
            if (core == null)
                return;

            if (blockvar == null)
                return;

            var var = blockvar.Core;
            if (var == null)
                return;

            var decl = var.Declear;
            if (decl == null)
                return;

            var dt = decl.DataType;
            if (dt == null)
                return;

            datatype_textindex = dt.TextIndex;
            datatype_textlength = dt.TextLength;

            if (datatype_textindex < 0)
                return;

            // Rejects a span that runs past the end of the code, for example index 40 with length
            // 5 in a code of 42 characters.
            if (datatype_textindex + datatype_textlength > core.Code.Length)
                return;

            datatype_old = dt.Text;


            var verr = error as IStVariableError;
            if (verr == null)
                return;

            var dt_new = verr.DataType;
            if (dt_new == null)
                return;

            datatype_new = dt_new.Text;


            inited = true;
        }

        public string FixedCode(out int mod_start, out int mod_length)
        {
            mod_start = -1;
            mod_length = 0;

            var core = error?.Parent;
            if (core == null)
                return string.Empty;

            // When initialisation failed, the code comes back unchanged while mod_start stays -1
            // and mod_length stays 0.
            if (!inited)
                return core.Code;



            var sb = new StringBuilder();

            // mod_start and mod_length describe the replaced old span, not the inserted text. For
            // "x : INT;" with the type at index 4 and length 3, the new type DINT gives "x :
            // DINT;" with mod_start 4 and mod_length 3.
            mod_start = datatype_textindex;
            mod_length = datatype_textlength;

            sb.Append(core.Code.SafeSub(0, mod_start));
            sb.Append(datatype_new);
            sb.Append(core.Code.SafeSub(mod_start + mod_length));



            return sb.ToString();
        }


        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }
}

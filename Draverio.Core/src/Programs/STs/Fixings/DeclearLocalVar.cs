/*
 * Produces the code that declares a new local variable. It follows the same steps as
 * DeclearGlobalVar.FixedCode, but targets the first group whose main attribute is Local and falls
 * back to a new VAR block at the top of the code. The declaration line holds only the name, type
 * and initial value. Address and Comment are stored and raise PropertyChanged but are not written
 * into the code.
 */
using System;
using Draverio.Common;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.STs;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace Draverio.Core.Programs.STs.Fixings
{
    public class DeclearLocalVar : IStFixingScheme, IStFixingCode, IStFixingRequiredVarInfo,
        INotifyPropertyChanged
    {
        private IStError error;
        private string varname;
        private string datatype;
        private string address;
        private string initvalue;
        private string comment;

        public DeclearLocalVar(IStError _error)
        {
            error = _error;
        }

        public override string ToString()
        {
            return Draverio.Common.Properties.Resources.ST_FixingScheme_DeclearLocalVar;
        }

        public IStError Error { get { return error; } }



        public string FixedCode(out int mod_start, out int mod_length)
        {
            mod_start = -1;
            mod_length = 0;

            var core = error?.Parent;
            if (core == null)
                return string.Empty;

            


            // Formats the line with no space before the colon. For example, name speed, type REAL
            // and initial value 1.5 give a tab followed by "speed:REAL := 1.5;". An empty type or
            // initial value drops that part.
            var sb = new StringBuilder();
            sb.Append(string.Format("\t{0}", VariableName));

            if (!string.IsNullOrEmpty(DataType))
                sb.Append(string.Format(":{0}", DataType));


            if (!string.IsNullOrEmpty(InitialValue))
                sb.Append(string.Format(" := {0}", InitialValue));

            sb.Append(";");

            var varstr = sb.ToString();

            



            // Searches the parent core's objects in order and stops at the first local group.
            var varexist = core.Objects.FirstOrDefault(_obj =>
            {
                if (!(_obj is IStVariableGroup))
                    return false;

                if (((IStVariableGroup)_obj).MainAttribute != Enum_CsVar.Local)
                    return false;

                return true;
            }) as IStVariableGroup;

            
            if (varexist != null)
            {
                int index = -1;

                if (varexist.Count == 0)
                {
                    // An empty local group starts the search 3 characters past its own start. A
                    // non-empty group starts it at the end of its last declaration.
                    index = varexist.TextIndex + 3;
                }
                else
                {
                    var decl = varexist[varexist.Count - 1];
                    index = decl.TextIndex + decl.TextLength;
                }

                // Advances to the first carriage return or line feed, so the insertion lands at a
                // line end.
                while (index + 1 < core.Code.Length)
                {
                    var ch = core.Code[index];

                    if (ch == '\r' || ch == '\n')
                        break;

                    index++;
                }

                sb.Clear();

                sb.Append(core.Code.SafeSub(0, index));
                sb.Append("\n");

                // The reported span starts after the inserted line feed and has the length of the
                // declaration text alone.
                mod_start = sb.Length;
                sb.Append(varstr);
                mod_length = sb.Length - mod_start;

                sb.Append(core.Code.SafeSub(index));

                return sb.ToString();
            }

            sb.Clear();

            sb.Append("VAR\n");
            sb.Append(varstr);
            sb.Append("\nEND_VAR;\n");
            


            // The prepended block, from VAR through END_VAR and its line feed, is reported as the
            // modified region starting at 0.
            mod_start = 0;
            mod_length = sb.Length;
            sb.Append(core.Code);


            return sb.ToString();
        }



        public string VariableName { get { return varname; } set { varname = value; IvProp("VariableName"); } }
        public string DataType { get { return datatype; } set { datatype = value; IvProp("DataType"); } }
        public string Address { get { return address; } set { address = value; IvProp("Address"); } }
        public string InitialValue { get { return initvalue; } set { initvalue = value; IvProp("InitialValue"); } }
        public string Comment { get { return comment; } set { comment = value; IvProp("Comment"); } }



        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }
}

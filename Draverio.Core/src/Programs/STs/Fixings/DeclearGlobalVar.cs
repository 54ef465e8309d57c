/*
 * Produces the code that declares a new global variable from a user-entered name, address, type
 * and initial value; each setter raises PropertyChanged. FixedCode formats one declaration line
 * and inserts it after the last entry of the first global variable group among the parent core's
 * objects. When no such group exists, it instead prepends a new VAR_GLOBAL block to the code. The
 * out values give the span of the inserted text in the returned string.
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
    public class DeclearGlobalVar : IStFixingScheme, IStFixingCode, IStFixingRequiredVarInfo,
        INotifyPropertyChanged
    {
        private IStError error;
        private string varname;
        private string datatype;
        private string address;
        private string initvalue;
        private string comment;

        public DeclearGlobalVar(IStError _error)
        {
            error = _error;
        }

        public override string ToString()
        {
            return Draverio.Common.Properties.Resources.ST_FixingScheme_DeclearGlobalVar;
        }

        public IStError Error { get { return error; } }



        public string FixedCode(out int mod_start, out int mod_length)
        {
            mod_start = -1;
            mod_length = 0;

            var core = error?.Parent;
            if (core == null)
                return string.Empty;




            // Builds the declaration line and leaves out empty parts. For example, name cnt, no
            // address, type INT and initial value 0 give a tab followed by "cnt :INT := 0;". With
            // address QW1, " AT %QW1" is added before the type. Comment is never written into the
            // line.
            var sb = new StringBuilder();
            sb.Append(string.Format("\t{0}", VariableName));

            if (!string.IsNullOrEmpty(Address))
                sb.Append(string.Format(" AT %{0}", Address));

            if (!string.IsNullOrEmpty(DataType))
                sb.Append(string.Format(" :{0}", DataType));

            if (!string.IsNullOrEmpty(InitialValue))
                sb.Append(string.Format(" := {0}", InitialValue));

            sb.Append(";");

            var varstr = sb.ToString();









            // Only the first group whose main attribute is Global is used, even if several exist.
            var varexist = core.Objects.FirstOrDefault(_obj =>
            {
                if (!(_obj is IStVariableGroup))
                    return false;

                if (((IStVariableGroup)_obj).MainAttribute != Enum_CsVar.Global)
                    return false;

                return true;
            }) as IStVariableGroup;


            if (varexist != null)
            {
                int index = -1;

                // An empty group has no last declaration, so the search starts 10 characters after
                // the group's own start. Otherwise it starts right after the last declaration: one
                // at index 30 with length 12 gives 42.
                if (varexist.Count == 0)
                {
                    index = varexist.TextIndex + 10;
                }
                else
                {
                    var decl = varexist[varexist.Count - 1];
                    index = decl.TextIndex + decl.TextLength;
                }

                // Walks forward to the next carriage return or line feed, so the new declaration
                // goes on its own line after the current one rather than splitting existing text.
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

                // mod_start is taken after the added line feed, so the span covers exactly the
                // declaration text.
                mod_start = sb.Length;
                sb.Append(varstr);
                mod_length = sb.Length - mod_start;

                sb.Append(core.Code.SafeSub(index));

                return sb.ToString();
            }

            sb.Clear();


            sb.Append("VAR_GLOBAL\n");
            sb.Append(varstr);
            sb.Append("\nEND_VAR;\n");



            // Without a global group, the whole new block, from header through END_VAR and its
            // line feed, is reported as the modified span starting at 0.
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

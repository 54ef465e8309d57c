/*
 * Holds user-editable variable details for a fixing scheme that generates no code itself. Each
 * setter raises PropertyChanged for its own property.
 */
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Programs;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;
using System.ComponentModel;

namespace Draverio.Core.Programs.STs.Fixings
{
    public class RegisterSymbolOnGValList : IStFixingScheme, IStFixingRequiredVarInfo,
        INotifyPropertyChanged
    {
        /// <summary>
        /// The error this scheme belongs to, exposed unchanged through Error.
        /// </summary>
        private IStError error;
        private string varname;
        private string datatype;
        private string address;
        private string initvalue;
        private string comment;

        public RegisterSymbolOnGValList(IStError _error)
        {
            error = _error;
        }

        public override string ToString()
        {
            return Draverio.Common.Properties.Resources.ST_FixingScheme_RegisterInVarList;
        }

        public IStError Error { get { return error; } }



        public string VariableName { get { return varname; } set { varname = value; IvProp("VariableName"); } }
        /// <summary>
        /// Also raises PlcDataType, because that value is derived from DataType.
        /// </summary>
        public string DataType { get { return datatype; } set { datatype = value; IvProp("DataType"); IvProp("PlcDataType"); } }
        public string PlcDataType
        {
            get
            {
                // Known types map to register types, for example DINT to DWORD. Unlike the other
                // PlcDataType mappings in this document, any other value, such as BOOL or null, is
                // passed through unchanged.
                switch (DataType)
                {
                    case "INT": return "WORD";
                    case "UINT": return "WORD";
                    case "DINT": return "DWORD";
                    case "UDINT": return "DWORD";
                    case "REAL": return "FLOAT";
                }

                return DataType;
            }
        }
        public string Address { get { return address; } set { address = value; IvProp("Address"); } }
        public string InitialValue { get { return initvalue; } set { initvalue = value; IvProp("InitialValue"); } }
        public string Comment { get { return comment; } set { comment = value; IvProp("Comment"); } }



        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }
}

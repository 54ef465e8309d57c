/*
 * Presents a fix for a variable error as read-only values for display. The register address, PLC
 * data type, variable name and comment are recomputed on every read from the stored error. All but
 * the data type also use the lookup MC.Pro?.VS?.GetInfo on the error's variable name. Each
 * property returns an empty string, rather than throwing, when the error is not an
 * IStVariableError, the name is empty, or the lookup finds nothing.
 */
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Programs;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;
using System.ComponentModel;

namespace Draverio.Core.Programs.STs.Fixings
{
    /// <summary>
    /// each value data to plc value data
    /// </summary>
    public class ChangeDataTypeOnGValList : IStFixingScheme, INotifyPropertyChanged
    {
        /// <summary>
        /// The error this scheme was built for. It is never reassigned, so every property reflects
        /// the error's current VariableName and DataType at the moment it is read.
        /// </summary>
        private IStError error;

        public ChangeDataTypeOnGValList(IStError _error)
        {
            error = _error;
        }

        public override string ToString()
        {
            return Draverio.Common.Properties.Resources.ST_FixingScheme_ChangeVarDataType;
        }

        public string PlcRegAddress
        {
            get
            {
                if (!(error is IStVariableError))
                    return string.Empty;

                var verr = (IStVariableError)error;

                if (string.IsNullOrEmpty(verr.VariableName))
                    return string.Empty;

                var viv = MC.Pro?.VS?.GetInfo(verr.VariableName);
                if (viv == null)
                    return string.Empty;

                return viv.Address;
            }
        }

        public string PlcDataType
        {
            get
            {
                if (!(error is IStVariableError))
                    return string.Empty;

                IStVariableError verr = (IStVariableError)error;

                if (verr.DataType == null)
                    return string.Empty;

                // Maps the error's structured-text type to a PLC register type: for example, DINT
                // gives DWORD and REAL gives FLOAT. Any other type, such as BOOL, yields an empty
                // string.
                switch (verr.DataType.Text)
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

        /// <summary>
        /// Alias of PlcRegAddress, so every read repeats the same lookup.
        /// </summary>
        public string Address { get { return PlcRegAddress; } }

        public string VariableName
        {
            get
            {
                if (!(error is IStVariableError))
                    return string.Empty;

                var verr = (IStVariableError)error;

                if (string.IsNullOrEmpty(verr.VariableName))
                    return string.Empty;

                // Hides the name when it is identical to the address found for it, so the same
                // text is not shown twice.
                if (PlcRegAddress == verr.VariableName)
                    return string.Empty;

                return verr.VariableName;
            }
        }

        public string Comment
        {
            get
            {
                if (!(error is IStVariableError))
                    return string.Empty;

                var verr = (IStVariableError)error;

                if (string.IsNullOrEmpty(verr.VariableName))
                    return string.Empty;

                var viv = MC.Pro?.VS?.GetInfo(verr.VariableName);
                if (viv == null)
                    return string.Empty;

                return viv.Comment;
            }
        }

        public IStError Error { get { return error; } }



        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }
}

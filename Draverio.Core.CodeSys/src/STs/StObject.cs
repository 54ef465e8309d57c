using System;
using System.Collections.Generic;
using System.ComponentModel;
using Draverio.Common.Compile.CodeSys;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Core.CodeSys.Compile;

namespace Draverio.Core.CodeSys.STs
{
    /// <summary>
    /// Base of the parsed structured-text objects of a POU: the span of source text it stands
    /// for, and the checks and C generation that subclasses override. The base visits the
    /// children that ForEach gives.
    /// </summary>
    public class StObject : IStObject, INotifyPropertyChanged
    {
        protected int textindex;
        protected int textlength;

        public StObject()
        {
        }

        public int TextIndex
        {
            get { return textindex; }
            set { textindex = value; IvProp(nameof(TextIndex)); }
        }

        public int TextLength
        {
            get { return textlength; }
            set { textlength = value; IvProp(nameof(TextLength)); }
        }

        /// <summary>
        /// Has no children here; subclasses override it to visit each child.
        /// </summary>
        public virtual void ForEach(Action<IStObject> action)
        {
        }

        public virtual void SyntaxCheck(IList<IStError> errors, IPou localpou)
        {
            ForEach(child => child?.SyntaxCheck(errors, localpou));
        }

        public virtual void DataCheck(IList<IStError> errors)
        {
            ForEach(child => child?.DataCheck(errors));
        }

        public virtual void GenCNameAndOffset(IPou localpou)
        {
            ForEach(child => child?.GenCNameAndOffset(localpou));
        }

        /// <summary>
        /// inexpr tells that the object is written inside an expression, so it ends no statement.
        /// An object with no code of its own writes nothing.
        /// </summary>
        public virtual void ToCFinal(CsCCodeBuilder cb, bool inexpr)
        {
        }

        public void ToCFinal(ICsCCodeBuilder cb)
        {
            ToCFinal((CsCCodeBuilder)cb, false);
        }

        /// <summary>
        /// The simulation build runs the same C code.
        /// </summary>
        public void ToCSimu(ICsCCodeBuilder cb)
        {
            ToCFinal((CsCCodeBuilder)cb, false);
        }

        /// <summary>
        /// Adds an error over this object's source text.
        /// </summary>
        public void ReportError(IList<IStError> errors, Enum_StError enumerror)
        {
            errors.Add(new StError(enumerror) { Index = textindex, Length = textlength });
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}

/*
 * Common contract for ST syntax nodes: a text span, syntax and data checks that append to an error
 * list, generation of C names and offsets, and output of final or simulation C code through a code
 * builder.
 */
using Draverio.Common.Compile.CodeSys;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.STs
{
    public interface IStObject : INotifyPropertyChanged
    {

        int TextIndex { get; set; }

        int TextLength { get; set; }

        void SyntaxCheck(IList<IStError> errors, IPou localpou);

        void DataCheck(IList<IStError> errors);

        void GenCNameAndOffset(IPou localpou);

        void ToCFinal(ICsCCodeBuilder cb);

        void ToCSimu(ICsCCodeBuilder cb);

    }
}

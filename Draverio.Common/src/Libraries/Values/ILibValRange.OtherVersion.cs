/*
 * Describes a value range inside an ILibrary. Bas, Block, Start and Count are settable, while Name
 * and ShareMode are read-only. Through this interface the mode is switched only by SetPrivateMode
 * or SetShareMode. ILibValRangeShareMode exposes an Enum_LibValRangeShareMode, which has two
 * members.
 */
using System.ComponentModel;

using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Files.Headers;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Libraries;

namespace Draverio.Common.Libraries.Values
{
    public enum Enum_LibValRangeShareMode
    {
        Private, // プライベートモード
        Shared,  // シェアモード
    }
    public interface ILibValRange :
        INotifyPropertyChanged
    {
        ILibrary Parent { get; }

        IValBaseType Bas { get; set; }
        int Block { get; set; }
        int Start { get; set; }
        int Count { get; set; }
        string Name { get; }
        ILibValRangeShareMode ShareMode { get; }

        bool IsGlobalMemory();
        bool IsPulseAllocateIndex();

        void SetPrivateMode();
        void SetShareMode();
    }
    public interface ILibValRangeShareMode
    {
        Enum_LibValRangeShareMode E { get; }
    }
}

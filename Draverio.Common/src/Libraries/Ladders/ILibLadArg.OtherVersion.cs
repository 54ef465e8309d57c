/*
 * Describes one ladder library argument with an owner, an ID, a name, an IValDataType Dat and an
 * ILadArgAccess Acc. Unlike ILibFuncArg, every member here has a setter.
 */
using System.ComponentModel;

using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Files.Headers;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Libraries;

namespace Draverio.Common.Libraries.Ladders
{
    public interface ILibLadArg :
        INotifyPropertyChanged
    {
        ILibLad Parent { get; set; }

        int ID { get; set; }
        string Name { get; set; }
        IValDataType Dat { get; set; }
        ILadArgAccess Acc { get; set; }
    }
}

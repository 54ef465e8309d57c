/*
 * One input logic entry with a base type and an address, and a reverse option picked from
 * ReverseList.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Params
{
    public interface IIOLogic : INotifyPropertyChanged
    {
        Draverio.Common.Programs.Values.IValBaseType IOBase { get; }
        int IOAddress { get; }
        IList<IIOReverse> ReverseList { get; }
        IIOReverse Reverse { get; set; }
    }
}

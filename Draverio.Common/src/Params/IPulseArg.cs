/*
 * One pulse argument with an edit style and a bit start and bit count within an offset. It holds
 * an int Data, plus read-only Float, Name, Address and Text, a text list and limits.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Params
{
    public interface IPulseArg : INotifyPropertyChanged
    {
        Enum_PulseArgEditStyle EditStyle { get; }

        int Offset { get; }
        int BitStart { get; }
        int BitCount { get; }

        int Data { get; set; }

        float Float { get; }
        string Name { get; }
        string Address { get; }
        string Text { get; }
        IList<string> TextList { get; }
        int Mininum { get; }
        int Maxinum { get; }
    }
}

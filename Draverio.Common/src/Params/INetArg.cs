/*
 * One network argument of INetParams. It has an edit style, an int Data and a string Text, a list
 * of text choices, and minimum and maximum limits.
 */
using System.Collections.Generic;

namespace Draverio.Common.Params
{
    public interface INetArg
    {
        INetParams Parent { get; }

        Enum_NetArg E { get; }
        Enum_NetArgEditStyle EditStyle { get; }

        string Name { get; }

        int Data { get; set; }
        string Text { get; set; }
        IList<string> TextList { get; }
        int Mininum { get; }
        int Maxinum { get; }
    }
}

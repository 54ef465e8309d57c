/*
 * An output mode's index with its default digital minimum and maximum.
 */
using System;

namespace Draverio.Common.Params
{
    public interface IAnaOutMode
    {
        int Index { get; }
        int DefaultDigitalMinimum { get; }
        int DefaultDigitalMaximum { get; }
    }
}

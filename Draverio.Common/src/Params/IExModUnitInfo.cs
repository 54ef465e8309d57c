/*
 * Holds a unit's Version and a bar code stored as a character array.
 */
using System;

namespace Draverio.Common.Params
{
    public interface IExModUnitInfo
    {
        Version Version { get; set; }
        char[] BarCode { get; set; }
    }
}

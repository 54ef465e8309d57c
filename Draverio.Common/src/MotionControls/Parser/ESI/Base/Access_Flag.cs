/*
 * Serializable access rights: read-only 0, read-write 1, write-only 2; ReadWrite aliases RW, so
 * both names parse to 1.
 */
using System;

namespace Draverio.Common.MotionControls.Parser.ESI.Base
{
#pragma warning disable CS1591
    [Serializable]
    public enum Access_Flag
    {
        RO = 0,
        RW = 1,
        ReadWrite = RW,
        WO = 2
    }
#pragma warning restore
}

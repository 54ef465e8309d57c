/*
 * Serializable category codes O, M and C, numbered 0, 1 and 2.
 */
using System;

namespace Draverio.Common.MotionControls.Parser.ESI.Base
{
#pragma warning disable CS1591
    [Serializable]
    public enum Category_Flag
    {
        O = 0,
        M = 1,
        C = 2
    }
#pragma warning restore
}

using System;

namespace Draverio.Common.CAD.Shapes
{
    /// <summary>
    /// CADの図形の断片フラグを表す列挙型です。
    /// </summary>
    [Flags]
    public enum Enum_CADPointFragmentFlag
    {
        /// <summary>
        /// なし。
        /// </summary>
        None = 0x00,
        /// <summary>
        /// 二行一組。
        /// </summary>
        LinePair = 0x01,
        /// <summary>
        /// 閉じるか。
        /// </summary>
        Closed = 0x02,
        /// <summary>
        /// X増加。
        /// </summary>
        IncreasedX = 0x04,
        /// <summary>
        /// X減少。
        /// </summary>
        DecreasedX = 0x08,
        /// <summary>
        /// Y増加。
        /// </summary>
        IncreasedY = 0x10,
        /// <summary>
        /// Y減少。
        /// </summary>
        DecreasedY = 0x20,
        FORWARD = 0x40,
        BACKWARD = 0x80,
        LOOPFORWARD = 0x100,
        LOOPBACKWARD = 0x200,
        Figure = 0x400,
        GL_DRAWCODE_LINE_STRIP = 0x800,
    }
}

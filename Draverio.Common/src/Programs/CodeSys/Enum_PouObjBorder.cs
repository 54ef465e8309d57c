using System;

namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// POU-STの縁取りを指定するための定義
    /// </summary>
	[Flags]
    public enum Enum_PouObjBorder
    {
        /// <summary>縁取りがはみ出ると困る要素が無い</summary>
        None = 0,
        /// <summary>左側に板を装飾する必要有</summary>
        Left = 1,
        /// <summary>右側に板を装飾する必要有</summary>
        Right = 2,
        /// <summary>上側に飾りを描く必要有</summary>
        Top = 4,
        /// <summary>下側に飾りを描く必要有</summary>
        Bottom = 8,
    }
}

/*
 * Wraps an Enum_LineType so it can be shown as localized text: ToString returns the resource
 * string for each of the five known members.
 */
using Draverio.Common.Properties;

namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs.Curves
{
    /// <summary>
    /// 类型
    /// </summary>
    public class LineType
    {
        private Enum_LineType e;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="_e">枚举</param>
        public LineType(Enum_LineType _e)
        {
            e = _e;
        }

        public Enum_LineType E
        {
            get { return e; }
        }

        public override string ToString()
        {
            switch (e)
            {
                case Enum_LineType.Line:
                    return Resources.TECAMLineType_Line;
                case Enum_LineType.Polygen2:
                    return Resources.TECAMLineType_Polygen2;
                case Enum_LineType.Polygen3:
                    return Resources.TECAMLineType_Polygen3;
                case Enum_LineType.Sin:
                    return Resources.TECAMLineType_Sin;
                case Enum_LineType.Exp:
                    return Resources.TECAMLineType_Exp;
            }

            // Any other value falls back to object's ToString, which returns the type's full name.
            return base.ToString();
        }

    }
}

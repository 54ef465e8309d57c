/*
 * Wraps the brush-type enum for display: ToString and Name return a label from the project
 * resources for solid, linear and radial types, and fall back to the type name for any other
 * value.
 */
namespace Draverio.Common.UI.Colors
{
    public class MBrushType
    {
        public MBrushType(Enum_MBrushType _e)
        {
            e = _e;
        }
        public Enum_MBrushType E => e;
        public string Name => ToString();
        public override string ToString()
        {
            switch (e)
            {
                case Enum_MBrushType.SolidColor: return Properties.Resources.MBrushType_SolidColor;
                case Enum_MBrushType.LinearGradient: return Properties.Resources.MBrushType_LinearGradient;
                case Enum_MBrushType.RadialGradient: return Properties.Resources.MBrushType_RadialGradient;
            }
            return base.ToString();
        }
        private Enum_MBrushType e;
    }
}

/*
 * Ruler style variant for line comments: the font is looked up under Enum_FontUsage.LadComment and
 * the colours under Enum_ColorUsage.LadView.
 */
using Draverio.Common;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.Fonts;

namespace Draverio.View.GXWorks3
{
    public class GXW3LadLineCommentVisualStyle : GXW3LadRulerVisualStyle
    {
        protected override FontUnit GetFont(Enum_FontStatus status)
        {
            return App.FS[Enum_FontUsage.LadComment, status];
        }

        protected override ColorUnit GetColor(Enum_ColorStatus status)
        {
            return App.RS[Enum_ColorUsage.LadView, status];
        }
    }
}

/*
 * Models a text-bearing rectangle whose width in grid units follows the rendered size of its text;
 * subclasses adjust the minimum width and margins through the virtual properties.
 */
namespace Draverio.View.GXWorks3.FBDs.Core
{
    using Draverio.Common.UI.Fonts;
    using Draverio.View.GXWorks3.FBDs.View;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    public class GXW3FbdRectIncludeText : GXW3FbdRectObject
    {
        #region Private Value

        protected string text = string.Empty;

        #endregion

        #region Various Property

        public string Text
        {
            get => text;
            set
            {
                // Setting the text does not change Width; Resize has to be called afterwards.
                text = value;
                IvProp("Text");
            }
        }

        public virtual int MinUnitWidth => 5;

        public virtual double LeftMargin => 8;

        public virtual double RightMargin => 8;

        #endregion

        #region General Method

        public override IEnumerable<GXW3FbdPointEx> GetConnectablePoints()
        {
            // Wires attach at the column just left of the rectangle and at its last column, both
            // on the top row Y.
            yield return new GXW3FbdPointEx(X - 1, Y, false);
            yield return new GXW3FbdPointEx(X + Width - 1, Y, false);
        }

        public override void Resize()
        {
            var font = Draverio.Common.App.FS[Enum_FontUsage.FbdUnit, Enum_FontStatus.Default];
            var font_size = font.FontSize * GXW3FbdView.Scale;
            var ftext = WPFExtends.GetFormattedText(text, font.Typeface,
                font_size, font.Foreground);
            // The measured text width plus both margins is divided by UnitWidth and truncated,
            // with MinUnitWidth as the floor: a measured 84 plus 16 over a unit width of 20 gives
            // 5.
            Width = Math.Max(MinUnitWidth, (int)((ftext.Width + LeftMargin + RightMargin)
                / GXW3FbdView.UnitWidth));
        }

        #endregion
    }
}

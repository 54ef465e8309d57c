/*
 * Represents a text-bearing rectangle with its own sizing. Because it derives straight from
 * GXW3FbdRectObject, it repeats the connection points of GXW3FbdRectIncludeText but uses a fixed
 * minimum width and padding.
 */
namespace Draverio.View.GXWorks3.FBDs.Core.Objects
{
    using Draverio.Common.UI.Fonts;
    using Draverio.View.GXWorks3.FBDs.View;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// コネクタ
    /// </summary>
    public class GXW3FbdConnector : GXW3FbdRectObject
    {
        #region Private Value

        private string text = string.Empty;

        #endregion

        #region Various Property

        public string Text
        {
            get => text;
            set
            {
                text = value;
                IvProp("Text");
            }
        }

        #endregion

        #region General Method

        public override IEnumerable<GXW3FbdPointEx> GetConnectablePoints()
        {
            yield return new GXW3FbdPointEx(X - 1, Y, false);
            yield return new GXW3FbdPointEx(X + Width - 1, Y, false);
        }

        public override void Resize()
        {
            var font = Draverio.Common.App.FS[Enum_FontUsage.FbdUnit, Enum_FontStatus.Default];
            var font_size = font.FontSize * GXW3FbdView.Scale;
            var ftext = WPFExtends.GetFormattedText(text, font.Typeface,
                font_size, font.Foreground);
            // Width is the measured text plus 8 of padding, divided by UnitWidth and truncated,
            // but at least 5: a measured 92 over a unit width of 20 gives 100 / 20 = 5.
            Width = Math.Max(5, (int)((ftext.Width + 8) / GXW3FbdView.UnitWidth));
        }

        #endregion
    }
}

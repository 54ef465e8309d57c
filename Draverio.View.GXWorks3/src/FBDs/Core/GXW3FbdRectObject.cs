/*
 * Gives an element a rectangle in grid cells and derives its occupied cells from it. Each setter
 * raises a notification but does not update GXW3FbdCore, so moving a placed element needs Remove
 * before the change and Add after it.
 */
namespace Draverio.View.GXWorks3.FBDs.Core
{
    using System.Collections.Generic;

    /// <summary>
    /// 四角を持っているオブジェクト
    /// </summary>
    public abstract class GXW3FbdRectObject : GXW3FbdObject
    {
        #region Private Value

        private int x;
        private int y;
        private int width;
        private int height;

        #endregion

        #region Various Property

        public int X
        {
            get => x;
            set
            {
                x = value;
                IvProp("X");
            }
        }

        public int Y
        {
            get => y;
            set
            {
                y = value;
                IvProp("Y");
            }
        }

        public int Width
        {
            get => width;
            set
            {
                width = value;
                IvProp("Width");
            }
        }

        public int Height
        {
            get => height;
            set
            {
                height = value;
                IvProp("Height");
            }
        }

        #endregion

        #region General Method

        public override IEnumerable<GXW3FbdPointEx> GetOccupiedPoints()
        {
            // Yields every cell of the rectangle column by column, all as horizontal slots: X = 2,
            // Y = 3, Width = 2, Height = 1 gives (2, 3) and (3, 3). A width or height of zero or
            // less yields nothing.
            for (int _x = x; _x < x + width; _x++)
                for (int _y = y; _y < y + height; _y++)
                    yield return new GXW3FbdPointEx(_x, _y, false);
        }

        /// <summary>
        /// Not a route, so Route's vertical steps cannot pass through it, and GetNonRoutesOfPoints
        /// reports it.
        /// </summary>
        public override bool IsRoute()
        {
            return false;
        }

        public abstract void Resize();

        #endregion
    }
}

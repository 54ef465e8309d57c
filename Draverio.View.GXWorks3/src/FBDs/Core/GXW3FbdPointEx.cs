/*
 * Names one grid cell plus the flag that makes GXW3FbdCore.Add and Remove use the vertical slot
 * instead of the horizontal one.
 */
namespace Draverio.View.GXWorks3.FBDs.Core
{
    /// <summary>
    /// 細かいポイント
    /// </summary>
    public struct GXW3FbdPointEx
    {
        private int x;
        private int y;
        /// <summary>
        /// Because this is a mutable struct, setting X, Y or IsVertical changes only the copy it is
        /// called on.
        /// </summary>
        private bool isvertical;

        public GXW3FbdPointEx(int _x, int _y, bool _isvertical)
        {
            x = _x;
            y = _y;
            isvertical = _isvertical;
        }

        public int X
        {
            get => x;
            set => x = value;
        }

        public int Y
        {
            get => y;
            set => y = value;
        }

        public bool IsVertical
        {
            get => isvertical;
            set => isvertical = value;
        }
    }
}

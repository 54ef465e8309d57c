/*
 * Stores one square chunk of the diagram grid as two arrays of object references, one for
 * horizontal and one for vertical slots, plus a count of occupied slots. GXW3FbdCore turns global
 * cell coordinates into a chunk and local coordinates before calling in. Out-of-range local
 * coordinates read as null, and writes to them are ignored.
 */
namespace Draverio.View.GXWorks3.FBDs.Core
{
    using Draverio.View.GXWorks3.FBDs.Core.Objects;

    /// <summary>
    /// プログラムによって占められたブロック情報のひかえ
    /// </summary>
    public class GXW3FbdProgramBlock
    {
        #region Private Value

        /// <summary>
        /// 一回のブロックの大きさ
        /// </summary>
        public static int BlockSize = 256;

        /// <summary>
        /// Both arrays are sized from BlockSize when the chunk is constructed and are indexed [y,
        /// x], row first.
        /// </summary>
        private GXW3FbdObject[,] items = new GXW3FbdObject[BlockSize, BlockSize];
        private GXW3FbdObject[,] vlines = new GXW3FbdObject[BlockSize, BlockSize];
        /// <summary>
        /// Occupied slots across both arrays together; the resize methods in GXW3FbdCore skip
        /// chunks where this is zero.
        /// </summary>
        private int count = 0;

        #endregion

        #region Various Property

        /// <summary>
        /// 入力欄の要素数
        /// </summary>
        public int Count => count;

        #endregion

        #region General Method

        /// <summary>
        /// ヨコ棒を得る
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public GXW3FbdObject GetU(int x, int y)
        {
            if (y < 0) return null;
            // GetLength(0) is the row count, so y is checked against it and x against
            // GetLength(1).
            if (y >= items.GetLength(0)) return null;
            if (x < 0) return null;
            if (x >= items.GetLength(1)) return null;
            return items[y, x];
        }

        /// <summary>
        /// タテ棒を得る
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public GXW3FbdObject GetV(int x, int y)
        {
            if (y < 0) return null;
            if (y >= vlines.GetLength(0)) return null;
            if (x < 0) return null;
            if (x >= vlines.GetLength(1)) return null;
            return vlines[y, x];
        }

        /// <summary>
        /// ヨコ棒を置く
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="obj"></param>
        public void SetU(int x, int y, GXW3FbdObject obj)
        {
            if (y < 0) return;
            if (y >= items.GetLength(0)) return;
            if (x < 0) return;
            if (x >= items.GetLength(1)) return;
            // Decrementing for an old entry and incrementing for a new one keeps count exact:
            // replacing one object with another leaves it unchanged, storing null over an object
            // lowers it by one, and null over null does nothing.
            if (items[y, x] != null) count--;
            items[y, x] = obj;
            if (items[y, x] != null) count++;
        }

        /// <summary>
        /// タテ棒を置く
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="obj"></param>
        public void SetV(int x, int y, GXW3FbdObject obj)
        {
            if (y < 0) return;
            if (y >= vlines.GetLength(0)) return;
            if (x < 0) return;
            if (x >= vlines.GetLength(1)) return;
            if (vlines[y, x] != null) count--;
            vlines[y, x] = obj;
            if (vlines[y, x] != null) count++;
        }

        #endregion
    }
}

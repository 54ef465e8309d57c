/*
 * Holds what GXW3FbdCore.GetRouteContext learns about one wire: the route, the non-route elements
 * at its start and end, and where each end sits relative to that element's top-left cell. All
 * members are plain get/set storage with no change notification.
 */
namespace Draverio.View.GXWorks3.FBDs.Core
{
    using Draverio.View.GXWorks3.FBDs.Core.Objects;

    /// <summary>
    /// 配線コンテキスト
    /// </summary>
    public class GXW3FbdRouteCtx
    {
        private GXW3FbdRoute route;
        private GXW3FbdObject source;
        private GXW3FbdObject target;
        /// <summary>
        /// SX and SY are route.X0 and route.Y0 minus the source rectangle's X and Y; they stay 0
        /// when the source is null or not a rectangle object.
        /// </summary>
        private int sx;
        private int sy;
        /// <summary>
        /// TX and TY work the same way for the end point and the target.
        /// </summary>
        private int tx;
        private int ty;
        
        /// <summary>
        /// 経路
        /// </summary>
        public GXW3FbdRoute Route
        {
            get => route;
            set => route = value;
        }
        
        /// <summary>
        /// 出力先
        /// </summary>
        public GXW3FbdObject Source
        {
            get => source;
            set => source = value;
        }
        
        /// <summary>
        /// 入力先
        /// </summary>
        public GXW3FbdObject Target
        {
            get => target;
            set => target = value;
        }

        /// <summary>
        /// 出力端子の相対位置(X)
        /// </summary>
        public int SX
        {
            get => sx;
            set => sx = value;
        }

        /// <summary>
        /// 出力端子の相対位置(Y)
        /// </summary>
        public int SY
        {
            get => sy;
            set => sy = value;
        }

        /// <summary>
        /// 入力端子の相対位置(X)
        /// </summary>
        public int TX
        {
            get => tx;
            set => tx = value;
        }

        /// <summary>
        /// 入力端子の相対位置(Y)
        /// </summary>
        public int TY
        {
            get => ty;
            set => ty = value;
        }
    }
}

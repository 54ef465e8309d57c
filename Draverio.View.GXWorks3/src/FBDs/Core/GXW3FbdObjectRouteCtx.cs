/*
 * Collects, for one element, the route contexts that GXW3FbdCore.GetObjectRouteContext finds at
 * its connection points: routes starting at the element go to RouteFroms, and routes ending there
 * go to RouteTos.
 */
namespace Draverio.View.GXWorks3.FBDs.Core
{
    using Draverio.View.GXWorks3.FBDs.Core.Objects;
    using System.Collections.Generic;

    /// <summary>
    /// 図般コンテキスト
    /// </summary>
    public class GXW3FbdObjectRouteCtx
    {
        private GXW3FbdObject obj;
        /// <summary>
        /// Both lists are handed out as IList without copying, so callers can add to or clear them
        /// directly.
        /// </summary>
        private List<GXW3FbdRouteCtx> routefroms = new List<GXW3FbdRouteCtx>();
        private List<GXW3FbdRouteCtx> routetos = new List<GXW3FbdRouteCtx>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_object"></param>
        public GXW3FbdObjectRouteCtx(GXW3FbdObject _object)
        {
            obj = _object;
        }

        /// <summary>
        /// 図般
        /// </summary>
        public GXW3FbdObject Object => obj;

        /// <summary>
        /// 配線入力
        /// </summary>
        public IList<GXW3FbdRouteCtx> RouteFroms => routefroms;

        /// <summary>
        /// 配線出力
        /// </summary>
        public IList<GXW3FbdRouteCtx> RouteTos => routetos;
    }
}

namespace Draverio.Common.CAD
{
    /// <summary>
    /// CADの全域モードを表す列挙型です。
    /// </summary>
    public enum CADGlobalMode
    {
        /// <summary>
        /// 全域モードは存在しません。
        /// </summary>
        Normal,
        /// <summary>
        /// CADの全域は物体の制作ック中です。
        /// </summary>
        Create,
        /// <summary>
        /// CADの全域は物体の選択ック中です。
        /// </summary>
        Select,
        /// <summary>
        /// CADは操作モト中（Create, Select以外）です。
        /// </summary>
        Operation,
        /// <summary>
        /// CADは操作モト中（Move）です。
        /// </summary>
        Move,
        /// <summary>
        /// CADは操作モト中（Route, RouteSelecting, RouteHandle, RouteDone）です。
        /// </summary>
        RoutePreview,
        /// <summary>
        /// CADの操作モト中（RouteSelecting）です。
        /// </summary>
        RouteSelecting,
        /// <summary>
        /// CADの操作モト中（RouteHandle）です。
        /// </summary>
        RouteHandle,
        /// <summary>
        /// CADの操作モト中（RouteDone）です。
        /// </summary>
        RouteDone,
    }
}

using Draverio.Common.Comm;

namespace Draverio.Common.Collection
{
    /// <summary>
    /// オブジェクト管理機能が提供する事件です。
    /// </summary>
    /// <typeparam name="T">オブジェクト管理機能の型。</typeparam>
    public delegate void ObjectHeapEventHandler<T>(object sender, ObjectHeapEventArgs<T> e);
}

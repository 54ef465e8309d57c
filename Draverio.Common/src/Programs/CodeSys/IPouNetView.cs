namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// POU-STのネットワーク上にあるオブジェクトである。
    /// SoftwareDeviceが編集中である事を表すオブジェクトでもある。
    /// 編集中を示すオブジェクトが無い時SoftwareDeviceは非編集中の姿である。
    /// </summary>
    public interface IPouNetView
    {
        /// <summary>
        /// 内部データから図面データを構築する。
        /// </summary>
        void Reset();

        /// <summary>
        /// ブロック等に対応するIMViewObjectを作り出す。
        /// </summary>
        IPouViewObject CreateViewObject(IPouObj obj);
    }
}

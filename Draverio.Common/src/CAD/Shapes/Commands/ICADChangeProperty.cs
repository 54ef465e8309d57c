namespace Draverio.Common.CAD.Shapes.Commands
{
    /// <summary>
    /// CADの線情報変更コマンドの機能を提供するインターフェースです。
    /// </summary>
    public interface ICADChangeProperty : ICADCommand
    {
        /// <summary>
        /// 種類を取得します。
        /// </summary>
        Enum_CADChangeProperty E { get; }

        /// <summary>
        /// 対象物を取得します。
        /// </summary>
        ICADObject Target { get; }

        /// <summary>
        /// プロパティ名称を取得します。
        /// </summary>
        string Name { get; }

        /// <summary>
        /// 変更前の値を取得します。
        /// </summary>
        /// <returns>変更前の値。</returns>
        object GetValue();

        /// <summary>
        /// 変更先の物体を取得して、変更前の値を取得します。
        /// </summary>
        /// <param name="other">変更先の物体。</param>
        /// <returns>変更前の値。</returns>
        object GetValue(ICADObject other);

        /// <summary>
        /// 変更後の値を設定します。
        /// </summary>
        /// <param name="value">変更後の値。</param>
        void SetValue(object value);

        /// <summary>
        /// 変更先の物体を取得して、変更後の値を設定します。
        /// </summary>
        /// <param name="other">変更先の物体。</param>
        /// <param name="value">変更後の値。</param>
        void SetValue(ICADObject other, object value);
    }
}

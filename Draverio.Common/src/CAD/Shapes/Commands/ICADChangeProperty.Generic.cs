namespace Draverio.Common.CAD.Shapes.Commands
{
    /// <summary>
    /// CADの線情報変更コマンドの機能を提供するインターフェースです。
    /// </summary>
    /// <typeparam name="T">変更対象の型。</typeparam>
    public interface ICADChangeProperty<T> : ICADChangeProperty
    {
        /// <summary>
        /// 変更前の値を取得します。
        /// </summary>
        T OldValue { get; }

        /// <summary>
        /// 変更後の値を取得し、または設定します。
        /// </summary>
        T NewValue { get; set; }
    }
}

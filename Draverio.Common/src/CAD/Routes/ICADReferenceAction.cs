using System.ComponentModel;

namespace Draverio.Common.CAD.Routes
{
    /// <summary>
    /// CADのルート経路の参照動作の機能を提供するインターフェースです。
    /// </summary>
    public interface ICADReferenceAction : ICADSingleAction, ICADManuAction, INotifyPropertyChanged
    {
        /// <summary>
        /// 参照情報を取得し、または設定します。
        /// </summary>
        ICADManuAction Reference { get; set; }
    }
}

using System.ComponentModel;
using System.Windows.Markup;

namespace Draverio.Common.CAD.Routes
{
    /// <summary>
    /// CADのルート経路の独自動作の機能を提供するインターフェースです。
    /// </summary>
    public interface ICADCustomAction : ICADSingleAction, ICADManuAction, INotifyPropertyChanged
    {
        /// <summary>
        /// プログラム内容を取得し、または設定します。
        /// </summary>
        string Code { get; set; }
    }

}

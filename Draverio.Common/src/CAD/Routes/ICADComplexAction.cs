using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.CAD.Routes
{
    /// <summary>
    /// CADのルート経路の複合動作の機能を提供するインターフェースです。
    /// </summary>
    public interface ICADComplexAction : ICADManuAction, INotifyPropertyChanged
    {
        /// <summary>
        /// 名前を取得し、または設定します。
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// 手動動作を格納するリストを取得します。
        /// </summary>
        IList<ICADManuAction> Actions { get; }
    }

}

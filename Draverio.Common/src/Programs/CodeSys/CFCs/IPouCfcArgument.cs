using System.ComponentModel;
using System.Windows;
using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Common.Programs.CodeSys.CFCs
{
    /// <summary>
    /// Rectoabgleに付随する入出力を表す
    /// </summary>
    public interface IPouCfcArgument : IPouCfcObject, INotifyPropertyChanged
    {
        /// <summary>親のオブジェクトを得る。</summary>
        IPouCfcObject Parent { get; }

        /// <summary>入出力欄に付したテキストを得る。</summary>
        string Name { get; }

        /// <summary>入出力のルート先</summary>

        IPouCfcRoute Route { get; set; }

        /// <summary>この入力は入力か</summary>
        bool IsInput { get; set; }

        /// <summary>この入力は出力か</summary>
        bool IsOutput { get; set; }

        /// <summary>
        /// Textの指す変数
        /// </summary>
        ICsVar Variable { get; set; }
    }
}

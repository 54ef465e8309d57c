using System.ComponentModel;
using Draverio.Common.Collection;

namespace Draverio.Common.Programs.CodeSys.CFCs
{
    /// <summary>
    /// SEL命令
    /// 返値以外の引数データは入力routeの解、返値は出力routeへ出力する
    /// </summary>
    public interface IPouCfcSelector : IPouCfcObject, INotifyPropertyChanged, IQList<IPouCfcArgument>
    {
        /// <summary>構成要素の名前</summary>
        string Name { get; set; }

        /// <summary>返値の型</summary>
        IPou DataType { get; set; }
    }
}

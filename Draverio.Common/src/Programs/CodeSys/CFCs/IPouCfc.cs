using System.Collections.Generic;
using System.Windows;

namespace Draverio.Common.Programs.CodeSys.CFCs
{
    /// <summary>
    /// CFCのカーソルを表す
    /// </summary>
    public interface IPouCfc
    {
        /// <summary>親のPouを得る。</summary>
        IPou Parent { get; }

        /// <summary>Pouの位置使用最大x</summary>
        int Width { get; }

        /// <summary>Pouの位置使用最大y</summary>
        int Height { get; }

        /// <summary>選択状態を表すカーソル</summary>
        IPouCfcCaret Caret { get; }

        /// <summary>左上のセルを0,0と見なして、その位置にオブジェクトがあれば得る</summary>
        IPouCfcObject GetO(int x, int y);

        /// <summary>x位置は仮に切り替える。左上のセルを0,0と見なして、その位置にRouteがあれば得る</summary>
        IPouCfcObject GetH(int x, int y);

        /// <summary>y位置は仮に切り替える。左上のセルを0,0と見なして、その位置にRouteがあれば得る</summary>
        IPouCfcObject GetV(int x, int y);

        /// <summary>左上のセルを0,0と見なして、その位置に引数があれば得る</summary>
        IPouCfcArgument GetA(int x, int y);

        /// <summary>全てのオブジェクトを得る</summary>
        IEnumerable<IPouCfcObject> GetAll();

        /// <summary>param判定を行う</summary>
        bool AcceptPlace(IPouCfcObject obj, int level);
    }
}

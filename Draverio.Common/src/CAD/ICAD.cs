using Draverio.Common.CAD.IO;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.UI;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using ICADObjects = System.Collections.Generic.IEnumerable<Draverio.Common.CAD.Shapes.ICADObject>;
using ICADObjectList = System.Collections.Generic.IList<Draverio.Common.CAD.Shapes.ICADObject>;
using ICADChangeProperties = System.Collections.Generic.IEnumerable<Draverio.Common.CAD.Shapes.Commands.ICADChangeProperty>;
using ICADMouseActions = System.Collections.Generic.IEnumerable<Draverio.Common.CAD.Shapes.Commands.ICADMouseAction>;
using ICADLayers = System.Collections.Generic.IEnumerable<Draverio.Common.CAD.ICADLayer>;
using ICADEventHandler = System.EventHandler;

namespace Draverio.Common.CAD
{
    /// <summary>
    /// CADの機能を提供するインターフェースです。
    /// </summary>
    public interface ICAD : INotifyPropertyChanged
    {
        /// <summary>
        /// ファイルの名前。
        /// </summary>
        string Filename { get; set; }

        /// <summary>
        /// CADに含まれるオブジェクトリストを取得します。
        /// </summary>
        ICADObjects Objects { get; }

        /// <summary>
        /// CADのレイヤー情報を取得します。
        /// </summary>
        ICADLayers Layers { get; }

        /// <summary>
        /// 編集中のレイヤーを取得します。
        /// </summary>
        ICADLayer LayerOnEditor { get; }

        /// <summary>
        /// CADの付属情報を取得し、または設定します。
        /// </summary>
        ICADArgument Argument { get; set; }

        /// <summary>
        /// 修正状態を取得し、または設定します。
        /// </summary>
        bool IsModified { get; set; }

        /// <summary>
        /// 独立状態を取得し、または設定します。
        /// </summary>
        bool Independent { get; set; }

        /// <summary>
        /// 指定のリーダーからデータを読み込みます。
        /// </summary>
        /// <param name="reader">リーダー。</param>
        void Load(ICADReader reader);

        /// <summary>
        /// 指定のライターに向かってデータを書き込みます。
        /// </summary>
        /// <param name="writer">ライター。</param>
        void Save(ICADWriter writer);

        /// <summary>
        ///  指定のコマンドを実行可能か取得します。
        /// </summary>
        /// <param name="cmd">コマンド。</param>
        /// <returns>実行可能か。</returns>
        bool CanExecute(IMCommand cmd);

        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        /// <param name="cmd">コマンド。</param>
        void Execute(IMCommand cmd);

        /// <summary>
        /// 指定の物体が含まれるか判定します。
        /// </summary>
        /// <param name="obj">物体。</param>
        /// <returns>含まれるか。</returns>
        bool Contains(ICADObject obj);

        /// <summary>
        /// 指定の物体を追加します。
        /// </summary>
        /// <param name="obj">物体。</param>
        void AddObject(ICADObject obj);

        /// <summary>
        /// 指定の物体を排除します。
        /// </summary>
        /// <param name="obj">物体。</param>
        void RemoveObject(ICADObject obj);

        /// <summary>
        /// 指定の物体リストを追加します。
        /// </summary>
        /// <param name="objs">物体リスト。</param>
        void AddObjects(ICADObjects objs);

        /// <summary>
        /// 指定の物体リストを排除します。
        /// </summary>
        /// <param name="objs">物体リスト。</param>
        void RemoveObjects(ICADObjects objs);

        /// <summary>
        /// 全情報を清掃します。
        /// </summary>
        void ClearObjects();

        /// <summary>
        /// 指定の物体を指定のレイヤーに投げます。
        /// </summary>
        /// <param name="obj">物体。</param>
        /// <param name="layer">レイヤー。</param>
        void AttachLayer(ICADObject obj, ICADLayer layer);

        /// <summary>
        /// スタックを再設定します。
        /// </summary>
        void StackReset();

        /// <summary>
        /// スタックの開始を宣言します。
        /// </summary>
        void StackBegin();

        /// <summary>
        /// スタックの終末を宣言します。
        /// </summary>
        void StackEnd();

        /// <summary>
        /// 指定の量のスタックを結合します。
        /// </summary>
        /// <param name="count">結合量。</param>
        void StackCombine(int count);

        /// <summary>
        /// 指定の回数だけ元に戻します。
        /// </summary>
        /// <param name="time">回数。</param>
        void StackUndo(int time);

        /// <summary>
        /// 指定の回数だけ再実行を促します。
        /// </summary>
        /// <param name="time">回数。</param>
        void StackRedo(int time);

        /// <summary>
        /// 再実行スタックを清掃します。
        /// </summary>
        void StackRedoClear();

        /// <summary>
        /// 指定のコマンドを実行します。
        /// </summary>
        /// <param name="cmd">コマンド。</param>
        void StackExecute(ICADCommand cmd);

        /// <summary>
        /// 指定の物体を追加する操作をスタックに加えます。
        /// </summary>
        /// <param name="obj">物体。</param>
        void StackAddObject(ICADObject obj);

        /// <summary>
        /// 指定の物体を排除する操作をスタックに加えます。
        /// </summary>
        /// <param name="obj">物体。</param>
        void StackRemoveObject(ICADObject obj);

        /// <summary>
        /// 指定の物体リストを追加する操作をスタックに加えます。
        /// </summary>
        /// <param name="objs">物体リスト。</param>
        void StackAddObjects(ICADObjects objs);

        /// <summary>
        /// 指定の物体リストを排除する操作をスタックに加えます。
        /// </summary>
        /// <param name="objs">物体リスト。</param>
        void StackRemoveObjects(ICADObjects objs);

        /// <summary>
        /// 指定の物体グループを変更する操作をスタックに加えます。
        /// </summary>
        /// <param name="trangroup">物体グループ。</param>
        void StackTransform(ICADTransformGroup trangroup);

        /// <summary>
        /// 指定の物体グループコレクションを変更する操作をスタックに加えます。
        /// </summary>
        /// <param name="trancolle">物体グループコレクション。</param>
        void StackTransform(ICADTransformGroupCollection trancolle);

        /// <summary>
        /// 指定の物体グループを直接反映する操作をスタックに加えます。
        /// </summary>
        /// <param name="trangroup">物体グループ。</param>
        void StackTransformDump(ICADTransformGroup trangroup);

        /// <summary>
        /// 指定の物体を指定のレイヤーに投げる操作をスタックに加えます。
        /// </summary>
        /// <param name="obj">物体。</param>
        /// <param name="layer">レイヤー。</param>
        void StackAttachLayer(ICADObject obj, ICADLayer layer);

        /// <summary>
        /// ルートの自動作成機能を実行し、その結果を返します。
        /// </summary>
        /// <returns>ルート。</returns>
        Routes.ICADRoute AutoSort();

        /// <summary>
        /// オブジェクトリストが変更されると送られてくる事件です。
        /// </summary>
        event NotifyCollectionChangedEventHandler ObjectsChanged;

        /// <summary>
        /// 物体ビルダーを取得します。
        /// </summary>
        /// <returns>物体ビルダー。</returns>
        ICADObjectBuilder GetObjectBuilder();

        /// <summary>
        /// 表示情報が無効になると送られてくる事件です。
        /// </summary>
        event ICADEventHandler ViewportInvalidated;

        /// <summary>
        /// 表示情報を無効化します。
        /// </summary>
        void IvViewport();
    }
}

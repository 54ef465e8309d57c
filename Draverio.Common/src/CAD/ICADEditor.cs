using Draverio.Common.CAD.Routes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.UI;
using System.Windows;

namespace Draverio.Common.CAD
{
    /// <summary>
    /// CAD編集機能を提供するインターフェースです。
    /// </summary>
    public interface ICADEditor
    {
        /// <summary>
        /// 操作するCAD本体を取得し、または設定します。
        /// </summary>
        ICAD Core { get; set; }

        /// <summary>
        /// 編集中のルートを取得し、または設定します。
        /// </summary>
        ICADRoute Route { get; set; }

        /// <summary>
        /// 編集中のレイヤーを取得し、または設定します。
        /// </summary>
        ICADLayer Layer { get; set; }

        /// <summary>
        /// ルート編集モードか取得します。
        /// </summary>
        bool IsRouteMode { get; }

        /// <summary>
        /// ルート選択モードか取得します。
        /// </summary>
        bool IsRouteSelectingMode { get; }

        /// <summary>
        /// ルート設定モードか取得します。
        /// </summary>
        bool IsRouteHandleMode { get; }

        /// <summary>
        /// 全域モードを取得します。
        /// </summary>
        CADGlobalMode GlobalMode { get; }

        /// <summary>
        /// 選択リストを取得します。
        /// </summary>
        ICADSelect Select { get; }

        /// <summary>
        /// 全域モードを無視します。
        /// </summary>
        void CancelGlobalMode();

        // editting

        /// <summary>
        /// 指定のコマンドを実行します。
        /// </summary>
        /// <param name="command">コマンド。</param>
        void StartEditing(IMCommand command);

        // selecting

        /// <summary>
        /// 選択モードに切替えます。
        /// </summary>
        void StartSelecting();

        // action

        /// <summary>
        /// 指定の動作を開始します。
        /// </summary>
        /// <param name="action">動作。</param>
        void StartAction(ICADMouseAction action);

        // route

        /// <summary>
        /// ルートを軌道コマンドに変換します。
        /// </summary>
        void Route2GCode();

        /// <summary>
        /// ルートをcsvファイルに変換します。
        /// </summary>
        void Route2Csv();

        /// <summary>
        /// ルートをSSDファイルに変換します。
        /// </summary>
        void Route2SSD();

        /// <summary>
        /// 始点を手動で選択するか判定します。
        /// </summary>
        /// <returns></returns>
        bool IsHandSelectingStartPoint();

        /// <summary>
        /// 全域モードが変更されると送られてくる事件です。
        /// </summary>
        event DependencyPropertyChangedEventHandler GlobalModeChanged;

        /// <summary>
        /// レイヤー管理画面を開きます。
        /// </summary>
        void OpenLayerManager();
    }

}

using System;
using System.Windows;
using System.ComponentModel;

using System.IO;
using Draverio.Common.Compile;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Collection;

namespace Draverio.Common.Programs.STLs
{
    /// <summary>
    /// STLの機能を表現するインタフェース
    /// </summary>
    public interface IStl : INotifyPropertyChanging , INotifyPropertyChanged , IDisposable , IQList<IStlNet>
    {
        /// <summary>
        /// 親プロジェクト
        /// </summary>
        IProject Parent { get ; set ; }

        /// <summary>
        /// LADへの参照
        /// </summary>
        ILad Lad { get ; set ; }

        /// <summary>
        /// FBDへの参照
        /// </summary>
        IFbd Fbd { get ; set ; }

        /// <summary>
        /// プログラムが編集されたか否か
        /// </summary>
        bool IsModified { get ; set ; }

        /// <summary>
        /// モデルが確定しているか否か
        /// </summary>
        bool IsAccepted { get ; set ; }

        /// <summary>
        /// プログラムの縦幅
        /// </summary>
        int Width { get ; set ; }

        /// <summary>
        /// プログラムの縦幅のスクロールバーの最小値
        /// </summary>
        int MinWidth { get ; set ; }

        /// <summary>
        /// プログラムの縦幅のスクロールバーの最大値
        /// </summary>
        int MaxWidth { get ; set ; }

        /// <summary>
        /// プログラムの横幅のスクロールバーの最小値
        /// </summary>
        int MinHeight { get ; set ; }

        /// <summary>
        /// プログラムの横幅のスクロールバーの最大値
        /// </summary>
        int MaxHeight { get ; set ; }

        /// <summary>
        /// 最終的なCに変換する
        /// </summary>
        /// <param name="filename">Cファイルの入出力先パス</param>
        void ToCFinal ( string filename ) ;

        /// <summary>
        /// シミュレーション用のCに変換する
        /// </summary>
        /// <param name="filename">Cファイルの入出力先パス</param>
        void ToCSimu ( string filename ) ;

        /// <summary>
        /// プログラムの中身から、ハッシュを生成する
        /// </summary>
        /// <param name="data">ハッシュの生成対象</param>
        void GetCycledHash ( byte [ ] data ) ;

    }

    /// <summary>
    /// Checks the program it exposes through Stl; the meaning of the returned flag is set by the
    /// implementation, and the checker must be disposed when no longer needed.
    /// </summary>
    public interface IStlChecker : IDisposable
    {
        IStl Stl { get ; }

        bool Check ( ) ;
    }

    /// <summary>
    /// State of a unit being dragged in the editor, tied to both the unit and the network it
    /// belongs to.
    /// </summary>
    public interface IStlDraggingObject
    {
        IStlUnit Unit { get ; set ; }
        IStlNet Net { get ; set ; }

        int X { get ; set ; }
        int Y { get ; set ; }

        /// <summary>
        /// DashTick counts toward DashTickMax; which values it ranges over is up to the
        /// implementation.
        /// </summary>
        int DashTick { get ; set ; }
        int DashTickMax { get ; set ; }
    }

    public interface IStlError
    {
        Enum_IStlError E { get ; }

    }

    /// <summary>
    /// A network is an ordered list of units, so a unit's position in the list is what Insert and
    /// Replace refer to by id.
    /// </summary>
    public interface IStlNet : IQList<IStlUnit>
    {
        /// <summary>
        /// このネットワークを所有するSTL
        /// </summary>
        IStl Parent { get ; set ; }

        /// <summary>
        /// 対応するLADNET
        /// </summary>
        ILadNet LadNet { get ; set ; }

        /// <summary>
        /// 対応するFBDNET
        /// </summary>
        IFbdNet FbdNet { get ; set ; }

        /// <summary>
        /// このネットワークのID
        /// </summary>
        int ID { get ; set ; }

        /// <summary>
        /// モデルが変更されているか否か
        /// </summary>
        bool IsModified { get ; set ; }

        /// <summary>
        /// モデルが確定しているか否か
        /// </summary>
        bool IsAccepted { get ; set ; }

        /// <summary>
        /// UIにおけるこのネットワークの縦幅
        /// </summary>
        int Width { get ; set ; }

        /// <summary>
        /// UIにおけるこのネットワークの横幅
        /// </summary>
        int Height { get ; set ; }

        /// <summary>
        /// Records the kind of program this network was last held in, for use when converting
        /// between representations.
        /// </summary>
        Enum_ProgramType LastProgType { get ; set ; }

        /// <summary>
        /// ネットワーク上の起点以外のユニットを全て削除
        /// </summary>
        void Clear ( ) ;

        /// <summary>
        /// ネットワーク上のユニットの座標を最も左端に寄せる
        /// </summary>
        void Resize ( ) ;

        /// <summary>
        /// ネットワーク上のユニットの座標を最も左端に寄せる
        /// 同時にネットワークの幅と高さも指定する
        /// </summary>
        void Resize ( int _width , int _height ) ;

        /// <summary>
        /// このネットワークにユニットを追加する
        /// </summary>
        /// <param name="unit">追加するUnit</param>
        void Add ( IStlUnit unit ) ;

        /// <summary>
        /// このネットワークの指定したIDの位置にユニットを挿入する
        /// </summary>
        /// <param name="unit">挿入するUnit</param>
        /// <param name="id">挿入するIndex</param>
        void Insert ( IStlUnit unit , int id ) ;

        /// <summary>
        /// このネットワークからユニットを削除する
        /// </summary>
        /// <param name="unit">削除対象のユニット</param>
        void Remove ( IStlUnit unit ) ;

        /// <summary>
        /// 指定したユニットを削除して、指定したIDの位置に入れ直す
        /// </summary>
        /// <param name="unit">入れ替え対象</param>
        /// <param name="id">新しい位置</param>
        void Replace ( IStlUnit unit , int id ) ;

        /// <summary>
        /// 指定したIDをもつ行取得
        /// </summary>
        IStlRow GetRow ( int id ) ;

        /// <summary>
        /// プログラム上のユニットが全て失われた空っぽのネットワークか
        /// </summary>
        bool IsEmpty ( ) ;

        /// <summary>
        /// 使用中のスタック深さを再確認する
        /// </summary>
        void Rebuild ( ) ;

        /// <summary>
        /// Unitを作る
        /// </summary>
        IStlUnit CreateMapUnit ( Enum_IStlUnitType e ) ;
        
        /// <summary>
        /// Networkをコンテンツに保存
        /// </summary>
        /// <param name="bw">出力先</param>
        /// <param name="seemid">世代管理用ID</param>
        void Save ( BinaryWriter bw , int seemid ) ;
    }

    /// <summary>
    /// A row belongs to exactly one network, and its ID is read-only here, so a row cannot be moved
    /// to another network through this interface.
    /// </summary>
    public interface IStlRow
    {
        IStlNet Parent { get ; }

        int ID { get ; }

        double CommentHeight { get ; }

        /// <summary>
        /// Call after changes that affect the row's comment, so that CommentHeight is measured
        /// again.
        /// </summary>
        void InvalidateMeasure ( ) ;
    }

    /// <summary>
    /// One item found by a scan of an instruction-list program, locating a unit both by network and
    /// by position.
    /// </summary>
    public interface IStlScanItem
    {
        Enum_IStlScanItem E { get ; }
         
        IStl        Stl     { get ; }
        IStlNet     StlNet  { get ; }

        int X { get ; }
        int Y { get ; }

        int YI { get ; }
        int HI { get ; }

        IStlUnit Unit { get ; }
        int VI { get ; }

        /// <summary>
        /// Returns a separate item, so a caller can keep a result while the scan moves on.
        /// </summary>
        IStlScanItem Clone ( ) ;

        Size GetSize ( bool isout ) ;
        string GetText ( int id ) ;
        string GetZipText ( int id , int lv ) ;
        ILadVal GetLadVal ( int id ) ;
        Programs.Values.IValError GetError ( int id ) ;
    }


    /// <summary>
    /// A unit is a single instruction; its operands are the ILadVal entries of its own list, in
    /// order.
    /// </summary>
    public interface IStlUnit : INotifyPropertyChanging , INotifyPropertyChanged , IDisposable , IQList<ILadVal>
    {
        IStlNet Parent  { get ; set ; }
        ILadUnit LadUnit { get ; set ; }
        IFbdUnit FbdUnit { get ; set ; }
        IStlUnitType Type { get ; set ; }
        /// <summary>
        /// Comment lines an AI writes before and after the instruction.
        /// </summary>
        string AI_CommentHead { get ; set ; }
        string AI_CommentTail { get ; set ; }
        IStlError Error { get ; set ; }

        int ID { get ; set ; }
        
        /// <summary>
        /// StackIndex and StackPops record the logic stack depth used by this unit; IStlNet.Rebuild
        /// recomputes them.
        /// </summary>
        int StackIndex  { get ; set ; }
        int StackPops   { get ; set ; }
        /// <summary>
        /// BackLogic holds the logic type this unit takes on when joined back into an earlier
        /// branch.
        /// </summary>
        Enum_StlLogicType BackLogic { get ; set ; }

        double CommentHeight { get ; }

        // =============== PUBLIC ===============
        /// <summary>
        /// 前後の命令無視して、指定した挙動へ変換する
        /// </summary>
        /// <param name="logic">挙動</param>
        void ToLogic ( Enum_StlLogicType logic ) ;

        /// <summary>
        /// 最適化を行わないSimuの初期化時、自身のCGlobalContextを渡す
        /// </summary>
        void InitGtxSimu ( ICGlobalContext gtx ) ;

        /// <summary>
        /// 最適化が入るFinalの初期化時、自身のCGlobalContextを渡す
        /// </summary>
        void InitGtxFinal ( ICGlobalContext gtx ) ;

        /// <summary>
        /// 最適化を行わないSimuの初期化時、自身のCLocalContextを渡す
        /// </summary>
        void InitLtxSimu ( ICLocalContext ltx ) ;

        /// <summary>
        /// 最適化が入るFinalの初期化時、自身のCLocalContextを渡す
        /// </summary>
        void InitLtxFinal ( ICLocalContext ltx ) ;

        /// <summary>
        /// Cを生成する、最適化を行わない
        /// </summary>
        void ToCSimu ( ICCodeBuilder cb ) ;

        /// <summary>
        /// Cを生成する、最適化が入る
        /// </summary>
        void ToCFinal ( ICCodeBuilder cb ) ;

        /// <summary>
        /// Emits the reset code for this unit; it exists alongside ToCSimu and ToCFinal.
        /// </summary>
        void ToCReset ( ICCodeBuilder cb ) ;

        /// <summary>
        /// The clone is attached to the network passed in, not to the original's parent.
        /// </summary>
        IStlUnit Clone ( IStlNet _parent ) ;


        /// <summary>
        /// 相手のクローンが造られる前に、相手から実体化を求められた場合を対処する
        /// </summary>
        void Load ( IStlUnit that ) ;
    }


    /// <summary>
    /// Identifies which C form a unit type is generated with; Simu and Final may each use a
    /// different one.
    /// </summary>
    public interface IStlUnitCType
    {
        Enum_IStlUnitCType E { get ; }

    }

    /// <summary>
    /// Describes an instruction kind: its logic role and how it is written as C for simulation and
    /// for the final build.
    /// </summary>
    public interface IStlUnitType
    {
        Enum_IStlUnitType E { get ; }

        Enum_StlLogicType Logic { get ; }

        ILadUnitType LadType { get ; set ; }

        IStlUnitCType CTypeSimu { get ; set ; }
        IStlUnitCType CTypeFinal { get ; set ; }

        /// <summary>
        /// Name and OName are separate names for the same instruction kind.
        /// </summary>
        string Name { get ; }
        string OName { get ; }

    }

    /// <summary>
    /// Links an operand of a unit to its ladder value.
    /// </summary>
    public interface IStlVal
    {
        IStlUnit    Parent  { get ; set ; }
        ILadVal     LadVal  { get ; set ; }

        int ID { get ; set ; }
        int Text { get ; set ; }
    }
}

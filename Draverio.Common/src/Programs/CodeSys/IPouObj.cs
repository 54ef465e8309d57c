using System.ComponentModel;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.CodeSys.STs;

namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// 引数を持つオブジェクトの塊を表す。
    /// </summary>
    public interface IPouObj : INotifyPropertyChanged
    {
        /// <summary>
        /// 入力のPouObjの種別を得る。
        /// </summary>
        Enum_PouObj E { get; }

        /// <summary>このオブジェクトが設置されているネットワークを得る。</summary>
        IPouNet Network { get; }

        /// <summary>直近の非ArgのPouObjを得る。</summary>
        IPouObj Parent { get; }

        /// <summary>この中がどのPouProgStyleを使うか</summary>
        Enum_PouProgStyle ProgStyle { get; }

        /// <summary>
        /// Sfcを含む全ての構造を問わず保持できる図面データを得る
        /// </summary>
        IPouViewObject View { get; set; }

        /// <summary>底を150として作った高さを得る。</summary>
        int Level { get; }

        //鉄則 : From-Toは先頭の垂線の長さが変化することはない。
        /// <summary>0を加えると通常のLevelになる</summary>
        int FromToLevel { get; }

        /// <summary>代入の対象とする時型を指定する</summary>
        ICsDataType InputType { get; }

        /// <summary>OutputPortでの返値の型を得る</summary>
        ICsDataType OutputType { get; }

        /// <summary>代入の対象とする時値を指定する</summary>
        object InputValue { get; }

        /// <summary>値に対して演算をするモノである。
        /// 最上位の出力の返値の型を得る。</summary>
        object OutputValue { get; }

        /// <summary>ENの引数値</summary>
        bool EnBool { get; }

        /// <summary>ENOの引数値</summary>
        bool EnoBool { get; }

        // ###

        /// <summary>エラー位置などに出力する、解かりやすい文字列位置情報を得る。</summary>
        string ToLocationMessage();

        /// <summary>View状態をInvalidateする</summary>
        void InvalidateView();

        /// <summary>ディープコピーを生成する。異なる参照を返す。</summary>
        IPouObj DeepClone();

        /// <summary>ネットワーク上の直ぐ左にある図とくっつける。</summary>
        bool ConnectParentLeft();

        /// <summary>ネットワーク上の直ぐ右にある図とくっつける。</summary>
        bool ConnectParentRight();

        /// <summary>オンライン中に一回だけ呼び出しメソッド</summary>
        void InitializeMonitor();

        /// <summary>プログラム処理終了直後に一回だけ呼び出しメソッド</summary>
        void DisposeMonitor();

        /// <summary>monitor用の簡易取得メソッド</summary>
        int GetInt();

        /// <summary>monitor用の簡易取得メソッド</summary>
        long GetLong();

        /// <summary>monitor用の簡易取得メソッド</summary>
        float GetFloat();

        /// <summary>monitor用の簡易取得メソッド</summary>
        double GetDouble();

        /// <summary>monitor用の簡易取得メソッド</summary>
        string GetValueString();

        /// <summary>指定されたオブジェクトの左辺に接続する出力部分のオブジェクトを得る。</summary>
        IPouObj GetAttachLeft();

        /// <summary>指定されたオブジェクトの右辺に接続する入力部分のオブジェクトを得る。</summary>
        IPouObj GetAttachRight();
    }
}

using System;
namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// POUの種別を表す
    /// </summary>
    public enum Enum_Pou
    {
        /// <summary>プログラム</summary>
        Program,
        /// <summary>ファンクション</summary>
        Function,
        /// <summary>ファンクションブロック</summary>
        FunctionBlock,
        /// <summary>アクション</summary>
        Action,
        /// <summary>メソッド</summary>
        Method,
        /// <summary>プロパティ</summary>
        Property,
        /// <summary>ゲッター</summary>
        Getter,
        /// <summary>セッター</summary>
        Setter,
        /// <summary>変換操作</summary>
        Transform,
        /// <summary>構造体</summary>
        Struct,
        /// <summary>クラス</summary>
        Class,
        /// <summary>グローバル</summary>
        Global,
        /// <summary>インターフェース</summary>
        Interface,
        None,
        ProgNorm,
        Type,
        Enum,
        // Names 025 (CodeSys POU model) uses
        PROGRAM = Program, FUNC = Function, FB = FunctionBlock, FUNC_BLOCK = FunctionBlock, Function_Block = FunctionBlock,
        GlobalVariable = Global, GlobalVariables = Global,
    }
}

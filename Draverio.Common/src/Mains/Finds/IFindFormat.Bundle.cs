/*
 * Defines search patterns and matched spans. An IFindFormat extends IQList<IFindFormatItem> and
 * tests ladder, STL and FBD units or text at a position. It rewrites units and text using a second
 * IFindFormat as the replacement. Each item exposes unit types, a Bas index range and a double
 * value range, a Vzb range, an access type and an argument range, and tests or rewrites single
 * values and unit types. The segment interfaces mark a text span by Start and Count, and each
 * variant adds the object that holds the text.
 */
using System.Collections.Generic;

using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Mains.Finds
{
    // フォーマット本体
    public interface IFindFormat :
        IQList<IFindFormatItem>
    {
        Enum_FindFormat E { get; }
        string Text { get; }
        bool IsError { get; }
        bool TextOnly { get; set; }

        bool Assert( ILadUnit unit );
        bool Assert( Programs.STLs.IStlUnit unit );
        bool Assert( Programs.FBDs.IFbdUnit unit );
        /// <summary>
        /// The out count pairs with start to mark a span, in the same form as the start and count
        /// arguments that IFindTask.Report takes. AssertRegister also returns addr_offset, the
        /// value IFindRegisterInText exposes as AddressOffset.
        /// </summary>
        bool Assert( string text, int start, out int count );
        bool AssertRegister( string text, int start, out int text_count, out int addr_offset );

        /// <summary>
        /// Both Replace forms take the replacement format and return their result: an ILadUnitType
        /// for a unit, a string for text within a segment.
        /// </summary>
        ILadUnitType Replace( ILadUnit unit, IFindFormat replace, IList<string> args );
        string Replace( string text, IFindFormat replace, IFindTextSegment segment );
    }
    // フォーマットアイテム
    public interface IFindFormatItem
    {
        // 共通

        Enum_FindFormatItem E { get; }
        int ID { get; }
        string Text { get; }
        IList<object> Args { get; }
        bool IsAnyone { get; }
        bool IsError { get; }

        // Enum_ILadUnitType
        // Enum_IStlUnitType
        // Enum_IFbdUnitType

        Enum_ILadUnitType LadType { get; }
        Programs.STLs.Enum_IStlUnitType StlType { get; }
        Programs.FBDs.Enum_IFbdUnitType FbdType { get; }

        // IValInfo

        Enum_IValBaseType Bas { get; }

        /// <summary>
        /// Integer Start and End and double StartValue and EndValue are kept as separate pairs.
        /// </summary>
        int Start { get; }
        int End { get; }

        double StartValue { get; }
        double EndValue { get; }

        /// <summary>
        /// Vzb is paired with VzStart and VzEnd the same way Bas is paired with Start and End.
        /// </summary>
        Enum_IValBaseType Vzb { get; }

        int VzStart { get; }
        int VzEnd { get; }

        Enum_IValAccessType Access { get; }

        int ArgStart { get; }
        int ArgEnd { get; }
        
        // 関数

        bool Assert( ILadVal val );
        bool Assert( Programs.FBDs.IFbdVal val );
        bool Assert( ILadUnitType type );
        bool Assert( Programs.FBDs.IFbdUnitType type );
        bool Assert( Programs.STLs.IStlUnitType type );
        bool Assert( string text );
        bool Assert( string text, out int index, out int count );
        bool Assert( string text, int start, out int count );

        string GetText( ILadVal val );
        /// <summary>
        /// These overloads shift by an int or a double delta. GetTextToReplaceAddressOnly and the
        /// three-delta form take separate idxdelta, vzidelta and argdelta values.
        /// </summary>
        string GetText( ILadVal val, int valdelta );
        string GetText( ILadVal val, double valdelta );
        string GetTextToReplaceAddressOnly
                      ( ILadVal val, int idxdelta,
                                     int vzidelta );
        string GetText( ILadVal val, int idxdelta,
                                     int vzidelta,
                                     int argdelta );
        ILadUnitType Replace( ILadUnitType type );
        Programs.STLs.IStlUnitType Replace( Programs.STLs.IStlUnitType type );
        Programs.FBDs.IFbdUnitType Replace( Programs.FBDs.IFbdUnitType type );
        /// <summary>
        /// Takes the matching item of the replacement format and returns the rewritten text for the
        /// value.
        /// </summary>
        string Replace( ILadVal val, IFindFormatItem replace );
    }
    // 検索セグメント
    public interface IFindTextSegment
    {
        int Start { get; }
        int Count { get; }
    }
    // 検索セグメント：関数ブロック
    public interface IFindFuncBlockSegment : IFindTextSegment
    {
        Programs.FuncBlocks.IFuncBlock Fbk { get; }
    }
    // 検索セグメント：EtherCAT
    public interface IFindSTBSegment :
        IFindTextSegment
    {
        Programs.Ladders.ISTB STB { get; }
    }
    // 検索セグメント：構造体
    public interface IFindStSegment :
        IFindTextSegment
    {
        Programs.STs.ISt St { get; }
    }
    // 検索セグメント：M-CODE
    public interface IGProgramSegment :
        IFindTextSegment
    {
        MotionControls.GCode.IGProgram Program { get; }
    }
    // 検索セグメント：ユニット型テキスト
    public interface IUnitTypeTextSegment :
        IFindTextSegment
    {
        /// <summary>
        /// Unlike the other segments, whose extra members are read-only, UnitType and IsDescription
        /// are settable.
        /// </summary>
        ILadUnitType UnitType { get; set; }
        bool IsDescription { get; set; }
    }
    // アドレス表記カウントオフセット付き
    public interface IFindRegisterInText
    {
        /// <summary>
        /// IFindRegisterInText does not extend IFindTextSegment, so a type implements both when it
        /// offers an address offset together with a span.
        /// </summary>
        int AddressOffset { get; }
    }
}

/*
 * Declares the model for structured-text programs: ISt extends IStCore, which holds the Code
 * string, its ICodeTree, the registered objects and the errors, and adds block variables, change
 * notification and IBinaryObject storage. ISt2CCode builds C code from a core, an object or an
 * expression. Enum_StOper names the operators, with aliases for other spellings of the same
 * values. The remaining interfaces describe the objects code is made of, such as case statements,
 * classes, constants and data types.
 */
using System ;
using System.Collections.Generic ;
using SCore = System.Windows.Media ;
using System.ComponentModel ;
using Draverio.Common.Collection ;
using System.IO ;
using Draverio.Common.Programs.Ladders ;
using Draverio.Common.Programs.FuncBlocks.Trees ;
using Draverio.Common.Mains.Finds ;
using Draverio.Common.Programs.CodeSys ;
using Draverio.Common.Programs.FuncBlocks ;
using M = Draverio.Common.Mains.Monitor ;
using Draverio.Common.Programs.Values ;

namespace Draverio.Common.Programs.STs
{
    /// <summary>
    /// ISt inherits IStCore both directly and through IStCoreWithBlockVariables; C# merges these
    /// into one set of members, so an implementer supplies Code, Tree and the rest only once.
    /// </summary>
    public interface ISt : IStCore , IStCoreWithBlockVariables , INotifyPropertyChanged , INotifyPropertyChanging , IDisposable , System.IO.IBinaryObject
    {
        string          Name            { get ; set ; }
        string          FunctionName    { get ; set ; }
        string          Path            { get ; set ; }
        IStDataType     ReturnType      { get ;  }
        Enum_StProgramType ProgramType { get ; set ; }
        IProject Parent { get ; set ; }
        Draverio.Common.Programs.Ladders.ILad Lad { get ; set ; }
        /* View用情報 */
        bool            IsVisibled      { get ; set ; }


        ICodeTree CreateCodeTree(string code);
        void CreateDemo();
        /* Central */
        void Compile(IStCore core, IList<char> codelist);
        /* Object <-> Ex */
        void Regist(IStObject st_object, ILadUnit stb_unit);
        void Unregist(IStObject st_object);

        /// <summary>
        /// This overload takes the core the scheme is applied to, next to the one-argument
        /// ApplyFixingScheme that ISt also inherits from IStCore.
        /// </summary>
        void ApplyFixingScheme(IStFixingScheme scheme, IStCore core);

        void Find(IFindTask task, string code, object report_obj);
        void Replace(IReplaceTask task, List<IFindTextSegment> segs, string code, Action<string> todo);
        void HandleObject(IStObject st_object, Action<IStObject> _todo);
        ILadUnitType GetLadType(ILadUnitType origintype);
    }

    public interface ISt2CCode : IDisposable
    {
        void Build(IStCore st);
        void Build(IStObject obj);
        /// <summary>
        /// iscall is an out parameter, so each implementation must assign it before returning and
        /// the caller always receives a value.
        /// </summary>
        void Build(IStExpr expr, bool assignto, out bool iscall);
        void BuildAddress(IStExpr expr);
    }
    /// <summary>
    /// Members without an explicit value count up from None = 0, so Call is 1 and Add is 4.
    /// </summary>
    public enum Enum_StOper
    {
        None,

        Call,
        CallInput,
        CallOutput,

        Add,
        Sub,
        Mul,
        Div,
        Mod,

        Neg,
        Not,
        And,
        And_Then,
        Or,
        Or_Else,
        Xor,
        Eq,
        Ne,
        Gt,
        Lt,
        Ge,
        Le,

        Assign,
        Address,
        Instance,
        MemberOfArray,
        CombineArray,
        Member,

        Range,

        Shl,
        Shr,
        Rol,
        Ror,
        
        Sel,
        
        Min,
        Max,
        Limit,
        Mux,

        /// <summary>
        /// Dereference of a pointer (^)
        /// </summary>
        Deref,
        EqualsRef,
        NotEqualsRef,
        /// <summary>
        /// Bitwise not (~)
        /// </summary>
        Tilda,
        Pow,
        AssignPow,
        AssignLeft,
        AssignRight,
        AssignMod,
        Today,
        Next,
        SetTo,
        Append,
        In,
        Positive,
        VisitParameter,
        CalcComma,
        SimpleExpression,
        OP_QUESTION,
        /// <summary>
        /// A new implicit member belongs in this run, before the alias block; placed after MarkInit
        /// = SetTo it would take SetTo + 1, the value of Append.
        /// </summary>
        OP_ANDDEC,
        // 038
        Jump,
        // Names the 027 parser, checker and folder use for the operators above
        Plus = Add, OP_PLUS = Add,
        /// <summary>
        /// Enum.ToString on a value with several names is not guaranteed to return a particular
        /// one, so Sub may print as Minus or OP_MINUS.
        /// </summary>
        Minus = Sub, OP_MINUS = Sub,
        Times = Mul, OP_MULTI = Mul,
        Divide = Div, OP_DEVIDE = Div,
        OP_MOD = Mod,
        /// <summary>
        /// Negative, SubExpression and OP_NEGATIVE all equal Neg, so code cannot tell them apart
        /// and a switch may carry only one case label for that value.
        /// </summary>
        Negative = Neg, SubExpression = Neg, OP_NEGATIVE = Neg,
        BoolNot = Not,
        /// <summary>
        /// OP_AND maps to And_Then and OP_OR to Or_Else, while OP_BIT_AND, OP_BIT_OR and OP_BIT_XOR
        /// on the next line map to And, Or and Xor.
        /// </summary>
        AndThen = And_Then, OP_AND = And_Then,
        OrElse = Or_Else, OP_OR = Or_Else,
        OP_BIT_AND = And, OP_BIT_OR = Or, OP_BIT_XOR = Xor,
        Equ = Eq, EqualsValue = Eq, OP_EQUAL = Eq,
        NotEq = Ne, NtEqu = Ne, NotEqualsValue = Ne, OP_NOT_EQUAL = Ne,
        MoreThan = Gt, Gre = Gt, BigThan = Gt, OP_GRETHAN = Gt,
        LessThan = Lt, Lss = Lt, OP_LESSTHAN = Lt,
        MoreOrEq = Ge, GrE = Ge, BigEquals = Ge, OP_GREATEREQUAL = Ge,
        LessOrEq = Le, LsE = Le, OP_LEQUAL = Le,
        AddrOf = Address, ADR = Address,
        Part = Member, Ref = Member,
        Post = Deref, UpOrder = Deref, Pointer = Deref,
        MarkInit = SetTo,
    }
    public interface IStAddress : IStObject , INotifyPropertyChanged
    {
        string      Base        { get ; }
        int         Offset      { get ; }
        int         Bit         { get ; }
    }
    public interface IStBlockVariable : IDisposable
    {
        IStVariable         Core            { get ; }
        string              Name            { get ; }
        ILadArgVal          LadderArg       { get ; set ; }
        IStBlockVariable    Clone           ( ) ;
    }

    public interface IStCallInOut : IStObject , INotifyPropertyChanged
    {
        Enum_StCallInOut            E           { get ; set ; }
        IStObject                   In          { get ; set ; }
        IStObject                   Out         { get ; set ; }
    }
    /// <summary>
    /// A case statement is itself the list of its IStCaseOf branches, with EnterValue held
    /// alongside them.
    /// </summary>
    public interface IStCase : IStObject , INotifyPropertyChanged , IQList<IStCaseOf>
    {
        IStObject                   EnterValue  { get ; set ; }
    }
    /// <summary>
    /// Each branch is a list of IStObject and also exposes Conditions as a separate list, so its
    /// body and its conditions are two different collections.
    /// </summary>
    public interface IStCaseOf : IStObject , INotifyPropertyChanged , IQList<IStObject>
    {
        IList<IStObject>            Conditions  { get ; }
        bool                        IsElse      { get ; }
    }

    /// <summary>
    /// FB変数用のStObject
    /// </summary>
    public interface IStClass : IStObject , INotifyPropertyChanged
    {
        /// <summary>
        /// InheritedName and InheritedClass have their own setters; through this interface, setting
        /// one does not change the other.
        /// </summary>
        Enum_Pou                    ClassAttribute      { get ; set ; }
        IStName                     Name                { get ; set ; }
        IStName                     InheritedName       { get ; set ; }
        IStClass                    InheritedClass      { get ; set ; }
        IList<IStVariable>          Fields              { get ; }
        IList<IStMethod>            Methods             { get ; }
    }

    public interface IStConst : IStExpr , IStObject , INotifyPropertyChanged , IQList<IStExpr>
    {
        string              Text            { get ; set ; }
        int                 GetInt          ( ) ;
        long                GetLong         ( ) ;
        float               GetFloat        ( ) ;
        double              GetDouble       ( ) ;
        string              GetString       ( ) ;
    }

    public interface IStConstArray : IStExpr , IStObject , INotifyPropertyChanged , IQList<IStExpr>
    {
        IList<IStObject>    Elements        { get ; }
    }
    public interface IStControl : IStExpr , IStObject , INotifyPropertyChanged , IQList<IStExpr>
    {
        Enum_StControl      E               { get ; }
    }

    public interface IStCore
    {
        string                      Code                    { get ; set ; }
        bool                        IsCompiledValid         { get ; set ; }
        int                         CompiledTick            { get ; set ; }
        ICodeTree                   Tree                    { get ; set ; }
        IList<IStObject>            Objects                 { get ; }
        IList<IStError>             Errors                  { get ; }
        double                      HorizontalOffset        { get ; set ; }
        double                      VerticalOffset          { get ; set ; }
    
        ISt                         GetSt                   ( ) ;
        void                        IvChange                ( int _index , int _length , int _delta , IList<char> _charlist ) ;
        void                        ClearObjects            ( ) ;
        void                        RegistObjects           ( ) ;
        /// <summary>
        /// GetFixingSchemes yields IStFixingScheme values for one error, and each can be passed to
        /// ApplyFixingScheme here or to the ISt overload that also takes a core.
        /// </summary>
        IEnumerable<IStFixingScheme>GetFixingSchemes        ( IStError error ) ;
        void                        ApplyFixingScheme       ( IStFixingScheme scheme ) ;
        int                         CaretOffset             { get ; set ; }
        int                         CaretLength             { get ; set ; }
    }

    public interface IStCoreWithBlockVariables : IStCore
    {
        IList<IStBlockVariable>     BlockVariables          { get ; }
    }
    /// <summary>
    /// IComparable&lt;IStDataType&gt; lets data types be ordered with CompareTo, for example by
    /// List.Sort.
    /// </summary>
    public interface IStDataType : IStObject , INotifyPropertyChanged , IComparable<IStDataType>
    {
        string              Text                    { get ; }
        int                 MemoryOccupied          { get ; }

        IStDataType         Clone                   ( ) ;

        /// <summary>
        /// NullではないかつNONEではないことを判定する再帰的処理
        /// </summary>
        bool                IsBaseType              ( ) ;

        bool                IsInteger               ( ) ;

        bool                IsUnsigned              ( ) ;

        bool                IsReal                  ( ) ;

        bool                IsPointer               ( ) ;

        bool                IsBoolean               ( ) ;

        bool                IsTime                  ( ) ;

        bool                IsDate                  ( ) ;

        bool                IsArrayWithVisitLevel   ( int level ) ;

        bool                IsString                ( ) ;

        string              ToCDataType             ( ) ;
    }

    /// <summary>
    /// An array type is itself an IQList of IStDataTypeArrayRange entries, each with Min and Max
    /// given as IStExpr rather than numbers, and Of returns another IStDataType.
    /// </summary>
    public interface IStDataTypeArray : IStDataType , IStObject , INotifyPropertyChanged , IComparable<IStDataType> , IQList<IStDataTypeArrayRange>
    {
        IStDataType             Of              { get ; }
        int                     TotalElements   { get ; }
    }

    public interface IStDataTypeArrayRange : IStObject , INotifyPropertyChanged
    {
        IStExpr                 Min     { get ; }
        IStExpr                 Max     { get ; }
    }
    public interface IStDataTypeConvert
    {
        IStDataType Source  { get ; }
        IStDataType Target  { get ; }
    }
    /// <summary>
    /// To is itself an IStDataType, so a pointer to a pointer nests one IStDataTypePointer inside
    /// another.
    /// </summary>
    public interface IStDataTypePointer : IStDataType , IStObject , INotifyPropertyChanged , IComparable<IStDataType>
    {
        IStDataType     To { get ; }
    }
}

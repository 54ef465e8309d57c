namespace Draverio.Common.Programs.Ladders;

/// <summary>
/// Kinds of item that a ladder scan visits.
/// </summary>
public enum    
    Enum_ILadScanItem
{
    ProgramTitle = 0,
    NetworkTitle,
    Unit,
    Comment,
    Table,
    Error,
    // 034: other rows and hit kinds the ladder view's scanner, rulers and hit tests name
    NoneConv,
    InvalidNetwork,
    UnitGrid,
    Output,
    Input,
    End,
    Refresh,
    TableBckGrid,
    TableBck,
    TableNetH,
    TableItem,
    UnitArgument,
    UnitKeyArgument,
    Flow,
    Work,
    LadNetHandle,
    LadHandle,
    LastLine,
    NetOutputContent,
    NetEnd,
    NetH,
    For,
    HitCode,
    Device,
    OutputLine,
}

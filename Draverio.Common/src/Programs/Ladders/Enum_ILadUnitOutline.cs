namespace Draverio.Common.Programs.Ladders;

/// <summary>
/// Instruction categories. NULL is the last member, so insert new categories before it.
/// </summary>
public enum    
    Enum_ILadUnitOutline
{
    BitOperation = 0,
    Compare,
    Convert,
    LogicOperation,
    Move,
    FloatCalculation,
    IntegerCalculation,
    Timer,
    Counter,
    List,
    ProgramControl,
    Shift,
    Interrupt,
    RealTime,
    Communication,
    Pulse,
    HighCount ,
    Auxiliar,
    PID,
    DataControl,
    ExternalIO,
    String,
    MotionControl,
    // Units whose operands are pulse-table points; units that open a master-control nesting
    ARGDOT,
    SUBROUTINE,
    NULL,
    // 034's instruction palette: the contact, coil and super groups it takes out of the tree
    Contact,
    Coil,
    Super
}

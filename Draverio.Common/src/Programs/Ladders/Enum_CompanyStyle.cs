/*
 * Lists the company styles a ladder program can take, numbered from zero.
 */
namespace Draverio.Common.Programs.Ladders;

public enum    
    Enum_CompanyStyle
{
    Norrotor = 0,
    Siemens,
    MITSUBISHI,
    CoDeSys
}

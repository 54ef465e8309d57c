namespace Draverio.Common.Programs.FuncBlocks.Trees;

/// <summary>
/// The source dialect: C, or CodeSys structured text.
/// </summary>
public enum Enum_CodeTreeCultureInfo
{
    C = 0,
    CodeSys,
    ST = CodeSys,
    // The .NET culture whose documentation comments the code tree recognises
    PL_DOTNET = 2,
}

namespace Draverio.Common.Programs.CodeSys.Globals
{
    /// <summary>
    /// A global variable list; it is a POU of kind GlobalVariables.
    /// </summary>
    public interface ICsGlobal : IPou
    {
    }
}

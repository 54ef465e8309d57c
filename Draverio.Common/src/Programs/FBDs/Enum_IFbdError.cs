namespace Draverio.Common.Programs.FBDs
{
    /// <summary>
    /// Kinds of FBD error; the text of each is the language entry "Error.FbdError." plus its name.
    /// </summary>
    public enum Enum_IFbdError
    {
    }
}

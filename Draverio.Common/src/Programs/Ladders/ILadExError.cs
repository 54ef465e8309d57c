namespace Draverio.Common.Programs.Ladders
{
    /// <summary>
    /// The error of an extended instruction's parameters; ToString gives its description.
    /// </summary>
    public interface ILadExError
    {
    }
}

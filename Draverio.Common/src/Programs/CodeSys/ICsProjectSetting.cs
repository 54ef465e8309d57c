namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// The settings of a CodeSys project.
    /// </summary>
    public interface ICsProjectSetting
    {
    }
}

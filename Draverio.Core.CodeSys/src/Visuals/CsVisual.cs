namespace Draverio.Core.CodeSys.Visuals
{
    using Draverio.Common.Files;
    using Draverio.Common.Programs.CodeSys.Visuals;

    /// <summary>
    /// A visualisation of the CodeSys project. Its header holds no field, so it writes nothing.
    /// </summary>
    public class CsVisual : ICsVisual
    {
        public void Save(FileHeader_CodeSys_Visual hd) { }
    }
}

using Draverio.Extensions.Interfaces;


namespace OpenCNC
{
    /// <summary>
    /// The editor is the extension's panel: the program's main tab places it and hands it the
    /// GProgramContext of the tab.
    /// </summary>
    public partial class GCodeEditor : IExtensionPanel
    {
        public bool AssertObject(IExtensionObject obj)
        {
            return obj is GProgramContext && CoreList.Contains((GProgramContext)obj);
        }

        public void SetObject(IExtensionObject obj)
        {
            Core = ((GProgramContext)obj).Program;
        }
    }
}

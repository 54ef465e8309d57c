namespace Draverio.Common.Simulate
{
    /// <summary>
    /// The pipe a simulation and a CNC tool exchange their data through; ISimulateSystem.InstallCNCPipe
    /// takes it in and UninstallCNCPipe lets it go.
    /// </summary>
    public class CNCToolPipe
    {
    }
}

namespace Draverio.Common.UI.Focus
{
    /// <summary>
    /// Which top-level area of the workbench holds keyboard focus; None means no area.
    /// </summary>
    public enum Enum_GlobalFocusTarget
    {
        None,
        MenuBar,
        LadView,
        ProjTree,
        ValElem,
        ValInit,
        ValMoni,
        ErrorList,
        Modbus,
        SDOModbus,
        // AlmeRo piece 2: the SFC editor and the compare view's device-memory detail (MainWindow.DetermineTargetCommand)
        SfcView,
        CompareAllDetailDeviceMemory,
    }
}

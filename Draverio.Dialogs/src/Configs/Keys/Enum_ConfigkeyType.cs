namespace Draverio.Dialogs.Configs.Keys
{
    /// <summary>
    /// The groups of the hotkey page (ConfigKeyView), one a window or editor whose commands take
    /// keys. The page shows one group per member, in this order.
    /// </summary>
    public enum Enum_ConfigkeyType
    {
        Base,
        Tool,
        ProjTree,
        ValElem,
        ValInit,
        ValMoni,
        Modbus,
        Compare,
        LadArg,
        Chart,
        Lad,
        Fbd,
        SFC,
        Simu,
        Help,
        GXW3,
        CAD,
        UDV,
        MC,
        Tester,
    }
}

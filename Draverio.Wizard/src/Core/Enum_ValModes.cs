namespace Draverio.Wizard.Core
{
    /// <summary>
    /// What the element wizard does; each mode opens its page under Home (ValElemCore._SetMode).
    /// </summary>
    public enum Enum_ValElemMode
    {
        NewItem,
        NewTable,
        TECAM,
        EPID,
    }

    /// <summary>
    /// What the initial-value wizard does; each mode opens its page under Home.
    /// </summary>
    public enum Enum_ValInitMode
    {
        NewItem,
        NewTable,
        TECAM,
        EPID,
    }

    /// <summary>
    /// What the monitor wizard does; each mode opens its page under Home.
    /// </summary>
    public enum Enum_ValMoniMode
    {
        NewItem,
        NewTable,
        Quick,
        TECAM,
        EPID,
    }

    /// <summary>
    /// What the path wizard does.
    /// </summary>
    public enum Enum_ValPathMode
    {
        NewItem,
    }

    /// <summary>
    /// Where the entries gathered from ladder units go: all into one list, or one list per unit.
    /// </summary>
    public enum Enum_ValMoniUnitsProcessMode
    {
        AllOneTable,
        TablePerUnits,
    }

    /// <summary>
    /// Which ladders the quick monitor list is gathered from.
    /// </summary>
    public enum Enum_ValMoniLad
    {
        All,
        Current,
    }

    /// <summary>
    /// Which networks of the current ladder: all of them, or the range N0 to N1.
    /// </summary>
    public enum Enum_ValMoniNet
    {
        All,
        Range,
    }
}

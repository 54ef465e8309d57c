namespace Draverio.Files.SR3
{
    public enum Enum_SR3ProjectSaverFlags
    {
        None = 0,
        RemoveLadderContent = 1,
        RemoveProjectParameters = 1 << 1,
        RemoveFunctionBlock = 1 << 2,
        RemoveModbusContent = 1 << 3,
        RemovePlaneSystem = 1 << 4,
        RemovePulseImage = 1 << 5,
        RemoveValueInfomation = 1 << 6,
        RemoveValueElementList = 1 << 7,
        RemoveValueInitializeList = 1 << 8,
        RemoveValueMonitorList = 1 << 9,
        RemoveValueStories = 1 << 10,
        RemoveValueBoard = 1 << 11,

        RemoveStringMonitorList = 1 << 12,

        ContainsUnusedNetwork = 1 << 13,

        RemoveSDOModbusContent = 1 << 14
    }
}

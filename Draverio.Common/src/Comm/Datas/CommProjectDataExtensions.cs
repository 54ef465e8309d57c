namespace Draverio.Common.Comm.Datas
{
    /// <summary>
    /// Unsigned 16-bit and 32-bit reads and writes of project data, as the signed ones with the bits kept.
    /// </summary>
    public static class CommProjectDataExtensions
    {
        public static ushort ReadUShort(this ICommProjectData data) { return (ushort)data.ReadShort(); }
        public static void WriteUShort(this ICommProjectData data, ushort value) { data.WriteShort((short)value); }
        public static uint ReadUInt(this ICommProjectData data) { return (uint)data.ReadInt(); }
        public static void WriteUInt(this ICommProjectData data, uint value) { data.WriteInt((int)value); }
    }
}

namespace Draverio.Common.Comm.Datas
{
    /// <summary>
    /// Unsigned 16-bit reads and writes of project data, as the signed ones with the bits kept.
    /// </summary>
    public static class CommProjectDataExtensions
    {
        public static ushort ReadUShort(this ICommProjectData data) { return (ushort)data.ReadShort(); }
        public static void WriteUShort(this ICommProjectData data, ushort value) { data.WriteShort((short)value); }
    }
}

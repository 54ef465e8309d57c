/*
 * Defines one-byte type tags for serialized values. Tags 0x00–0x0F cover null, scalars, strings
 * and archivable objects. Tags from 0x80 up mark type-converted values and arrays, lists and
 * dictionaries. Tags 0x40–0x4C mark collections built on an existing target instance, plus typed
 * lists.
 */
namespace Draverio.Files.SR3
{
    public enum SR3ObjectFormat : byte
    {
        Null = 0x00,
        Bool = 0x01,
        Byte = 0x02,
        Sbyte = 0x03,
        Char = 0x04,
        Decimal = 0x05,
        Double = 0x06,
        Float = 0x07,
        Int = 0x08,
        Uint = 0x09,
        Long = 0x0A,
        Ulong = 0x0B,
        Short = 0x0C,
        Ushort = 0x0D,
        String = 0x0E,

        Archivable = 0x0F,

        /// <summary>
        /// ConstructedByTargetInstanceMask has the same value as
        /// HomogenousListConstructedByTargetInstance, and HasConstructionTypeMask has the same
        /// value as TypeConverter. These pairs compare equal, and ToString may return either name.
        /// </summary>
        ConstructedByTargetInstanceMask = 0x40,
        HasConstructionTypeMask = 0x80,

        TypeConverter = 0x80,

        HomogenousArray = 0x81,
        HeterogenousArray = 0x82,

        HomogenousList = 0x83,
        HeterogenousList = 0x84,

        /// <summary>
        /// The first word describes the keys and the second the values. For example,
        /// HomogenousHeterogenousDictionary is 0x86.
        /// </summary>
        HomogenousHomogenousDictionary = 0x85,
        HomogenousHeterogenousDictionary = 0x86,
        HeterogenousHomogenousDictionary = 0x87,
        HeterogenousHeterogenousDictionary = 0x88,

        HomogenousListConstructedByTargetInstance = 0x40,
        HeterogenousListConstructedByTargetInstance = 0x41,

        HomogenousHomogenousDictionaryConstructedByTargetInstance = 0x42,
        HomogenousHeterogenousDictionaryConstructedByTargetInstance = 0x43,
        HeterogenousHomogenousDictionaryConstructedByTargetInstance = 0x44,
        HeterogenousHeterogenousDictionaryConstructedByTargetInstance = 0x45,

        /// <summary>
        /// Typed lists share the 0x40 bit with the target-instance tags, so that bit alone does not
        /// tell the two groups apart.
        /// </summary>
        ByteList = 0x48,
        ShortList = 0x49,
        IntList = 0x4A,
        StringList = 0x4B,
        ArchivableList = 0x4C
    }
}

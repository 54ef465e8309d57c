
/*
 * Reinterprets the 32 bits of an int as a float and back with no numeric conversion; for example,
 * 1.0f corresponds to 0x3F800000.
 */
namespace Draverio.Common.Converters.Objects {
    public class QConverter_I32_F32_Ptr : QConverter_F, IQConverter<int, float> {
        public unsafe float ToTarget(int s) {
            return *(float*)&s;
        }

        public unsafe int ToSource(float t) {
            return *(int*)&t;
        }
    }
}

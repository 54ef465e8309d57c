
/*
 * Converts between long and double by copying the same 64 bits through pointers, so the two
 * methods undo each other exactly.
 */
namespace Draverio.Common.Converters.Objects {
    public class QConverter_I64_F64_Ptr : QConverter_F, IQConverter<long, double> {
        public unsafe double ToTarget(long s) {
            // Reinterprets the 64 bits without converting: 0x3FF0000000000000 gives 1.0.
            return *(double*)&s;
        }

        public unsafe long ToSource(double t) {
            return *(long*)&t;
        }
    }
}

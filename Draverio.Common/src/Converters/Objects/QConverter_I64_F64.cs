
/*
 * Converts between long and double by value; double to long truncates toward zero, and longs
 * beyond 2^53 may lose precision.
 */
namespace Draverio.Common.Converters.Objects {
    public class QConverter_I64_F64 : QConverter_F, IQConverter<long, double> {
        public double ToTarget(long s) {
            return s;
        }

        public long ToSource(double t) {
            return (long)t;
        }
    }
}

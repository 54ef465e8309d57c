
/*
 * Converts between int and float by value; float to int truncates toward zero, so 2.9f gives 2.
 */
namespace Draverio.Common.Converters.Objects {
    public class QConverter_I32_F32 : QConverter_F, IQConverter<int, float> {
        public float ToTarget(int s) {
            return s;
        }

        public int ToSource(float t) {
            return (int)t;
        }
    }
}

/*
 * Holds a pair of float coordinate values as a point; both start as value objects holding zero,
 * and either can be replaced.
 */
using Draverio.Common.UDVs.Objects;

namespace Draverio.UDVs.Objects
{
    public class UDVPoint : IUDVPoint
    {
        public IUDVValue<float> X { get { return x; } set { x = value; } }
        public IUDVValue<float> Y { get { return y; } set { y = value; } }

        private IUDVValue<float> x = new UDVValue<float>() { Value = 0F };
        private IUDVValue<float> y = new UDVValue<float>() { Value = 0F };
    }
}

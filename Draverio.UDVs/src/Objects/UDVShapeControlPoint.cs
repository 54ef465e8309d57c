/*
 * Ties a point to its owning shape, a kind from Enum_UDVShapeControlPoint and an id that tells
 * that shape's points apart; these are fixed at construction, while the inherited X and Y stay
 * settable.
 */
using Draverio.Common.UDVs.Objects;

namespace Draverio.UDVs.Objects
{
    public class UDVShapeControlPoint : UDVPoint, IUDVShapeControlPoint
    {
        public UDVShapeControlPoint(IUDVShape _shape, Enum_UDVShapeControlPoint _e, int _id)
        {
            shape = _shape;
            e = _e;
            id = _id;
        }
        public IUDVShape Shape { get { return shape; } }
        public Enum_UDVShapeControlPoint E { get { return e; } }
        public int ID { get { return id; } }

        private IUDVShape shape;
        private Enum_UDVShapeControlPoint e;
        private int id;
    }
}

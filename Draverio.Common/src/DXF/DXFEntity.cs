namespace Draverio.Common.DXF
{
    using System.Windows.Media;

    /// <summary> エンティティ: one drawing element of a DXF model </summary>
    public class DXFEntity
    {
        /// <summary> モデル </summary>
        public DXFModel Parent;

        /// <summary> 名前 </summary>
        public string Name;

        /// <summary> 種類 </summary>
        public EntityType Type;

        /// <summary> 逆向きに辿るか </summary>
        public bool IsReverse;

        /// <summary> A null model makes an entity that is filled in by its caller. </summary>
        public DXFEntity(DXFModel parent)
        {
            this.Parent = parent;
        }

        /// <summary>
        /// Reads the group codes of this entity from the model's reader, up to the next code 0,
        /// which stays in the reader.
        /// </summary>
        public virtual void ReadProperties()
        {
            if (this.Parent?.Reader?.Reader == null)
            {
                return;
            }

            while (true)
            {
                this.Parent.Reader.MoveNext();
                if (this.Parent.Reader.CurrentCode == 0)
                {
                    break;
                }

                this.ReadProperty(this.Parent.Reader.CurrentCode, DXFHelper.ToDouble(this.Parent.Reader.CurrentValue));
            }
        }

        /// <summary> One group code with its value as a number. </summary>
        protected virtual void ReadProperty(int code, double value)
        {
        }

        /// <summary> Adds the entity, in its direction of travel, to the geometry. </summary>
        public virtual void Render(DrawingContext dc, StreamGeometryContext ctx)
        {
        }
    }
}

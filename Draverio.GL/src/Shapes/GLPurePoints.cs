namespace Draverio.GL.Shapes
{
    /// <summary>
    /// A point set whose Data its owner writes directly; UpdateData only tells the listeners that
    /// the data changed.
    /// </summary>
    public class GLPurePoints : GLPoints
    {
        public override GLPoints Clone()
        {
            var r = new GLPurePoints();
            r.Load(this);
            return r;
        }

        /// <summary>
        /// Takes the settings and a copy of the data of another set.
        /// </summary>
        public override void Load(GLPoints that)
        {
            base.Load(that);
            var copy = new GLData<float>();
            copy.CopyFrom(that.Data, 0, that.Data.Count);
            data = copy;
        }
    }
}

namespace Draverio.Common.DXF
{
    using System.Collections.Generic;

    /// <summary>
    /// モデル: the LINE, ARC, CIRCLE, ELLIPSE and SPLINE entities of the ENTITIES section of a DXF
    /// file, and the graph of their edges.
    /// </summary>
    public class DXFModel
    {
        /// <summary> 読み込み中のリーダ </summary>
        public DXFReader Reader;

        /// <summary> エンティティ </summary>
        public List<DXFEntity> Entities = new List<DXFEntity>();

        /// <summary> グラフ </summary>
        public DXFGraph Graph;

        public DXFModel()
        {
            this.Graph = new DXFGraph(this);
        }

        /// <summary> Reads the file and builds the path through its entities. </summary>
        public void Convert(string filename)
        {
            this.Entities.Clear();
            this.Graph = new DXFGraph(this);
            this.Reader = new DXFReader(filename);
            try
            {
                if (this.Reader.Reader == null)
                {
                    return;
                }

                string section = null;
                this.Reader.MoveNext();
                while (this.Reader.CurrentValue != null)
                {
                    var value = this.Reader.CurrentValue.Trim();
                    if (this.Reader.CurrentCode == 0 && value == "EOF")
                    {
                        break;
                    }

                    if (this.Reader.CurrentCode == 0 && value == "SECTION")
                    {
                        this.Reader.MoveNext();
                        section = this.Reader.CurrentCode == 2 ? this.Reader.CurrentValue?.Trim() : null;
                    }
                    else if (this.Reader.CurrentCode == 0 && section == "ENTITIES" && this.ReadEntity(value))
                    {
                        // The entity has read up to the next code 0.
                        continue;
                    }

                    this.Reader.MoveNext();
                }
            }
            finally
            {
                this.Reader.Close();
                this.Reader = null;
            }

            this.Graph.BuildPath();
        }

        private bool ReadEntity(string name)
        {
            DXFEntity entity;
            switch (name)
            {
                case "LINE": entity = new DXFLine(this); break;
                case "ARC": entity = new DXFArc(this); break;
                case "CIRCLE": entity = new DXFCircle(this); break;
                case "ELLIPSE": entity = new DXFEllipse(this); break;
                case "SPLINE":
                    // A spline reads itself and adds its own edge.
                    this.Entities.Add(new DXFSpline2(name, this));
                    return true;
                default: return false;
            }

            entity.Name = name;
            entity.ReadProperties();
            this.Entities.Add(entity);
            this.Graph.AddEdge(new DXFEdge(entity));
            return true;
        }
    }
}

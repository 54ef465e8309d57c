/*
 * Describes one clickable zone of a POU view object: its zone kind, the owning view object, a
 * rectangle kept relative to that owner, optional formatted text and the program object it refers
 * to. GetLocation turns the relative rectangle into the owner's coordinate space by adding the
 * owner's location.
 */
using Draverio.Common.Programs.CodeSys;
using System.Windows;

namespace Draverio.View.CodeSys
{
    public class PouJudgeZone : IPouJudgeZone
    {
        private Enum_PouJudgeZone e;
        PouViewObject parent;
        System.Windows.Rect rect;
        System.Windows.Media.FormattedText text;
        IPouObj obj;

        public PouJudgeZone(PouViewObject _parent)
        {
            this.parent = _parent;
        }

        public Enum_PouJudgeZone E
        {
            get { return e; }
            set { e = value; }
        }

        public PouViewObject Parent
        {
            get { return parent; }
        }

        IPouViewObject IPouJudgeZone.Parent
        {
            get { return parent; }
        }

        public Rect Rect
        {
            get
            {
                return rect;
            }

            set
            {
                rect = value;
            }
        }

        public System.Windows.Media.FormattedText Text
        {
            get
            {
                return text;
            }

            set
            {
                text = value;
            }
        }

        public IPouObj Obj
        {
            get
            {
                return obj;
            }

            set
            {
                obj = value;
            }
        }

        /// <summary>
        /// Rect is a struct, so q is a copy and the stored rect keeps its relative value. For
        /// example, rect (5,10,20,8) under a parent located at (100,200) yields (105,210,20,8).
        /// With no parent the relative rectangle is returned unchanged.
        /// </summary>
        public Rect GetLocation()
        {
            if(parent != null)
            {
                Rect p = parent.GetLocation();
                Rect q = rect;
                q.X += p.X;
                q.Y += p.Y;
                return q;
            }
            else
            {
                return rect;
            }
        }
    }
}

/*
 * Adapts an IL code box to the MDV element tree. The model box is passed in; the view box is
 * created on the first Build and then stands in for this object in child lists, leaf lookup and
 * line navigation. In real-time mode Build loads one fixed message once; otherwise each Build
 * appends the instructions added since the last call and rebuilds the view. The Reader is copied
 * to the view when the view is created and on every later assignment.
 */
using Draverio.MarkDown.Core;
using Draverio.MarkDown.View.Booster;
using System.Collections.Generic;

namespace Draverio.LLM.MarkDown
{
    public class LLM_MD_IL_MDVTPObject : MDVTPObject
    {
        public LLM_MD_IL_MDVTPObject(LLM_MD_IL_MMDCodeBox _codebox)
        {
            this.codebox = _codebox;
        }

        private LLM_MD_IL_MMDCodeBox codebox;

        public LLM_MD_IL_MMDCodeBox CodeBox
        {
            get
            {
                return this.codebox;
            }
        }

        private LLM_MD_IL_MDVCodeBox codeview;

        public LLM_MD_IL_MDVCodeBox CodeView
        {
            get
            {
                return this.codeview;
            }
        }

        public override MMDInline Inline
        {
            get
            {
                return this.codebox;
            }
        }

        public override MDVFlowDocumentReader Reader
        {
            get
            {
                return base.Reader;
            }
            set
            {
                // Setting the Reader before the view exists only stores it; Build copies it across
                // when it creates the view.
                base.Reader = value;
                if (this.codeview == null)
                {
                    return;
                }

                this.codeview.Reader = value;
            }
        }

        public override void Build()
        {
            if (this.codebox == null)
            {
                return;
            }

            if (this.codeview == null)
            {
                this.codeview = new LLM_MD_IL_MDVCodeBox(this.codebox);
                this.codeview.Parent = this;
                this.codeview.IndexOfParent = 0;
                this.codeview.Reader = this.Reader;
            }

            // The handled flag keeps later Builds from adding the message again, so after the
            // first one nothing more is loaded or rebuilt in this mode.
            if (this._realTimeGen)
            {
                if (!this._realTimeGen_handled)
                {
                    this._realTimeGen_handled = true;
                    this.codebox.LoadMessage(Common.Properties.Resources.LLM_AutomaticallyGeneratedProgram);
                    this.codeview.Build();
                }
            }
            else
            {
                this.codebox.LoadILs();
                this.codeview.Build();
            }
        }

        public override List<MDVElement> GetListOfChildren()
        {
            if (this.codeview == null)
            {
                return base.GetListOfChildren();
            }

            return new List<MDVElement>()
            {
                this.codeview
            };
        }

        private bool _realTimeGen = false;
        private bool _realTimeGen_handled = false;

        public void RealTimeGenerate()
        {
            this._realTimeGen = true;
        }

        public override MDVElement FirstLeaf()
        {
            if(this.codeview == null)
            {
                return base.FirstLeaf();
            }

            return this.codeview.FirstLeaf();
        }

        public override MDVElement LastLeaf()
        {
            if(this.codeview == null)
            {
                return base.LastLeaf();
            }

            return this.codeview.LastLeaf();
        }

        public override bool NextLineOfChild(ref MDVElementPointer p, MDVElement root, MDVElement child)
        {
            if(this.codeview == null)
            {
                return base.NextLineOfChild(ref p, root, child);
            }

            // When navigation comes from the view itself, the base class moves past it; otherwise
            // the request is passed into the view.
            if(this.codeview == child)
            {
                return base.NextLineOfChild(ref p, root, child);
            }

            return this.codeview.NextLineOfChild(ref p, root, child);
        }
    }
}

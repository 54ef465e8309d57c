/*
 * Shows an inline JSON code box in the Markdown viewer. LLM_MD_Json_MDVCodeBox is a code box view
 * captioned json. LLM_MD_Json_MDVTPObject wraps an LLM_MD_Json_MMDCodeBox and, on Build, creates
 * that view once as its only child, reloads the JSON and builds the view. Until Build has created
 * the view, children, leaves and line navigation fall back to the base class, and afterwards they
 * go through the view.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.MarkDown.Core;
using Draverio.MarkDown.View.Booster;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using File = System.IO.File;
using Path = System.IO.Path;

namespace Draverio.LLM.MarkDown.Json
{
    using JsonTextReader = Draverio.Common.Files.Json.JsonTextReader;

    public class LLM_MD_Json_MDVCodeBox : MDVCodeBox
    {
        public LLM_MD_Json_MDVCodeBox(LLM_MD_Json_MMDCodeBox _inline) : base(_inline)
        { }
        override public string CaptionText => "json";
    }

    public class LLM_MD_Json_MDVTPObject : MDVTPObject
    {
        public LLM_MD_Json_MDVTPObject(LLM_MD_Json_MMDCodeBox _codebox)
        {
            codebox = _codebox;
        }

        LLM_MD_Json_MMDCodeBox codebox;
        public LLM_MD_Json_MMDCodeBox CodeBox => codebox;

        LLM_MD_Json_MDVCodeBox codeview;
        public LLM_MD_Json_MDVCodeBox CodeView => codeview;

        public override MMDInline Inline => codebox;

        public override MDVFlowDocumentReader Reader
        {
            get => base.Reader;
            set
            {
                // Keeps an already created view on the same reader. A view created later copies
                // the reader in Build.
                base.Reader = value;
                if (codeview is null) return;
                codeview.Reader = value;
            }
        }

        public override void Build()
        {
            // Without a code box nothing is built, and the base behaviour stays in effect.
            if (codebox is null) return;
            if (codeview is null)
            {
                codeview = new LLM_MD_Json_MDVCodeBox(codebox);
                codeview.Parent = this;
                codeview.IndexOfParent = 0;
                codeview.Reader = this.Reader;
            }
            // LoadJson runs on every Build, before the view is built from the box.
            codebox.LoadJson();
            codeview.Build();
        }

        public override List<MDVElement> GetListOfChildren()
        {
            if (codeview is null) return base.GetListOfChildren();
            return new List<MDVElement> { codeview };
        }

        public override MDVElement FirstLeaf()
        {
            if (codeview is null) return base.FirstLeaf();
            return codeview.FirstLeaf();
        }
        public override MDVElement LastLeaf()
        {
            if (codeview is null) return base.LastLeaf();
            return codeview.LastLeaf();
        }
        public override bool NextLineOfChild(ref MDVElementPointer p, MDVElement root, MDVElement child)
        {
            if (codeview is null) return base.NextLineOfChild(ref p, root, child);
            // A step requested by the view itself goes to the base implementation, and one from
            // any other child is handed down to the view.
            if (codeview == child) return base.NextLineOfChild(ref p, root, child);
            return codeview.NextLineOfChild(ref p, root, child);
        }

    }
}

/*
 * Models a CFC label, a box that carries only a text and has no arguments, so the base layout
 * places nothing for it. It saves and loads through the shared single-object header type. Save
 * writes the text into the header's string slot 0 after the base fields, and Load reads spText
 * back through the Text setter, which raises a property change.
 */
using System.Text;

using Draverio.Common.Files;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.CFCs;

namespace Draverio.Core.CodeSys.CFCs
{
    public class PouCfcLabel : PouCfcObject, IPouCfcLabel
    {
        #region cfc_label
        #region datum

        private string text;

        #endregion

        public PouCfcLabel(PouCfc _cfc)
            : base(_cfc, Enum_PouCfcObject.Label)
        {
            // assert.
            text = "???";
        }

        public string Text { get { return text; } set { _SetText(value); } }

        protected void _SetText(string value)
        {
            // set.
            text = value;
            // event.
            IvProp("Text");
        }

        #region IFileHeader

        public override FileHeaderTypes GetHeaderType() { return FileHeaderTypes.CodeSys_CfcSingle; }

        /// <summary>
        /// Headers that are not single-object headers keep only what the base wrote.
        /// </summary>
        public override void Save(FileHeader_CodeSys_CfcObject _hd)
        {
            base.Save(_hd);
            // assert.
            if(!(_hd is FileHeader_CodeSys_CfcSingle)) return;
            // set.
            FileFormat.AllocHeaderString(( FileHeader_CodeSys_CfcSingle ) _hd, 0, Text);
        }

        public override void Load(FileHeader_CodeSys_CfcObject _hd)
        {
            base.Load(_hd);
            // assert.
            if(!(_hd is FileHeader_CodeSys_CfcSingle)) return;
            // convert.
            var single = ( FileHeader_CodeSys_CfcSingle ) _hd;
            // set.
            Text = FileFormat.GetString(single.spText);
        }

        #endregion
        #endregion
    }
}

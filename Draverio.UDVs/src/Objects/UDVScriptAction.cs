/*
 * Carries only a script name: Load and Save move it through the ScriptName attribute, Clone copies
 * it, and Invoke and LoadInstance do no work.
 */
using Draverio.Common.UDVs.Objects;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    public class UDVScriptAction : UDVAction, IUDVScriptAction
    {
        private string scriptname;

        #region INTERFACE

        public override string XName
        {
            get
            {
                return "UDVScriptAction";
            }
        }

        public string ScriptName
        {
            get => scriptname;
            set => scriptname = value;
        }

        #endregion INTERFACE

        #region FUNCTION

        public override void Invoke()
        {
        }

        public override IUDVAction Clone()
        {
            return new UDVScriptAction()
            {
                ScriptName = this.ScriptName
            };
        }

        public override void Load(XElement xe)
        {
            this.ScriptName = xe.GetV("ScriptName");
        }

        public override void Save(XElement xe)
        {
            // Save and Load use the same attribute name, so a saved action loads back with its
            // script name.
            xe.SetV("ScriptName", this.ScriptName);
        }


        public override void LoadInstance()
        {

        }
        #endregion FUNCTION
    }
}

/*
 * Holds a model name taken from the Name attribute of an XML element, leaving it unchanged when
 * that attribute is absent; ToString returns the name for display.
 */
using Draverio.Common.LLM.Models;
using System.Xml.Linq;

namespace Draverio.LLM.Models
{
    public class LLM_Model : ILLM_Model
    {
        public override string ToString()
            => Name;

        public void Load(XElement xe)
        {
            foreach (var attr in xe.Attributes())
            {
                if (attr.Name.LocalName == $"Name")
                {
                    Name = attr.Value;
                }
            }
        }

        private string name;

        public string Name
        {
            get => name;
            set => name = value;
        }
    }
}

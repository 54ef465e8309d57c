/*
 * Lets an object load its state from an XElement, or save its state into one.
 */
using System.Xml.Linq;

namespace System.Xml.Linq
{
    public interface IXmlObject
    {
        void Load(XElement xe);
        void Save(XElement xe);
    }
}

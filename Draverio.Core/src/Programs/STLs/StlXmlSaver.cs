/*
 * Writes a set of STL programs to one XML file as a ProgramList with one Program per entry, each
 * holding Network elements whose Instruction elements carry a Name attribute and argument
 * Value/Comment pairs. Save() walks Programs and calls the overloads in turn, program then network
 * then unit. Callers fill Programs and optionally set GX_Unconv before calling Save(). When
 * GX_Unconv is set, its comments take priority over those stored with the values and can add an
 * instruction-level comment.
 */
using Draverio.Common.Programs.STLs;
using Draverio.Common.Translators.GX;
using Draverio.Core.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Draverio.Core.Programs.STLs
{
    public class StlXmlSaver : IDisposable
    {
        private string filename;
        private IGXUnconvertedData gx_unconv;

        public readonly List<Stl> Programs = new List<Stl>();

        public StlXmlSaver(string _filename)
        {
            filename = _filename;
        }

        public void Dispose()
        {
            // Only empties the program list, since the file is opened and written within Save()
            // alone.
            Programs.Clear();
        }

        public string FileName { get { return filename; } }
        /// <summary>
        /// Optional; when null, argument comments come only from the values and no instruction
        /// comment is written.
        /// </summary>
        public IGXUnconvertedData GX_Unconv { get { return gx_unconv; } set { gx_unconv = value; } }

        public void Save()
        {
            var xd = new XDocument();
            var xe = new XElement("ProgramList");
            foreach (var p in Programs)
            {
                var xp = new XElement("Program");
                xp.SetV("Name", p.Lad.Name);
                Save(p, xp);
                xe.Add(xp);
            }
            xd.Add(xe);
            xd.Save(filename);
        }

        public void Save(Stl prog, XElement xe)
        {
            for (int i = 0; i < prog.Count; i++)
            {
                // Each entry of the program becomes one Network element, in order.
                var nlad = prog[i] as StlNet;
                var n = new XElement("Network");
                Save(nlad, n);
                xe.Add(n);
            }
        }

        public void Save(StlNet net, XElement xe)
        {
            // The network comment is added first so it precedes the Instruction elements.
            if (!String.IsNullOrEmpty(net.LadNet.Comment))
            {
                var xcm_net = new XElement("Comment");
                xcm_net.SetValue(net.LadNet.Comment);
                xe.Add(xcm_net);
            }
            for (int i = 0; i < net.Count; i++)
            {
                var nunit = net[i] as StlUnit;
                if (nunit != null)
                {
                    // Non-unit entries and units whose type is null or NULL produce no Instruction
                    // element.
                    if (nunit.Type != null && nunit.Type.E != Enum_IStlUnitType.NULL)
                    {
                        var xunit = new XElement("Instruction");
                        Save(nunit, xunit);
                        xe.Add(xunit);
                    }
                }
            }
        }

        public void Save(StlUnit unit, XElement xe)
        {
            var name = unit.Type.Name;  // instruction name
            int j = 0;
            // For HD/HC the first operand's text is the name and is skipped as an argument: with
            // three operands, Name is operand 0 and Values come from operands 1 and 2.
            if (unit.Type.E == Enum_IStlUnitType.HD || unit.Type.E == Enum_IStlUnitType.HC)
            {
                if (unit.Count > 0)
                {
                    name = unit[0].Text;
                    j = 1;
                }
            }
            xe.SetAttributeValue("Name", name);
            for (int i = j; i < unit.Count; i++) // instruction arguments
            {
                var val = unit[i] as LadVal;
                // Each argument is written as a Value element immediately followed by its Comment
                // element.
                XElement xval = new XElement("Value"),
                    xcmt = new XElement("Comment");
                xval.SetValue(val.ShowName);
                xe.Add(xval);
                string unconv_cmt = val.Comment,
                    gx_cmt = null;
                if (gx_unconv != null && !String.IsNullOrEmpty(val.ShowName))
                {
                    // The lookup key is the upper-cased shown name; a non-empty result replaces
                    // the value's own comment.
                    gx_cmt = gx_unconv.GetComment(val.ShowName.ToUpper());
                }
                var cmt_str = (!String.IsNullOrEmpty(gx_cmt)) ? gx_cmt : unconv_cmt;
                xcmt.SetValue(cmt_str);
                xe.Add(xcmt);
            }
            if (gx_unconv != null)
            {
                // The instruction-level comment follows all argument pairs.
                var cmt = gx_unconv.GetComment(unit);
                if (!String.IsNullOrEmpty(cmt))
                {
                    var xunit_cmt = new XElement("Comment");
                    xunit_cmt.SetValue(cmt);
                    xe.Add(xunit_cmt);
                }
            }
        }
    }
}

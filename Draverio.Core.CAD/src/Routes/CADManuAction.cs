/*
 * Manual route actions form one class family: each subclass reports its kind through E and its
 * element name through XName, writes itself to XML and to G-code through the two Save overloads,
 * and is rebuilt from XML by the static Load, which picks the subclass from the element's local
 * name. Subclasses raise property changes through IvProp.
 */
using Draverio.Common.CAD.GCodes;
using Draverio.Common.CAD.Routes;
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace Draverio.Core.CAD.Routes
{
    public abstract class CADManuAction : ICADManuAction, INotifyPropertyChanged
    {
        public abstract Enum_CADManuAction E { get; }
        public abstract string XName { get; }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        public abstract ICADManuAction Clone();
        /// <summary>
        /// Instance Load copies settings from another action; the base copies nothing, so
        /// subclasses without state need not override it.
        /// </summary>
        public virtual void Load(ICADManuAction _that) { }
        public abstract void Save(XElement xe);
        public abstract void Save(StreamWriter sw, IGCodeGeneratingContext ctx);

        /// <summary>
        /// Rebuilds an action from the element that Save wrote under its XName.
        /// </summary>
        public static CADManuAction Load(XElement xe)
        {
            // Complex, Delay, Custom, Reference and Empty are matched by name; any other name
            // falls through and is taken as an IO action.
            switch (xe.Name.LocalName)
            {
                case "Complex":
                    var complex = new CADComplexAction(xe.GetV("Name", string.Empty));
                    // Children load recursively, so complex actions may nest inside complex
                    // actions.
                    foreach (var xc in xe.Elements()) complex.Actions.Add(Load(xc));
                    return complex;
                case "Delay":
                    return new CADDelayAction() { Delay = xe.GetI("Delay", 50) };
                case "Custom":
                    return new CADCustomAction() { Code = xe.GetV("Code") };
                case "Reference":
                    return new CADReferenceAction() { RefName = xe.GetV("Name") };
                case "Empty":
                    return new CADEmptyAction();
            }
            // Enum.Parse throws ArgumentException when the element name is not an
            // Enum_CADManuAction member.
            var io = new CADIOAction((Enum_CADManuAction)Enum.Parse(typeof(Enum_CADManuAction), xe.Name.LocalName));
            io.Port = xe.GetI("Port", 0);
            io.Timeout = xe.GetI("Timeout", 0);
            io.Mode = (Enum_CADIOMode)Enum.Parse(typeof(Enum_CADIOMode), xe.GetV("Mode"));
            io.IOType = (Enum_CADIOActionType)Enum.Parse(typeof(Enum_CADIOActionType), xe.GetV("Type"));
            // Parsed with the current culture: "1,5" reads as 1.5 under a comma-decimal culture
            // but as 15 under en-US, where the comma is a group separator.
            io.Volume = double.Parse(xe.GetV("Volume"), CultureInfo.CurrentCulture);
            return io;
        }
    }
    public abstract class CADSingleAction : CADManuAction, ICADSingleAction
    {
    }
    /// <summary>
    /// Both Save overloads write nothing, so an Empty element needs only its name to load back.
    /// </summary>
    public class CADEmptyAction : CADManuAction, ICADEmptyAction
    {
        public override Enum_CADManuAction E => Enum_CADManuAction.Empty;
        public override string XName => "Empty";
        public override ICADManuAction Clone() => new CADEmptyAction();
        public override void Save(XElement xe) { }
        public override void Save(StreamWriter sw, IGCodeGeneratingContext ctx) { }
    }
}

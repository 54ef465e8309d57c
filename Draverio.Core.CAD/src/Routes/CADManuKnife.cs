/*
 * Defines the tool types that a manual route can pick. Each has an enum kind and an XML element
 * name. The manager keeps an observable list that starts with one None tool, which is also exposed
 * as its own property.
 */
using Draverio.Common.CAD.Routes;
using Draverio.Common.Properties;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Draverio.Core.CAD.Routes
{
    public abstract class CADManuKnife : ICADManuKnife
    {
        public abstract Enum_CADManuKnife E { get; }
        public abstract string XName { get; }

        public abstract void Save(XElement xe);
        public static CADManuKnife Load(XElement xe)
        {
            return null;
        }
    }
    public class CADNoneKnife : CADManuKnife, ICADNoneKnife
    {
        public override string ToString()
        {
            // The display text comes from the localized resources, not from XName.
            return Resources.MC_None;
        }

        public override Enum_CADManuKnife E => Enum_CADManuKnife.None;
        public override string XName => "None";
        public override void Save(XElement xe)
        {
        }
    }
    public class CADManuKnifeManager : ICADManuKnifeManager
    {
        private System.Collections.ObjectModel.ObservableCollection<ICADManuKnife> knifes;
        private CADNoneKnife none;
        /// <summary>
        /// The None tool is added here, so the list is never empty when the manager is created.
        /// </summary>
        public CADManuKnifeManager()
        {
            knifes = new System.Collections.ObjectModel.ObservableCollection<ICADManuKnife>();
            none = new CADNoneKnife();
            knifes.Add(none);
        }

        public System.Collections.ObjectModel.ObservableCollection<ICADManuKnife> Knifes => knifes;
        IList<ICADManuKnife> ICADManuKnifeManager.Knifes => Knifes;
        public CADNoneKnife None => none;
        ICADNoneKnife ICADManuKnifeManager.None => None;
    }
}

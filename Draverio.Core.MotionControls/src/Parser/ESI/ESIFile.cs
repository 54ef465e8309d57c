/*
 * Holds one parsed ESI document: the file name, a vendor record, groups keyed by their type
 * string, and lists of devices and modules. The constructor leaves everything empty with a default
 * vendor, and Load then fills it from the document root, so Load is meant to run once on a fresh
 * instance. Dispose clears the three collections but keeps the file name and vendor.
 */
using Draverio.Common;
using Draverio.Common.MotionControls.Parser.ESI;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    public class ESIFile : IESIFile, IDisposable
    {
        #region ( Private Properties )

        private string filename;
        private IVendor_ESI vendor;
        /// <summary>
        /// Keyed by each group's Type; Add rejects a second group with the same type, so duplicate
        /// types in one file make Load throw ArgumentException.
        /// </summary>
        private Dictionary<string, IGroup_ESI> groups;
        private List<IDevice_ESI> devices;
        private List<IModule> modules;

        #endregion

        #region ( Public Methods )

        public ESIFile(string _filename)
        {
            this.filename = _filename;
            this.vendor = new Vendor_ESI();

            this.groups = new Dictionary<string, IGroup_ESI>();
            this.devices = new List<IDevice_ESI>();
            this.modules = new List<IModule>();
        }

        public void Dispose()
        {
            this.groups.Clear();
            this.devices.Clear();
            this.modules.Clear();
        }

        #endregion

        #region ( IESIFile Interface )

        public string FileName
        {
            get { return this.filename; }
        }

        public IVendor_ESI Vendor
        {
            get { return this.vendor; }
        }

        /// <summary>
        /// Returns the live dictionary rather than a copy, so changes made by callers show up in
        /// this file.
        /// </summary>
        public IDictionary<string, IGroup_ESI> Groups
        {
            get { return this.groups; }
        }
        public IList<IDevice_ESI> Devices
        {
            get { return this.devices; }
        }
        public IList<IModule> Modules
        {
            get { return this.modules; }
        }

        #endregion

        /// <summary>
        /// Only direct children named Vendor and Descriptions are read and any other element is
        /// skipped. Nothing is cleared first, so a second call appends to the lists and re-adds
        /// every group type, which then throws.
        /// </summary>
        public void Load(XElement xe)
        {
            foreach (XElement e in xe.Elements())
            {
                string n = e.Name.LocalName;
                if (n == "Vendor")
                {
                    this.vendor = Vendor_ESI.Load(e);
                    continue;
                }
                if (n == "Descriptions")
                {
                    foreach (XElement des_e in e.Elements())
                    {
                        string del = des_e.Name.LocalName;
                        if (del == "Groups")
                        {
                            foreach (XElement grp_e in des_e.Elements("Group"))
                            {
                                Group_ESI grp = Group_ESI.Load(grp_e);
                                this.Groups.Add(grp.Type, grp);
                            }
                        }
                        else if (del == "Devices")
                        {
                            foreach (XElement dev_e in des_e.Elements("Device"))
                            {
                                // Each device is handed this file, so groups from a Groups element
                                // placed earlier under Descriptions are already in Groups while it
                                // loads; groups from a later Groups element are not.
                                Device_ESI dev = Device_ESI.Load(dev_e, this);
                                this.Devices.Add(dev);
                            }
                        }
                        else if (del == "Modules")
                        {
                            foreach (XElement mod_e in des_e.Elements("Module"))
                            {
                                Module mod = Module.Load(mod_e);
                                this.Modules.Add(mod);
                            }
                        }
                    }
                    continue;
                }
            }
        }
    }
}

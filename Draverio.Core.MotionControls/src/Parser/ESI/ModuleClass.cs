/*
 * Describes a module class read from an ESI element: a class string, an optional vendor id, an
 * optional name and an icon. Load fills it from child elements and Clone copies the four fields
 * into a new instance.
 */
using Draverio.Common.Collection;
using Draverio.Common.Converters.Objects;
using Draverio.Common.Files;
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Xml.Linq;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    public class ModuleClass : IModuleClass, IDisposable, ICloneable
    {
        /// <summary>
        /// These fields stay at their null defaults until Load sets them; no constructor fills
        /// them.
        /// </summary>
        string _class;
        HexDecValue? vendorid;
        NameType? name;
        System.Windows.Media.ImageSource icon;

        #region ( Public Properties )

        public void Dispose()
        {
            this.icon = null;
        }

        #endregion

        #region ( IModuleClass Interface )

        public string Class
        {
            get { return this._class; }
        }

        public HexDecValue? VendorId
        {
            get { return this.vendorid; }
        }

        public NameType? Name
        {
            get { return this.name; }
        }

        public System.Windows.Media.ImageSource Icon
        {
            get { return this.icon; }
        }

        #endregion

        #region ( Load / Clone )

        /// <summary>
        /// Only Class, VendorId and Name children are read, and when one repeats the last wins. Any
        /// exception from HexDecValue.Parse propagates out of Load.
        /// </summary>
        public static ModuleClass Load(XElement xe)
        {
            ModuleClass res = new ModuleClass();
            foreach (XElement e in xe.Elements())
            {
                switch (e.Name.LocalName)
                {
                    case "Class":
                        res._class = e.Value;
                        break;
                    case "VendorId":
                        res.vendorid = HexDecValue.Parse(e.Value);
                        break;
                    case "Name":
                        res.name = NameType.Load(e);
                        break;
                }
            }
            res.icon = ESIParser.TryParseImage(xe);
            return res;
        }

        /// <summary>
        /// The icon is the same object, not a new image.
        /// </summary>
        public ModuleClass Clone()
        {
            return new ModuleClass()
            {
                _class = this._class,
                vendorid = this.vendorid,
                name = this.name,
                icon = this.icon,
            };
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion
    }
}

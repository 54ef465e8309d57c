/*
 * Builds a read-only description of a device entry from an XML element: Load takes the element's
 * text as the value and parses three known attributes into HexDecValue fields, ignoring all
 * others. Clone and the explicit ICloneable.Clone return a new instance with the same four field
 * values, and Dispose has no effect.
 */
using System.Xml.Linq;
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    /// <summary>
    /// Device
    /// </summary>
    public class SM_Device : ISM_Device, System.IDisposable, System.ICloneable
    {
        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        { }

        /// <summary>
        /// 値
        /// </summary>
        private string              value       ;

        /// <summary>
        /// Device名
        /// </summary>
        public string               Value
        {
            get { return this.value; }
        }

        /// <summary>
        /// Size (Default)
        /// </summary>
        private System.Nullable<HexDecValue>    defaultsize;

        /// <summary>
        /// Size (Default)
        /// </summary>
        public System.Nullable<HexDecValue>     DefaultSize
        {
            // Stays null when the element has no DefaultSize attribute, so callers can tell a
            // missing size from a parsed one.
            get { return this.defaultsize; }
        }

        /// <summary>
        /// Start Address
        /// </summary>
        private System.Nullable<HexDecValue>    startaddress;

        /// <summary>
        /// Start Address
        /// </summary>
        public System.Nullable<HexDecValue>     StartAddress
        {
            // Null when the StartAddress attribute is absent.
            get { return this.startaddress; }
        }

        /// <summary>
        /// Enable (for I/O)
        /// </summary>
        private HexDecValue         enable;

        /// <summary>
        /// Enable (for I/O)
        /// </summary>
        public HexDecValue          Enable
        {
            // Not nullable, so a missing Enable attribute leaves default(HexDecValue), which
            // cannot be told apart from a parsed default value.
            get { return this.enable; }
        }

        /// <summary>
        /// Syncmanagerをロードする。
        /// </summary>
        /// <param name="xe"></param>
        /// <returns></returns>
        public static SM_Device Load(XElement xe)
        {
            SM_Device   e   = new SM_Device();
            // XElement.Value joins all descendant text, so nested elements would contribute their
            // text as well.
            e.value = xe.Value;
            foreach(var s in xe.Attributes())
            {
                // Only the local name is compared, so a namespace prefix on an attribute is
                // ignored, but the match is case-sensitive: "defaultsize" falls to the default
                // branch and is dropped.
                switch (s.Name.LocalName)
                {
                    // Size(Default)
                    case "DefaultSize":
                        {
                            e.defaultsize   = HexDecValue.Parse(s.Value);
                            break;
                        }
                    // Start Address
                    case "StartAddress":
                        {
                            e.startaddress   = HexDecValue.Parse(s.Value);
                            break;
                        }
                    // Enable
                    case "Enable":
                        {
                            e.enable        = HexDecValue.Parse(s.Value);
                            break;
                        }
                    // Others
                    default:
                        {
                            break;
                        }
                }
            }
            return e;
        }

        /// <summary>
        /// クローンを作成する。
        /// </summary>
        /// <returns></returns>
        public SM_Device Clone()
        {
            // HexDecValue must be a struct to sit in Nullable, so these assignments copy the
            // values, and the string is immutable, leaving the clone independent of this instance.
            SM_Device   e   = new SM_Device
            {
                value           = this.value            ,
                defaultsize     = this.defaultsize      ,
                startaddress    = this.startaddress     ,
                enable          = this.enable           ,
            };
            return e;
        }

        /// <summary>
        /// クローンを作成する。
        /// </summary>
        /// <returns></returns>
        object System.ICloneable.Clone()
        {
            // Lets callers holding only ICloneable get the same typed copy.
            return Clone();
        }
    }
}

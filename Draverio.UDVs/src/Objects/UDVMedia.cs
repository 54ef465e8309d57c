/*
 * Models a media element holding a single Uri string, copied from another media element and stored
 * as the Uri attribute of an element named UDVMedia; its setter brackets the write with IvProp0
 * and IvProp1.
 */
using System;
using System.Xml.Linq;
using Draverio.Common;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;

namespace Draverio.UDVs.Objects
{
    public class UDVMedia :
        UDVObject, IUDVMedia
    {
        string uri; public string Uri
        {
            get { return this.uri; }
            set
            {
                this.IvProp0("Uri");
                this.uri = value;
                this.IvProp1("Uri");
            }
        }
        public override void Load(IUDVObject _that)
        {
            base.Load(_that);
            // An object that is not a media element contributes only base state, and Uri is left
            // as it was.
            if (!(_that is UDVMedia)) return;
            UDVMedia that = (UDVMedia)_that;
            this.Uri = that.Uri;
        }
        public override IUDVObject Create() { return new UDVMedia(); }
        public override string XName { get { return "UDVMedia"; } }
        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            xe.SetV("Uri", this.Uri);
        }
        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);
            // Uri is read back with GetV under the same name that Save used.
            this.Uri = xe.GetV("Uri");
        }
    }
}

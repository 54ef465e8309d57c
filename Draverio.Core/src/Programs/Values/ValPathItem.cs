/*
 * Holds one named value to be traced as a trend path and keeps its store, data type and active
 * flag consistent with each other. Setting Name asks the parent's value system to analyze the
 * text, which fills NameError, resolves a store and then picks a data type allowed for that store.
 * Setting IsActive adds or removes the item in the parent list's ActiveItems, and that list sets
 * IsActive back from its own changes, so both sides stay in step. Save and Load move the store
 * fields and name through a ValueStoryHeader, and AddPoint appends samples to the path while
 * merging collinear runs.
 */
#region Using
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.ComponentModel;
using System.Collections.Generic;

using static Draverio.Common.App;
using Draverio.Common.Files;

using Draverio.Common.Programs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Mains.Monitor;

using Draverio.Common.UI;
using Draverio.Common.Collection;

using Draverio.Core.Programs.Ladders;
#endregion
namespace Draverio.Core.Programs.Values
{
    public class ValPathItem :
          IValPathItem
        , INotifyPropertyChanged
        , IMonitorViewportElement_ForceNotice
        , IMonitorViewportElement
    {
        private ValPathList   parent    ;

        private IValStore     store     ;
        private IValError     nameerror ;
        private IValDataType  datatype  ;

        private String name;

        private MQuickTendencyPath data;

        private bool isactive;
        
        private Int32 monitick;

        public ValPathItem(ValPathList _parent)
        {
            parent = _parent;
            data = new MQuickTendencyPath();
        }
        public void Dispose()
        {
            if (data != null)
                data.Clear();
            parent  = null;
            data    = null;
        }

        public ValPathList Parent
        {
            get { return parent; }
        }
        IValPathList IValPathItem.Parent
        {
            get { return this.Parent; }
        }

        public IValStore Store
        {
            get { return this.store; }
            set { this._SetStore(value); }
        }
        public IValError NameError
        {
            get { return this.nameerror; }
            set { this._SetNameError(value); }
        }
        public IValDataType DataType
        {
            get { return this.datatype; }
            set { this._SetDataType(value); }
        }
        /// <summary>
        /// The first matching rule wins, so the order matters: word-bit access, then bit-word
        /// access, then a BOOL default type, then CV at index 200 or above, then TV, and D for
        /// everything else. Without a store the list is empty.
        /// </summary>
        public virtual IEnumerable<IValDataType> DataTypes
        {
            get
            {
                if (Store == null)
                    return new IValDataType[0];

                if      (Store.Acc.E        == Enum_IValAccessType.IsWordBit)    return ValDataType.ListWordBit;
                else if (Store.Acc.E        == Enum_IValAccessType.IsBitWord)     return ValDataType.ListBitWord;
                else if (Store.Bas.DefaultDataType.E == Enum_IValDataType.BOOL) return ValDataType.ListM;
                else if (Store.Bas.E        == Enum_IValBaseType.CV
                    && Store.Idx           >= 200)      return ValDataType.ListCV200;
                else if (Store.Bas.E        == Enum_IValBaseType.TV)        return ValDataType.ListTV;
                else                                        return ValDataType.ListD;
            }
        }

        public String Name
        {
            get { return this.name; }
            set { this._SetName(value); }
        }

        public IValSystem ValSys
        {
            get { return Parent?.ValSys; }
        }

        public MQuickTendencyPath Data
        {
            get { return this.data; }
            set { this._SetData(value); }
        }

        public bool IsActive
        {
            get { return this.isactive; }
            set { this._SetIsActive(value); }
        }

        /// <summary>
        /// An item can be activated only while its name parsed without error and resolved to a
        /// store.
        /// </summary>
        public bool CanActive
        {
            get
            {
                if (NameError != null)
                    return false;
                if (Store == null)
                    return false;
                return true;
            }
        }

        protected virtual void _SetStore(IValStore value)
        {
            this.store = value;
            IvProp("Store");
        }
        protected virtual void _SetNameError(IValError value)
        {
            this.nameerror = value;
            IvProp("NameError");
        }
        protected virtual void _SetName(String value)
        {
            this.name = value;
            IvProp("Name");
            // Keep the previous data type so a rename keeps it when the new store still allows it.
            IValDataType bkdt   = DataType;
            // Requires a Parent whose ValSys is set; the analysis supplies the error and the base
            // type and index used below.
            IValAna      ana    = this.ValSys.GetAna(this.name);
            this.NameError      = ana.Error;
            this.Store          = null;
            if (this.NameError != null)
            {
                this.IsActive   = false;
                IvProp("CanActive");
                return;
            }
            // CV entries at index 200 or above are fetched as DWord, matching ListCV200 in
            // DataTypes; other names use the analyzed data type.
            Store       = this.ValSys.GetStore(this.name, ((ana.Bas.E == Enum_IValBaseType.CV && ana.Idx >= 200) ? ValDataType.DWord : ana.Dat) );
            // Clearing the field first defeats the equality check in _SetDataType, so the setter
            // still runs and re-fetches the store for the kept type; otherwise the first allowed
            // type is used, or null if there is none.
            if (DataTypes.Contains(bkdt) == true)   { this.datatype = null; this.DataType   = bkdt; }
            else                                    this.DataType   = DataTypes.FirstOrDefault();
            // The item stays active only if it was active and is still valid; a rename never
            // activates an item.
            this.IsActive       = IsActive && CanActive;
            IvProp("CanActive");
        }
        protected virtual void _SetData(MQuickTendencyPath value)
        {
            if (this.data == value) return;
            this.data = value;
            IvProp("Data");
        }
        protected virtual void _SetDataType(IValDataType value)
        {
            if (this.datatype == value) return;
            this.datatype = value;
            IvProp("DataType");
            // Re-fetch the store from the same parent so it matches the new data type.
            if (Store != null)
                Store = Store.Parent.GetStore(Name, DataType);
        }
        protected virtual void _SetIsActive(bool value)
        {
            if (this.isactive == value) return;
            this.isactive = value;
            IvProp("IsActive");
            // The equality guard above ends the round trip when the list's change handler sets
            // IsActive to the value it already has.
            if (this.isactive == true && this.parent.ActiveItems.Contains(this)   == false)   this.parent.ActiveItems.Add(this);
            if (this.isactive == false && this.parent.ActiveItems.Contains(this)  == true)    this.parent.ActiveItems.Remove(this);
        }

        public void Save(ValueStoryHeader header)
        {
            if (this.store == null)
                return;
            header.bDataType = (Byte)Store.Dat.E;
            header.bIntraType = (Byte)Store.Vzb.E;
            header.wIntraOffset = (Int16)Store.Vzi;
            header.wFlag = (Int16)Store.Arg;
            FileFormat.AllocHeaderString(header, 0, this.Name);
        }

        public void Load(ValueStoryHeader header)
        {
            // Setting Name first resolves the store and a default data type; the stored type then
            // replaces it.
            this.Name = FileFormat.GetString(header.spName);
            // The stored code is shifted by one when Lad.UsedDBCD is false and the code is 6 or
            // more: code 7 becomes 8, code 5 stays 5.
            Enum_IValDataType edatatype = (Enum_IValDataType)(header.bDataType + (Lad.UsedDBCD == true || header.bDataType < 6 ? 0 : 1));
            // If no allowed type has that code, DataType becomes null.
            this.DataType = this.DataTypes.FirstOrDefault(_dat => _dat.E == edatatype);
        }

        Int32 IMonitorViewportElement.Tick
        {
            get { return this.monitick; }
            set { this.monitick = value; }
        }

        /// <summary>
        /// When the last point lies on the line through the second-to-last point and the new one,
        /// the last point is dropped so one segment covers the run. For (0,0),(1,1) then (2,2):
        /// v0=(1,1), v1=(2,2), cross 1*2-1*2=0, leaving (0,0),(2,2). The tolerance is an absolute
        /// 1e-12.
        /// </summary>
        public void AddPoint(Point p2)
        {
            if (Data.Count >= 2)
            {
                Point p0 = Data[Data.Count - 2];
                Vector v0 = Data[Data.Count - 1] - p0;
                Vector v1 = p2 - p0;
                if (Math.Abs(Vector.CrossProduct(v0, v1)) <= 1e-12)
                {
                    Data.RemoveAt(Data.Count - 1);
                }
            }
            Data.Add(p2);
        }
        /// <summary>
        /// Same collinear merge as the other overload, then the data type is passed along to the
        /// path's Add.
        /// </summary>
        public void AddPoint(Point p2, IValDataType type)
        {
            if (data.Count >= 2)
            {
                Point p0 = Data[Data.Count - 2];
                Vector v0 = Data[Data.Count - 1] - p0;
                Vector v1 = p2 - p0;
                if (Math.Abs(Vector.CrossProduct(v0, v1)) <= 1e-12)
                {
                    Data.RemoveAt(Data.Count - 1);
                }
            }
            Data.Add(p2, type);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(String name) { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name)); }
    }
}

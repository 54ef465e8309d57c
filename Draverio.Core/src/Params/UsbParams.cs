/*
 * Holds a project's USB link settings: a response timeout and an automatic relink check. The
 * property setters raise PropertyChanged. Values arrive from XML, a binary stream, a file header
 * or another IUsbParams, and only the last of these passes through the setters. Dispose drops the
 * parent link.
 */
using System;
using System.ComponentModel;
using System.Xml.Linq;
using System.IO;
using Draverio.Common;
using Draverio.Common.Params;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Files;
using Draverio.Common.Libraries;
using Draverio.Common.Libraries.Values;

namespace Draverio.Core.Params
{
    public class UsbParams : IUsbParams , IDisposable , INotifyPropertyChanged
    {
        private ProjectParams parent;
        private int timeout;
        private bool isautorelink;

        // コンストラクタ
        public UsbParams( ProjectParams _parent )
        { Parent = _parent; timeout = 50; isautorelink = true; }
        /// <summary>
        /// Only clears the Parent reference, which raises PropertyChanged for Parent.
        /// </summary>
        public void Dispose()
        { Parent = null; }
        /// <summary>親</summary>
        public ProjectParams Parent { get { return parent; } set { _SetParent( value ); } }
        IProjectParams IUsbParams.Parent { get { return Parent; } set { Parent = ( ProjectParams )value; } }
        /// <summary>応答待ち時間</summary>
        public int Timeout { get { return timeout; } set { _SetTimeout( value ); } }
        /// <summary>自動リンク確認</summary>
        public bool IsAutoRelink { get { return isautorelink; } set { _SetIsAutoRelink( value ); } }
        /// <summary>設定</summary>
        protected void _SetParent( ProjectParams value ) { parent = value; IvProp( "Parent" ); }
        protected void _SetTimeout( int value ) { timeout = value; IvProp( "Timeout" ); }
        protected void _SetIsAutoRelink( bool value ) { isautorelink = value; IvProp( "IsAutoRelink" ); }

        // XMLに保存する
        public void Save( XElement xe )
        {
        }

        // XMLから読込む
        public void Load( XElement xe )
        {
            // Passes the current values as fallbacks and writes the fields directly, so no
            // PropertyChanged is raised and no range is enforced.
            timeout = xe.GetI( "Timeout" , timeout );
            isautorelink = xe.GetB( "IsAutoRelink" , isautorelink );
        }

        // バイナリに保存する
        public void Save( BinaryWriter bw )
        {
        }

        // バイナリから読込む
        public void Load( BinaryReader br )
        {
            // Reads an Int32 timeout and then a Boolean, in that order, between Enter and Leave,
            // with no range check.
            br.Enter();
            timeout = br.ReadInt32();
            isautorelink = br.ReadBoolean();
            br.Leave();
        }

        // ファイルヘッダに保存する
        public void Save( USBParamsHeader header )
        {
            // The timeout is stored in one byte, so only 0-255 fits.
            header.bTimeout = ( byte )timeout;
            header.bIsAutoRelink = ( byte )( isautorelink ? 1 : 0 );
        }

        // ファイルヘッダから読込む
        public void Load( USBParamsHeader header )
        {
            // The timeout is raised to at least 30: a header byte of 10 loads as 30, while 200
            // stays 200.
            timeout = header.bTimeout;
            isautorelink = header.bIsAutoRelink > 0;
            if ( timeout < 30 ) { timeout = 30; }
            if ( timeout > 255 ) { timeout = 255; }
        }

        // 代入する
        public void Load( IUsbParams that )
        {
            // Goes through the properties, so PropertyChanged fires for both values.
            Timeout = that.Timeout;
            IsAutoRelink = that.IsAutoRelink;
        }

        /// <summary>値変化</summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp( string name ) { if ( PropertyChanged != null ) { PropertyChanged( this , new PropertyChangedEventArgs( name ) ); } }
    }
}

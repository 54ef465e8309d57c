// Stand-in for the LibUsbDotNet USB device library, which no package registry here serves. A device
// is not rebuilt: this finds no USB device, so UsbDevice.AllDevices is empty and no device, endpoint
// or descriptor is ever handed out. Only the members that Draverio.Comm (UsbCore) and AlmeRo
// (DownloadRunner, DownloadSuperiorSystem) call are here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LibUsbDotNet.Info;
using LibUsbDotNet.Main;

namespace LibUsbDotNet
{
    public abstract class UsbDevice
    {
        private static readonly UsbRegDeviceList none = new UsbRegDeviceList();

        /// <summary>
        /// Every USB device on this machine: none.
        /// </summary>
        public static UsbRegDeviceList AllDevices => none;

        public static string LastErrorString => string.Empty;

        public static int LastErrorNumber => 0;

        public static void Exit()
        {
        }

        public abstract bool IsOpen { get; }

        public abstract ReadOnlyCollection<UsbConfigInfo> Configs { get; }

        public abstract bool Close();

        public abstract UsbEndpointReader OpenEndpointReader(ReadEndpointID readEndpointID, int readBufferSize, EndpointType endpointType);

        public abstract UsbEndpointWriter OpenEndpointWriter(WriteEndpointID writeEndpointID, EndpointType endpointType);
    }

    public abstract class UsbEndpointBase : IDisposable
    {
        public abstract bool IsDisposed { get; }

        public abstract bool Flush();

        public abstract void Dispose();
    }

    public abstract class UsbEndpointReader : UsbEndpointBase
    {
        public const int DefReadBufferSize = 4096;

        public abstract ErrorCode Read(byte[] buffer, int offset, int count, int timeout, out int transferLength);
    }

    public abstract class UsbEndpointWriter : UsbEndpointBase
    {
        public abstract ErrorCode Write(byte[] buffer, int offset, int count, int timeout, out int transferLength);
    }
}

namespace LibUsbDotNet.Main
{
    public enum ErrorCode
    {
        None = 0,
        Win32Error = -1,
        IoCancelled = -2,
        IoTimedOut = -3,
    }

    public enum EndpointType : byte
    {
        Bulk = 2,
    }

    /// <summary>
    /// IN endpoint addresses (bit 7 set).
    /// </summary>
    public enum ReadEndpointID : byte
    {
        Ep01 = 0x81,
    }

    /// <summary>
    /// OUT endpoint addresses.
    /// </summary>
    public enum WriteEndpointID : byte
    {
        Ep02 = 0x02,
    }

    public class UsbDeviceFinder
    {
        public UsbDeviceFinder(int vid, int pid)
        {
        }
    }

    public abstract class UsbRegistry
    {
        public abstract string SymbolicName { get; }

        public abstract bool Open(out UsbDevice usbDevice);
    }

    public class UsbRegDeviceList : List<UsbRegistry>
    {
        /// <summary>
        /// The devices that match the finder: none, as no device is listed.
        /// </summary>
        public UsbRegDeviceList FindAll(UsbDeviceFinder finder)
        {
            return new UsbRegDeviceList();
        }
    }
}

namespace LibUsbDotNet.Info
{
    public abstract class UsbConfigInfo
    {
        public abstract ReadOnlyCollection<UsbInterfaceInfo> InterfaceInfoList { get; }
    }

    public abstract class UsbInterfaceInfo
    {
        public abstract ReadOnlyCollection<UsbEndpointInfo> EndpointInfoList { get; }
    }

    public abstract class UsbEndpointInfo
    {
        public abstract LibUsbDotNet.Descriptors.UsbEndpointDescriptor Descriptor { get; }
    }
}

namespace LibUsbDotNet.Descriptors
{
    public class UsbEndpointDescriptor
    {
        public byte EndpointID { get; }

        public byte Attributes { get; }
    }
}

namespace LibUsbDotNet.LibUsb
{
    public abstract class LibUsbDevice : UsbDevice
    {
        public abstract bool SetConfiguration(byte config);

        public abstract bool ClaimInterface(int interfaceID);

        public abstract bool ReleaseInterface(int interfaceID);
    }
}

/*
 * Drives USB communication through LibUsbDotNet. Open tries vendor and product ID pairs in an
 * order chosen by the current project's device series, keeps the first device that opens,
 * configures and claims, and records whether it counts as a motion controller or an HMI. It then
 * opens one bulk writer and one bulk reader on endpoints found in the descriptors. Read and Write
 * move raw bytes within Timeout milliseconds, Flush empties both endpoints, and Close releases
 * reader, writer, interface and device in that order. Library error codes and exceptions are
 * logged and returned as CommError values, with null meaning success.
 */
using LibUsbDotNet;
using LibUsbDotNet.Descriptors;
using LibUsbDotNet.Info;
using LibUsbDotNet.LibUsb;
using LibUsbDotNet.Main;
using Draverio.Common;
using Draverio.Common.Comm;
using Draverio.Common.Programs.Devices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;

namespace Draverio.Comm.Core
{
    public class UsbCore : CommCore
    {
        /// <summary>
        /// A target category exposed through ProbTarget; nothing in this class reads it.
        /// </summary>
        public enum ProbablyTarget
        {
            Any,
            PLC,
            HMI,
            MC
        }

        #region Defines
        /// <summary>
        /// PID (Product ID) if PLC.
        /// </summary>
        public const int PID = 0x5189;
        /// <summary>
        /// VID (Vendor ID) if PLC.
        /// </summary>
        public const int VID = 0x04E8;

        /// <summary>
        /// PID staging debugger.
        /// </summary>
        public const int PID_GD = 0x189;
        /// <summary>
        /// VID staging debugger.
        /// </summary>
        public const int VID_GD = 0x28E9;

        /// <summary>
        /// PID (Product ID) if MC.
        /// </summary>
        public const int PID_MC = 0xC189;
        /// <summary>
        /// VID (Vendor ID) if MC.
        /// </summary>
        public const int VID_MC = 0x5345;

        /// <summary>
        /// PID (Product ID) if HMI.
        /// </summary>
        public const int PID_AIO_HMI = 0x5289;
        /// <summary>
        /// VID (Vendor ID) if AIO_HMI.
        /// </summary>
        public const int VID_AIO_HMI = 0x5345;

        /// <summary>
        /// PID (Product ID) if PLC.
        /// </summary>
        public const int PID_AIO_PLC = 0x5189;
        /// <summary>
        /// VID (Vendor ID) if PLC.
        /// </summary>
        public const int VID_AIO_PLC = 0x04E8;
        #endregion
        #region Fields
        /// <summary>
        /// Assigned by _FindAndOpenUSB through its out argument; IsConnected is derived from it,
        /// and Close sets it back to null.
        /// </summary>
        private UsbDevice   device;
        /// <summary>
        /// Opened in Open on the OUT endpoint found last; Write and Flush use it.
        /// </summary>
        private UsbEndpointWriter   writer;
        /// <summary>
        /// Opened in Open with the library's default read buffer size; Read and Flush use it.
        /// </summary>
        private UsbEndpointReader   reader;
        /// <summary>
        /// When set, only a device whose registry symbolic name matches exactly is opened; null or
        /// empty accepts the first match.
        /// </summary>
        private string  symbolicpath;
        /// <summary>
        /// Time limit in milliseconds for each Read and each Write, 1000 by default.
        /// </summary>
        private int     timeout;

        /// <summary>
        /// Set by Open from the branch that succeeded.
        /// </summary>
        private bool    isconnected2mc;
        private bool    isconnected2hmi;
        private ProbablyTarget  probtarget;
        #endregion
        #region CTor
        public UsbCore()
        {
            this.timeout = 1000;
        }
        #endregion
        #region Properties
        /// <summary>
        /// USB symbolic path of device.
        /// </summary>
        public string SymbolicPath
        {
            get
            {
                return this.symbolicpath;
            }
            set
            {
                this.symbolicpath = value;
            }
        }
        /// <summary>
        /// Communicate timeout.
        /// </summary>
        public int Timeout
        {
            get
            {
                return this.timeout;
            }
            set
            {
                this.timeout = value;
            }
        }
        #endregion
        #region Access
        public override bool IsConnected
        {
            get
            {
                // A null device counts as disconnected.
                return device?.IsOpen ?? false;
            }
        }
        public override bool IsConnected2MC
        {
            get
            {
                // The flag stays set after Close, so it is combined with IsConnected to report
                // false once the device is gone.
                return IsConnected && this.isconnected2mc;
            }
        }
        public override bool IsConnected2HMI
        {
            get
            {
                return IsConnected && this.isconnected2hmi;
            }
        }
        #endregion
        #region AutoProperties
        public ProbablyTarget ProbTarget
        {
            get
            {
                return this.probtarget;
            }
            set
            {
                this.probtarget = value;
            }
        }
        #endregion
        #region Method
        /// <summary>
        /// Try open USB.
        /// </summary>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions]
        public override ICommError Open()
        {
            // The attribute lets the catch blocks here receive corrupted-state exceptions, such as
            // access violations raised inside the native USB library, which .NET Framework would
            // otherwise not deliver to managed catch blocks.
            bool openMC, openHMI;
            ICommError result;
            try
            {
                openMC = false;
                openHMI = false;
                // An open device is kept as it is, and the MC and HMI flags from the earlier Open
                // stay unchanged.
                if (IsConnected)
                {
                    return null;
                }
                // A null application, project, device or series falls to default, which tries the
                // debugger IDs first; series MC tries the motion-controller pair first, and GT2 or
                // MT2 try the HMI pair first.
                switch(App.MC?.Pro?.Device?.Series?.E)
                {
                    case Enum_DeviceSeries.GT2:
                    case Enum_DeviceSeries.MT2:
                        // Each branch stops at the first pair that opens and sets only one flag,
                        // so the other stays false; finding the HMI pair under GT2 gives
                        // isconnected2hmi true and isconnected2mc false.
                        if ( _FindAndOpenUSB ( VID_AIO_HMI , PID_AIO_HMI ) )
                        {
                            openHMI = true; // HMI
                        }
                        else if ( _FindAndOpenUSB ( VID_AIO_PLC , PID_AIO_PLC ) )
                        {
                            openHMI = false; // PLC
                        }
                        else if ( _FindAndOpenUSB ( VID_GD , PID_GD ) )
                        {
                            openMC = false; // GD
                        }
                        else if ( _FindAndOpenUSB ( VID_AIO_PLC , PID_AIO_PLC ) )
                        {
                            openMC = false; // Rev2 PLC
                        }
                        else if ( _FindAndOpenUSB ( VID_MC , PID_MC ) )
                        {
                            openMC = true; // MC
                        }
                        else
                        {
                            // When no pair opens, the flags and endpoints are left untouched.
                            return new CommError(Enum_CommError.CommNoFind);
                        }
                        break;
                    case Enum_DeviceSeries.MC:
                        if ( _FindAndOpenUSB ( VID_MC , PID_MC ) )
                        {
                            openMC = true; // MC
                        }
                        else if ( _FindAndOpenUSB ( VID_GD , PID_GD ) )
                        {
                            openMC = false; // GD
                        }
                        else if ( _FindAndOpenUSB ( VID_AIO_PLC , PID_AIO_PLC ) )
                        {
                            openMC = false; // PLC
                        }
                        else if ( _FindAndOpenUSB ( VID_AIO_HMI , PID_AIO_HMI ) )
                        {
                            openHMI = true; // HMI
                        }
                        else if ( _FindAndOpenUSB ( VID_AIO_PLC , PID_AIO_PLC ) )
                        {
                            openHMI = false; // PLC
                        }
                        else
                        {
                            return new CommError(Enum_CommError.CommNoFind);
                        }
                        break;
                    default:
                        if ( _FindAndOpenUSB ( VID_GD , PID_GD ) )
                        {
                            openMC = false;
                        }
                        else if ( _FindAndOpenUSB ( VID_AIO_PLC , PID_AIO_PLC ) )
                        {
                            openMC = false;
                        }
                        else if ( _FindAndOpenUSB ( VID_MC , PID_MC ) )
                        {
                            openMC = true;
                        }
                        else if ( _FindAndOpenUSB ( VID_AIO_HMI , PID_AIO_HMI ) )
                        {
                            openHMI = true;
                        }
                        else if ( _FindAndOpenUSB ( VID_AIO_PLC , PID_AIO_PLC ) )
                        {
                            openHMI = false;
                        }
                        else
                        {
                            return new CommError ( Enum_CommError.CommNoFind );
                        }
                        break;
                }
                this.isconnected2mc = openMC;
                this.isconnected2hmi = openHMI;
                // Endpoints are gathered from every configuration and interface the device
                // reports, not only configuration 1 and interface 0.
                List<UsbConfigInfo> configs = device.Configs.ToList();
                List<UsbInterfaceInfo> interfaces = new List<UsbInterfaceInfo>();
                List<UsbEndpointInfo> endpoints = new List<UsbEndpointInfo>();
                // Defaults used when the descriptors list no non-control endpoint: endpoint 2 OUT
                // and endpoint 1 IN.
                WriteEndpointID foundOut = WriteEndpointID.Ep02;
                ReadEndpointID foundIn = ReadEndpointID.Ep01;
                // Both transfer types stay Bulk whatever the descriptor reports; they are only
                // logged and passed to the open calls.
                EndpointType typeOut = EndpointType.Bulk;
                EndpointType typeIn = EndpointType.Bulk;
                foreach (UsbConfigInfo cInfo in configs)
                {
                    interfaces.AddRange(cInfo.InterfaceInfoList);
                }
                foreach (UsbInterfaceInfo iInfo in interfaces)
                {
                    endpoints.AddRange(iInfo.EndpointInfoList);
                }
                foreach (UsbEndpointInfo peInfo in endpoints)
                {
                    UsbEndpointDescriptor info = peInfo.Descriptor;
                    // The low two attribute bits give the transfer type, 0 being control, and bit
                    // 7 of the endpoint address marks IN; each later match overwrites an earlier
                    // one, so the last IN and last OUT endpoint in descriptor order win.
                    if ((byte)(info.Attributes & 3) != 0) // NOT control endpoint
                    {
                        if ((info.EndpointID & 128) != 0)
                        {
                            foundIn = (ReadEndpointID)info.EndpointID;
                        }
                        else
                        {
                            foundOut = (WriteEndpointID)info.EndpointID;
                        }
                    }
                }
                App.Log.WriteDate("USB: Found endpoint OUT : {0}, {1}", foundOut, typeOut);
                App.Log.WriteDate("USB: Found endpoint IN : {0}, {1}", foundIn, typeIn);
                // The endpoints are opened only after _FindAndOpenUSB has set the configuration
                // and claimed the interface.
                writer = device.OpenEndpointWriter(foundOut, typeOut);
                reader = device.OpenEndpointReader(foundIn, UsbEndpointReader.DefReadBufferSize, typeIn);
                result = null;
            }
            catch(Exception exce)
            {
                result = _ExceToError(exce, "While Open");
            }
            return result;
        }
        /// <summary>
        /// Try close USB.
        /// </summary>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions]
        public override ICommError Close()
        {
            // Each resource is released in its own try block, so a failure is logged and does not
            // stop the next step; the finally blocks null the fields either way.
            try
            {
                if (reader != null)
                {
                    // An endpoint that is already disposed is only dropped, not flushed.
                    if (!reader.IsDisposed)
                    {
                        reader.Flush();
                        reader.Dispose();
                    }
                    reader = null;
                }
            }
            catch(Exception exce)
            {
                App.Log.WriteDate("USB : {0} while close reader.", exce.Message);
                App.Log.WriteLine(exce.StackTrace);
            }
            finally
            {
                reader = null;
            }
            try
            {
                if (writer != null)
                {
                    if (!writer.IsDisposed)
                    {
                        writer.Flush();
                        writer.Dispose();
                    }

                    writer = null;
                }
            }
            catch(Exception exce)
            {
                App.Log.WriteDate("USB : {0} while close writer.", exce.Message);
                App.Log.WriteLine(exce.StackTrace);
            }
            finally
            {
                writer = null;
            }
            try
            {
                // Releases interface 0, the one _FindAndOpenUSB claimed.
                if (device != null)
                {
                    ((LibUsbDevice)device).ReleaseInterface(0);
                }
            }
            catch(Exception exce)
            {
                App.Log.WriteDate("USB : {0} while ReleaseInterface.", exce.Message);
                App.Log.WriteLine(exce.StackTrace);
            }
            try
            {
                if (device != null)
                {
                    device.Close();
                    device = null;
                }
            }
            catch(Exception exce)
            {
                App.Log.WriteDate("USB : {0} while close device.", exce.Message);
                App.Log.WriteLine(exce.StackTrace);
            }
            finally
            {
                // UsbDevice.Exit runs on every Close, even when no device was open.
                device = null;
                UsbDevice.Exit();
                App.Log.WriteDate("USB : Closed.");
            }
            // Close returns null in every case; failures appear only in the log.
            return null;
        }
        /// <summary>
        /// Flush data.
        /// </summary>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions]
        public override ICommError Flush()
        {
            try
            {
                // Without an open device nothing is touched and UsbNotConnected is returned.
                if (!IsConnected)
                    return new CommError(Enum_CommError.UsbNotConnected);
                reader.Flush();
                writer.Flush();
                return null;
            }
            catch(Exception exce)
            {
                return _ExceToError(exce, "While Flush");
            }
        }
        /// <summary>
        /// Read data from USB.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="start"></param>
        /// <param name="count"></param>
        /// <param name="nread"></param>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions]
        public override ICommError Read(byte[] data, int start, int count, out int nread)
        {
            // nread starts at 0 so that it is defined when the reader is missing or an exception
            // is caught.
            nread = 0;
            try
            {
                if (reader == null)
                    return new CommError(Enum_CommError.UsbNotOpen);
                // Waits up to timeout milliseconds; nread holds the bytes actually received, which
                // may be fewer than count, and a timeout comes back as CommOperationTimeOut.
                ErrorCode err = reader.Read(data, start, count, timeout, out nread);
                return _CodeToError(err, "While Read");
            }
            catch(Exception exce)
            {
                return _ExceToError(exce, "While Read");
            }
        }
        /// <summary>
        /// Write data to USB.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="start"></param>
        /// <param name="count"></param>
        /// <param name="nwrite"></param>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions]
        public override ICommError Write(byte[] data, int start, int count, out int nwrite)
        {
            // nwrite starts at 0 so that it is defined when the writer is missing or an exception
            // is caught.
            nwrite = 0;
            try
            {
                if (writer == null)
                    return new CommError(Enum_CommError.UsbNotOpen);
                // Waits up to timeout milliseconds; nwrite holds the bytes actually sent.
                ErrorCode err = writer.Write(data, start, count, timeout, out nwrite);
                return _CodeToError(err, "While Write");
            }
            catch (Exception exce)
            {
                return _ExceToError(exce, "While Write");
            }
        }
        #endregion
        #region Inner
        /// <summary>
        /// Convert LibUsbDotNet's device code to CommError.
        /// </summary>
        /// <param name="ec"></param>
        /// <param name="where"></param>
        /// <returns></returns>
        private ICommError _CodeToError(ErrorCode ec, string where = "")
        {
            // Any code other than None is logged with its location, and for Win32Error the last
            // Windows error number and text from UsbDevice are logged as well.
            if (ec != ErrorCode.None)
            {
                App.Log.WriteDate("USB : {0} {1}", ec, where);
                if (ec == ErrorCode.Win32Error)
                {
                    App.Log.WriteDate("Win32Error : Code={0} Message={1}", UsbDevice.LastErrorNumber, UsbDevice.LastErrorString);
                }
            }
            // A timed-out or cancelled transfer maps to a timeout error.
            switch (ec)
            {
                case ErrorCode.IoTimedOut:
                case ErrorCode.IoCancelled:
                    return new CommError(Enum_CommError.CommOperationTimeOut);
                // Win32Error maps to FunctionNotSupport, and every other code not listed to
                // InternalError.
                case ErrorCode.Win32Error:
                    return new CommError(Enum_CommError.FunctionNotSupport);
                case ErrorCode.None:
                    return null;
                default:
                    return new CommError(Enum_CommError.InternalError);
            }
        }
        /// <summary>
        /// Convert Exception to CommError.
        /// </summary>
        /// <param name="exce"></param>
        /// <param name="where"></param>
        /// <returns></returns>
        private ICommError _ExceToError(Exception exce, string where = "")
        {
            // Every exception, whatever its type, becomes FunctionNotSupport; only its message and
            // location are logged, not the stack trace.
            App.Log.WriteDate("USB : {0} {1}", exce.Message, where);
            return new CommError(Enum_CommError.FunctionNotSupport);
        }
        /// <summary>
        /// Try open USB.
        /// </summary>
        /// <param name="VID"></param>
        /// <param name="PID"></param>
        /// <returns></returns>
        private bool _FindAndOpenUSB(int VID, int PID)
        {
            // Returns true with the device open, configuration 1 set and interface 0 claimed; each
            // failure path logs and returns false, and once the device has been opened it is
            // closed and nulled first.
            try
            {
                UsbDeviceFinder finder = new UsbDeviceFinder(VID, PID);
                UsbRegDeviceList devs = UsbDevice.AllDevices.FindAll(finder);
                if (devs == null)
                {
                    App.Log.WriteDate("USB : Not found.");
                    return false;
                }
                // The symbolic name must match exactly, case included; without a path, the first
                // device in the library's list with these IDs is taken.
                UsbRegistry reg = (!string.IsNullOrEmpty(symbolicpath)) ? devs.FirstOrDefault((UsbRegistry _reg) => _reg.SymbolicName.Equals(symbolicpath)) : devs.FirstOrDefault();
                if (reg == null)
                {
                    App.Log.WriteDate("USB : Not found symbolic path = {0}.", symbolicpath);
                    return false;
                }
                // reg.Open writes straight into the device field, so a successful open replaces
                // whatever device the field held before.
                if (!reg.Open(out device))
                {
                    App.Log.WriteDate("USB : Cannot open.");
                    return false;
                }
                // The casts to LibUsbDevice throw InvalidCastException for any other device type;
                // the catch below then closes the device and returns false.
                if (!((LibUsbDevice)device).SetConfiguration(1))
                {
                    App.Log.WriteDate("USB : Cannot set configuration.");
                    device?.Close();
                    device = null;
                    return false;
                }
                if (!((LibUsbDevice)device).ClaimInterface(0))
                {
                    App.Log.WriteDate("USB : Cannot claim interface.");
                    device?.Close();
                    device = null;
                    return false;
                }
                App.Log.WriteDate("USB : Found device.");
                return true;
            }
            catch(Exception exce)
            {
                App.Log.WriteDate(exce.Message);
                device?.Close();
                device = null;
                return false;
            }
        }
        #endregion
    }
}

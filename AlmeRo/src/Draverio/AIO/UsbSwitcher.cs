/*
 * Switches a shared USB communication system between the HMI side and the PLC side of a combined
 * device, and reports each result over App.MC.SDP and in the main window. SwitchHmi and SwitchPlc
 * select the USB way, set the probe target and try to connect. If the link already reaches the
 * wanted side, they close it and report success. Otherwise they queue a switch command with
 * retries and return without waiting. OnComEvent, attached in the constructor, reacts only while
 * isfree is false: when that command's retries fail or time out, it probes the link with
 * CheckConnect2Plc or CheckConnect2Hmi and reports the result. Close sets isfree back to true.
 */
using Draverio.Common.Comm;
using Draverio.Dialogs;
using Draverio.Common.Properties;
using System;
using System.Linq;
using Draverio.Common;
using System.Threading;

namespace Draverio.AIO
{
    /// <summary>
    /// 用于进行USB通讯自动切换的操作
    /// </summary>
    public class UsbSwitcher : IUsbSwitcher, IDisposable
    {
        /// <summary>
        /// The communication system being switched; the constructor attaches OnComEvent to its
        /// Event and Dispose detaches it before dropping the reference.
        /// </summary>
        private ICommSystem com;
        /// <summary>
        /// False from the start of SwitchHmi or SwitchPlc until Close runs; while it is true,
        /// OnComEvent ignores every event.
        /// </summary>
        private bool isfree = true;

        /// <summary>
        /// 检测当前USB是否已经连接到HMI上。它会在此方法执行过程中重复尝试连接，直到达到最大尝试次数后立即返回。
        /// </summary>
        /// <param name="com">要测试的通讯系统。</param>
        /// <param name="retrymax">用于设置最大尝试的断开再连接次数。</param>
        /// <returns>如果测试通过返回true，否则返回false。</returns>
        public static bool CheckConnect2Hmi(ICommSystem com, int retrymax = 10)
        {
            // The loop breaks only on success, so the result is just whether retry stayed below
            // retrymax. With retrymax 10 and success on the third try, retry is 2 and the result
            // is true; with no success, retry reaches 10 and the result is false. A retrymax of 0
            // or less returns false without trying.
            int retry = 0;
            // The probe target is set before any Open, and only when the core is a UsbCore.
            if (com.Way.Core is Comm.Core.UsbCore core)
                core.ProbTarget = Comm.Core.UsbCore.ProbablyTarget.HMI;
            while (retry < retrymax)
            {
                try
                {
                    com.Core.Open();
                    // A break here skips the Close below, so on success the core is left open and
                    // the caller must close it.
                    if (com.IsConnected && com.IsConnected2HMI)
                        break;
                    // The sleeps are skipped on the last attempt, so ten failed attempts wait 18 ×
                    // 500 ms, about 9 s in total.
                    if (retry < retrymax - 1) Thread.Sleep(500);
                }
                catch (Exception exce)
                {
                    // An exception during Open is logged and still counts as one attempt; the loop
                    // goes on to close the core.
                    App.Log.WriteDate("在启动向HMI的连接时发生异常：{0}", exce.Message);
                    App.Log.WriteLine(exce.StackTrace);
                }
                try
                {
                    // The core is closed after each failed attempt so that the next Open starts
                    // from a closed state.
                    com.Core.Close();
                    if (retry < retrymax - 1) Thread.Sleep(500);
                }
                catch (Exception exce)
                {
                    App.Log.WriteDate("在关闭向HMI的连接时发生异常：{0}", exce.Message);
                    App.Log.WriteLine(exce.StackTrace);
                }
                retry++;
            }
            if (retry < retrymax)
                return true;
            return false;
        }

        /// <summary>
        /// 检测当前USB是否已经连接到PLC上。它会在此方法执行过程中重复尝试连接，直到达到最大尝试次数后立即返回。
        /// </summary>
        /// <param name="com">要测试的通讯系统。</param>
        /// <param name="retrymax">用于设置最大尝试的断开再连接次数。</param>
        /// <returns>如果测试通过返回true，否则返回false。</returns>
        public static bool CheckConnect2Plc(ICommSystem com, int retrymax = 10)
        {
            // Same open/check/close loop as CheckConnect2Hmi, but with PLC as the probe target.
            int retry = 0;
            if (com.Way.Core is Comm.Core.UsbCore core)
                core.ProbTarget = Comm.Core.UsbCore.ProbablyTarget.PLC;
            while (retry < retrymax)
            {
                try
                {
                    com.Core.Open();
                    // Any live connection that does not report HMI counts as reaching the PLC.
                    if (com.IsConnected && !com.IsConnected2HMI)
                        break;
                    if (retry < retrymax - 1) Thread.Sleep(500);
                }
                catch (Exception exce)
                {
                    App.Log.WriteDate("在启动向PLC的连接时发生异常：{0}", exce.Message);
                    App.Log.WriteLine(exce.StackTrace);
                }
                try
                {
                    com.Core.Close();
                    if (retry < retrymax - 1) Thread.Sleep(500);
                }
                catch (Exception exce)
                {
                    App.Log.WriteDate("在关闭向PLC的连接时发生异常：{0}", exce.Message);
                    App.Log.WriteLine(exce.StackTrace);
                }
                retry++;
            }
            if (retry < retrymax)
                return true;
            return false;
        }

        /// <summary>
        /// 构造USB切换器。
        /// </summary>
        public UsbSwitcher(ICommSystem _com)
        {
            com = _com;
            isfree = true;
            // Subscribing here is why Dispose must be called to detach the handler.
            com.Event += OnComEvent;
        }

        /// <summary>
        /// 释放连接对象。
        /// </summary>
        public void Dispose()
        {
            com.Event -= OnComEvent;
            com = null;
        }

        /// <summary>
        /// 获取USB切换系统是否处于空闲状态。
        /// </summary>
        public bool IsFree => isfree;

        /// <summary>
        /// 获取当前连接的USB通讯系统。
        /// </summary>
        public ICommSystem Com => com;

        /// <summary>
        /// 开始将USB连接切换到HMI系统。
        /// </summary>
        public void SwitchHmi()
        {
            try
            {
                // Cleared before anything else so that events from the queued switch command reach
                // OnComEvent.
                isfree = false;
                com.Way = com.Ways.FirstOrDefault(_way => _way.E == Enum_CommWay.Usb);
                if (com.Way.Core is Comm.Core.UsbCore core)
                    core.ProbTarget = Comm.Core.UsbCore.ProbablyTarget.HMI;
                // Makes up to five StartForReason attempts with 200 ms between them and none after
                // the last; the loop is skipped if the system is already connected.
                for (int test = 0; test < 5 && !com.IsConnected; test++)
                {
                    com.StartForReason("尝试将USB连接切换到一体机HMI部分。");
                    if (com.IsConnected)
                        break;
                    if (test < 4) System.Threading.Thread.Sleep(200);
                }
                // Throwing sends control to the catch block, which reports failure over the pipe.
                if (!com.IsConnected)
                    throw new Exception(Resources.Message_CommunicateFailed);
                // The link already reaches the HMI. Close aborts the link and frees the switcher
                // before success is sent, and Dispatcher.Invoke shows the message on the window's
                // thread.
                if (com.IsConnected2HMI)
                {
                    Close();
                    System.Threading.Thread.Sleep(200);
                    App.MC.SDP.Send(Common.AIO.MitarixDrawPipeEvent.SwitchUsb2HmiSuccess);
                    App.MW?.Dispatcher?.Invoke(() =>
                    {
                        App.MW.ShowUnder(Resources.Message_SwitchUsb2HmiSuccess);
                    });
                    ShutdownIfBackwork();
                    return;
                }
                else
                {
                    // The link reaches the PLC, so a switch command is queued with 5 tries 200 ms
                    // apart. isfree stays false, and the result is reported by OnComEvent when
                    // those retries run out.
                    Comm.CommAction action = new Comm.CommAction(new Comm.Commands.Tools.SwitchUsb2HmiPackage())
                    {
                        Retry = 5,
                        RetryInterval = 200,
                    };
                    com.Add(action);
                }
            }
            catch (Exception exce)
            {
                // Every exception, including a failed connect, shows a message box, closes the
                // link and sends the failure event.
                System.Windows.MessageBox.Show(exce.Message);
                Close();
                System.Threading.Thread.Sleep(200);
                App.MW?.Dispatcher?.Invoke(() =>
                {
                    App.MW.ShowUnder(exce.Message, Common.MessageBoxs.Enum_MessageBoxIcon.Error);
                });
                App.MC.SDP.Send(Common.AIO.MitarixDrawPipeEvent.SwitchUsb2HmiFailed);
                ShutdownIfBackwork();
                return;
            }
        }

        /// <summary>
        /// 开始将USB连接切换到PLC系统。
        /// </summary>
        public void SwitchPlc()
        {
            try
            {
                isfree = false;
                com.Way = com.Ways.FirstOrDefault(_way => _way.E == Enum_CommWay.Usb);
                if (com.Way.Core is Comm.Core.UsbCore core)
                    core.ProbTarget = Comm.Core.UsbCore.ProbablyTarget.PLC;
                // Same five-attempt connect loop as SwitchHmi, with a PLC-specific reason text.
                for (int test = 0; test < 5 && !com.IsConnected; test++)
                {
                    com.StartForReason("尝试将USB连接切换到一体机PLC部分。");
                    if (com.IsConnected)
                        break;
                    if (test < 4) System.Threading.Thread.Sleep(200);
                }
                if (!com.IsConnected)
                    throw new Exception(Resources.Message_CommunicateFailed);
                // Any connection that does not report HMI counts as already on the PLC.
                if (!com.IsConnected2HMI)
                {
                    Close();
                    System.Threading.Thread.Sleep(200);
                    App.MC.SDP.Send(Common.AIO.MitarixDrawPipeEvent.SwitchUsb2PlcSuccess);
                    App.MW?.Dispatcher?.Invoke(() =>
                    {
                        App.MW.ShowUnder(Resources.Message_SwitchUsb2PlcSuccess);
                    });
                    ShutdownIfBackwork();
                    return;
                }
                else
                {
                    // The PLC switch command waits 500 ms between retries, unlike the 200 ms used
                    // for the HMI command.
                    Comm.CommAction action = new Comm.CommAction(new Comm.Commands.Tools.SwitchUsb2PlcPackage())
                    {
                        Retry = 5,
                        RetryInterval = 500,
                    };
                    com.Add(action);
                }
            }
            catch(Exception exce)
            {
                System.Windows.MessageBox.Show(exce.Message);
                Close();
                System.Threading.Thread.Sleep(200);
                App.MW?.Dispatcher?.Invoke(() =>
                {
                    App.MW.ShowUnder(exce.Message, Common.MessageBoxs.Enum_MessageBoxIcon.Error);
                });
                App.MC.SDP.Send(Common.AIO.MitarixDrawPipeEvent.SwitchUsb2PlcFailed);
                ShutdownIfBackwork();
                return;
            }
        }

        /// <summary>
        /// 关闭USB切换系统。
        /// </summary>
        public void Close()
        {
            // Aborts the current communication and marks the switcher free, which also makes
            // OnComEvent ignore later events.
            com.AbortForReason("关闭USB切换系统。");
            isfree = true;
        }

        private void ShutdownIfBackwork()
        {
            // Passes two MitarixDrawCode values to App.ShutdownIfBackworkAndHits; this is called
            // at the end of every reported success or failure.
            App.ShutdownIfBackworkAndHits(MitarixDrawCode.OnLifeTimeOut, MitarixDrawCode.OnLifeTimeTouchOut);
        }

        private void OnComEvent(object sender, CommActionEventArgs e)
        {
            // Ignores events when no switch is in progress, for example after Close has run.
            if (IsFree)
                return;
            // Records whether a result has already been sent over the pipe, so the catch block
            // never sends a second one.
            bool IsExit = false;
            try
            {
                if (e.Action?.Package is Comm.Commands.Tools.SwitchUsb2PlcPackage)
                {
                    // Only exhausted retries are handled; the real side is then found by probing
                    // the link instead of relying on the command. Other events fall through
                    // unhandled.
                    if (e.E == Enum_CommActionEvent.SendRetryFail || e.E == Enum_CommActionEvent.ReTryTimeOut)
                    {
                        // Close runs first, so the switcher is freed and further events are
                        // ignored while the probe runs.
                        Close();
                        if (CheckConnect2Plc(com, 10))
                        {
                            // The probe leaves the core open on success, and it is closed here on
                            // both outcomes before the result is sent.
                            com.Core.Close();
                            System.Threading.Thread.Sleep(200);
                            App.MC.SDP.Send(Common.AIO.MitarixDrawPipeEvent.SwitchUsb2PlcSuccess);
                            IsExit = true;
                            App.MW?.Dispatcher?.Invoke(() =>
                            {
                                App.MW.ShowUnder(Resources.Message_SwitchUsb2PlcSuccess);
                            });
                        }
                        else
                        {
                            com.Core.Close();
                            System.Threading.Thread.Sleep(200);
                            App.MC.SDP.Send(Common.AIO.MitarixDrawPipeEvent.SwitchUsb2PlcFailed);
                            IsExit = true;
                            App.MW?.Dispatcher?.Invoke(() =>
                            {
                                App.MW.ShowUnder(Resources.Message_SwitchUsb2PlcFailed, Common.MessageBoxs.Enum_MessageBoxIcon.Error);
                            });
                        }
                        ShutdownIfBackwork();
                        return;
                    }
                }
                if (e.Action?.Package is Comm.Commands.Tools.SwitchUsb2HmiPackage)
                {
                    // Mirrors the PLC branch, probing with CheckConnect2Hmi and sending the HMI
                    // success or failure event.
                    if (e.E == Enum_CommActionEvent.SendRetryFail || e.E == Enum_CommActionEvent.ReTryTimeOut)
                    {
                        Close();
                        if (CheckConnect2Hmi(com, 10))
                        {
                            com.Core.Close();
                            System.Threading.Thread.Sleep(200);
                            App.MC.SDP.Send(Common.AIO.MitarixDrawPipeEvent.SwitchUsb2HmiSuccess);
                            IsExit = true;
                            App.MW?.Dispatcher?.Invoke(() =>
                            {
                                App.MW.ShowUnder(Resources.Message_SwitchUsb2HmiSuccess);
                            });
                        }
                        else
                        {
                            com.Core.Close();
                            System.Threading.Thread.Sleep(200);
                            App.MC.SDP.Send(Common.AIO.MitarixDrawPipeEvent.SwitchUsb2HmiFailed);
                            IsExit = true;
                            App.MW?.Dispatcher?.Invoke(() =>
                            {
                                App.MW.ShowUnder(Resources.Message_SwitchUsb2HmiFailed, Common.MessageBoxs.Enum_MessageBoxIcon.Error);
                            });
                        }
                        ShutdownIfBackwork();
                        return;
                    }
                }
            }
            catch (Exception exce)
            {
                // Logs the package type so the failing branch can be identified; this path does
                // not call ShutdownIfBackwork.
                App.Log.WriteDate("在UsbSwitcher.OnComEvent时发生(Package={0})：", e.Action?.Package?.GetType()?.Name);
                App.Log.WriteLine(exce.Message);
                App.Log.WriteLine(exce.StackTrace);
                // Sends a failure event only if no result was sent before the exception, choosing
                // the event by package type.
                if (!IsExit)
                {
                    if (e.Action?.Package is Comm.Commands.Tools.SwitchUsb2PlcPackage)
                    {
                        App.MC.SDP.Send(Common.AIO.MitarixDrawPipeEvent.SwitchUsb2PlcFailed);
                        IsExit = true;
                    }
                    else if (e.Action?.Package is Comm.Commands.Tools.SwitchUsb2HmiPackage)
                    {
                        App.MC.SDP.Send(Common.AIO.MitarixDrawPipeEvent.SwitchUsb2HmiFailed);
                        IsExit = true;
                    }
                }
            }
        }


    }
}

/*
 * Links every running instance of the application on this machine through one named pipe, acting
 * as a hub when it is the first instance and as a spoke otherwise. The constructor runs Link on a
 * background task, which first tries to connect as a client and, if that fails within a second,
 * creates the pipe server. The hub gives each new client a temporary random ID and broadcasts the
 * ID list with a designated heir. The client then swaps that ID for its process ID. Messages go
 * out through Post, one write in flight per stream with a queue behind it. ReadMessage dispatches
 * incoming messages, including requests to gather app infos or opened files and the routing of
 * simulated COM and Modbus traffic through COM linkers held only by the hub.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.IO.Pipes;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Draverio.Common
{
    /// <summary>
    /// 应用程序交互管理者（连接通讯类）。
    /// </summary>
    public class AppInteractionManager
    {
        /// <summary>
        /// Pipe名称。
        /// </summary>
        private const string PipeName = "AlmeRo_NamedPipe";
        /// <summary>
        /// Source of the temporary odd client IDs that the hub hands out when a client connects.
        /// </summary>
        private Random random;

        /// <summary>
        /// 本应用程序唯一标识。
        /// </summary>
        private uint appid;

        /// <summary>
        /// 本应用程序唯一标识确定。
        /// </summary>
        private bool isappidlegal;

        /// <summary>
        /// 服务器端的应用程序唯一标识。
        /// </summary>
        private uint serverid;

        /// <summary>
        /// 留下来的，即将成为服务器端，仅客户端保留有值（用于服务端退出时的备份）。
        /// </summary>
        private uint inheritserverid;

        /// <summary>
        /// 客户端唯一编号状态。
        /// </summary>
        private List<uint> clientids;

        /// <summary>
        /// 客户端信息队列。
        /// </summary>
        private List<ClientInfo> clientinfos;

        /// <summary>
        /// 服务器端是否已初始化连接标志（服务端获取）。
        /// </summary>
        private bool isserver;

        /// <summary>
        /// [Pipe Server]服务器端交互工具。
        /// </summary>
        private NamedPipeServerStream smserver;

        /// <summary>
        /// 可用于取消客户端连接等待的工具。
        /// </summary>
        private IAsyncResult iarcon;

        /// <summary>
        /// 客户端是否已成功连接服务器端交互工具。
        /// </summary>
        private bool isclient;

        /// <summary>
        /// [Pipe Client]客户端交互工具。
        /// </summary>
        private NamedPipeClientStream smclient;

        /// <summary>
        /// 数据输入缓存区。
        /// </summary>
        private byte[] bufin;

        /// <summary>
        /// 数据输出缓存区。
        /// </summary>
        private byte[] bufout;

        /// <summary>
        /// 储存从全部应用程序获取的数据信息。
        /// </summary>
        private List<AppInteractionInfo> appinfos;

        /// <summary>
        /// 储存从全部应用程序获取的打开过的文件信息。
        /// </summary>
        private List<string> appopeningfiles;

        /// <summary>
        /// 发送完毕的客户端的数量。
        /// </summary>
        private int clientreceiveddone;

        /// <summary>
        /// Set once the current app-info gathering round has finished, either by the last reply or
        /// by the two-second timeout, so the event for that round is raised only once.
        /// </summary>
        private bool receivedappinfos;

        /// <summary>
        /// Same role as receivedappinfos, but for the round that gathers opened files.
        /// </summary>
        private bool receivedopeningfiles;

        /// <summary>
        /// Set when the hub has told this instance to close, for example because too many instances
        /// are connected.
        /// </summary>
        private bool remotecommand2close;

        /// <summary>
        /// 本应用程序唯一标识确定时。
        /// </summary>
        public event RoutedEventHandler AppIdDetermined;

        /// <summary>
        /// Sets up buffers and queues, then starts linking on a worker task, so IsServer, IsClient
        /// and AppID are not settled when the constructor returns. Listen to AppIdDetermined to
        /// know when the ID is ready.
        /// </summary>
        public AppInteractionManager()
        {
            random = new Random();
            isappidlegal = false;
            isserver = false;
            isclient = false;
            reading = false;
            writing = false;
            // Both buffers are 10000 bytes, the same size as the pipe's in and out buffers, so one
            // message must fit in 10000 bytes.
            bufin = new byte[10000];
            bufout = new byte[10000];
            appinfos = new List<AppInteractionInfo>();
            appopeningfiles = new List<string>();
            clientreceiveddone = 0;
            writequeue = new Queue<AppInteractionMessage>();
            // These handlers let the hub forward a finished collection to the client that asked
            // for it. See OnReceiveAllAppInfos.
            this.ReceiveAllAppInfos += OnReceiveAllAppInfos;
            this.ReceiveAllAppOpeningFiles += OnReceiveAllAppOpeningFiles;
            Task.Factory.StartNew(() =>
            {
                Link();
            });
        }

        /// <summary>
        /// 获取一个数值，该数值是本次应用程序运行时唯一编号。
        /// </summary>
        public uint AppID => appid;

        /// <summary>
        /// 获取一个值，该值确定了<see cref="AppID"/>是否已获取。
        /// </summary>
        public bool IsAppIdLegal => isappidlegal;

        /// <summary>
        /// 获取一个值，该值确定了当前的交互服务器的应用程序的唯一编号。
        /// </summary>
        public uint ServerID => serverid;

        /// <summary>
        /// 获取一个值，该值确定了继承标识。
        /// </summary>
        public uint InheritServerID => inheritserverid;

        /// <summary>
        /// 获取一个集合，该集合包含了所有客户端应用程序的唯一编号。
        /// </summary>
        public IEnumerable<uint> ClientIDs => clientids;

        /// <summary>
        /// 获取一个集合，该集合包含了所有客户端应用程序的信息。
        /// </summary>
        public IEnumerable<ClientInfo> ClientInfos => clientinfos;

        /// <summary>
        /// 获取一个值，该值确定了当前应用程序是否为服务器应用程序。
        /// </summary>
        public bool IsServer => isserver;

        /// <summary>
        /// 获取一个值，该值确定了当前客户端是否已成功连接服务器端应用程序。
        /// </summary>
        public bool IsClient => isclient;

        /// <summary>
        /// 获取一个集合，该集合包含了所有客户端应用程序的信息。
        /// </summary>
        public IEnumerable<AppInteractionInfo> AppInfos => appinfos;

        /// <summary>
        /// 获取一个集合，该集合包含了所有客户端应用程序（或者服务器应用程序）的打开过的文件的信息。
        /// </summary>
        public IEnumerable<string> AppOpeningFiles => appopeningfiles;

        /// <summary>
        /// 获取一个值，该值表示当前应用程序关闭是否来自于远端发送的指令。
        /// </summary>
        public bool RemoteCommand2Close => remotecommand2close;

        /// <summary>
        /// 初始化所有字段。
        /// </summary>
        public void Initialize()
        {
            // Tears down any open pipe ends and disposes every per-client record, then starts
            // empty lists. It is called by Link and Relink before a new role is taken. serverid is
            // left as it was.
            isserver = false;
            isclient = false;
            if(smclient != null)
            {
                smclient.Close();
                smclient = null;
            }
            if(smserver != null)
            {
                smserver.Close();
                smserver = null;
            }
            if(clientinfos != null)
            {
                foreach(ClientInfo info in clientinfos)
                {
                    info.Dispose();
                }
            }
            // Zero means "not assigned" for both IDs. Relink compares them, so they must be
            // cleared before a new role is chosen.
            appid = 0;
            inheritserverid = 0;
            this.clientids = new List<uint>();
            this.clientinfos = new List<ClientInfo>();
            this.comlinkers = new List<Simu_COMLinker>();
        }

        /// <summary>
        /// 连接或重新连接。
        /// </summary>
        private void Link()
        {
            // A client connection is tried first, and only when no hub answers does this instance
            // become the hub.
            Initialize();
            this.CreateClient();
            if (!isclient)
            {
                this.CreateServer();
            }
        }

        /// <summary>
        /// 重新连接。
        /// </summary>
        private void Relink()
        {
            // Only the heir chosen by the departed hub takes over as the new hub, and every other
            // instance reconnects as a client. With appid 5 and inheritserverid 5 this instance
            // becomes the hub. With appid 7 and inheritserverid 5 it waits for instance 5.
            if (appid != 0 && inheritserverid != 0 && appid == inheritserverid)
            {
                Initialize();
                this.CreateServer();
            }
            else
            {
                // Initialize closes the old client stream before RecreateClient opens a new one.
                Initialize();
                this.RecreateClient();
            }
        }

        /// <summary>
        /// 创建服务器端连接。
        /// </summary>
        private void CreateServer()
        {
            App.Log.WriteDate("创建Pipe Server...");
            // The arguments are up to 16 pipe instances, message mode so each write is read as one
            // message, asynchronous I/O, and 10000-byte buffers. Access is limited by
            // CreatePipeSecurity.
            this.smserver = NamedPipeServerStreamAcl.Create(
                PipeName,
                PipeDirection.InOut,
                16,
                PipeTransmissionMode.Message,
                PipeOptions.WriteThrough | PipeOptions.Asynchronous,
                10000, 10000,
                CreatePipeSecurity());
            // The wait is asynchronous. ClientConnected runs when a client attaches, and it opens
            // the next instance itself.
            this.iarcon = this.smserver.BeginWaitForConnection(ClientConnected, this.smserver);
            this.isserver = true;
            // The hub uses its own process ID as both its app ID and the server ID that clients
            // learn from the ID summary.
            Process process = Process.GetCurrentProcess();
            this.appid = (uint)process.Id;
            this.serverid = this.appid;
            this.isappidlegal = true;
            this.AppIdDetermined?.Invoke(this, new RoutedEventArgs());
            App.Log.WriteDate("[AppId:{0}]创建Pipe Server完毕。", this.appid);
        }

        /// <summary>
        /// 创建Pipe的访问控制（仅限本机当前用户）。
        /// </summary>
        private static PipeSecurity CreatePipeSecurity()
        {
            // Network logons are denied, and the current Windows user gets full control, so other
            // local users and remote machines cannot open the pipe.
            PipeSecurity security = new PipeSecurity();
            security.AddAccessRule(new PipeAccessRule(
                new SecurityIdentifier(WellKnownSidType.NetworkSid, null),
                PipeAccessRights.FullControl,
                AccessControlType.Deny));
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                // The identity is disposed once its user SID has been copied into the rule.
                security.AddAccessRule(new PipeAccessRule(
                    identity.User,
                    PipeAccessRights.FullControl,
                    AccessControlType.Allow));
            }
            return security;
        }

        /// <summary>
        /// 创建客户端连接。
        /// </summary>
        private void CreateClient()
        {
            App.Log.WriteDate("创建Pipe Client...");
            // "." is the local machine, so the client only ever looks for a hub on the same
            // computer.
            this.smclient = new NamedPipeClientStream(
                ".",
                PipeName,
                PipeDirection.InOut,
                PipeOptions.WriteThrough | PipeOptions.Asynchronous);
            try
            {
                // A timeout is swallowed on purpose. IsConnected then reads false and Link falls
                // back to creating the server.
                this.smclient.Connect(1000);
            }catch(TimeoutException) { }
            // A connected client has no ID until the hub sends PostAppIDSummaries. Until then
            // appid stays 0.
            this.isclient = this.smclient.IsConnected;
            if (this.isclient)
            {
                App.Log.WriteDate("[AppId:Unknown]创建Pipe Client完毕。");
                this.reading = true;
                // The read chain starts with the pipe stream itself as state, which is how
                // ReadMessage tells client-side reads from the hub's per-client reads.
                this.smclient.BeginRead(bufin, 0, bufin.Length, ReadMessage, this.smclient);
            }
        }

        /// <summary>
        /// 重新创建客户端连接。
        /// </summary>
        private void RecreateClient()
        {
            // This is used after the hub has gone and another instance is taking over.
            smclient = new NamedPipeClientStream(
                ".",
                PipeName,
                PipeDirection.InOut,
                PipeOptions.WriteThrough | PipeOptions.Asynchronous);
            // This Connect has no timeout, so the calling thread blocks until the new hub is
            // listening.
            smclient.Connect();
            this.isclient = this.smclient.IsConnected;
            if (this.isclient) {
                this.reading = true;
                this.smclient.BeginRead(bufin, 0, bufin.Length, ReadMessage, this.smclient);
            }
        }

        /// <summary>
        /// 向其它应用程序发送仅有关命令行的指令。
        /// </summary>
        public void Post(AppInteractionMessage.Types type)
        {
            switch (type) {
                case AppInteractionMessage.Types.PostAppIDSummaries: {
                        // A copy of the list is looped over so that a change to clientids by a
                        // handler during the loop does not disturb it.
                        List<uint> ids = clientids.ToArray().ToList();
                        foreach(uint id in ids) {
                            // Each client gets its own copy with the hub ID, the full client ID
                            // list, the heir ID and, last, that client's ID. The message is sent
                            // only to that client.
                            this.Post(new AppInteractionMessage(appid, 
                                AppInteractionMessage.Types.PostAppIDSummaries, 
                                serverid, 
                                clientids.ToArray(), 
                                inheritserverid,
                                id), 
                                id);
                        }
                    }
                    break;
                case AppInteractionMessage.Types.CloseApp:
                    // Target 0 means "everyone this side can reach": the hub when sent from a
                    // client, every client when sent from the hub.
                    this.Post(new AppInteractionMessage(appid, 
                        AppInteractionMessage.Types.CloseApp, 
                        appid), 0);
                    break;
                case AppInteractionMessage.Types.RequireAppInfos: {
                        // A new round starts. The gathered list and the reply counter are cleared,
                        // so replies from an earlier round are mixed in only if they arrive late.
                        appinfos.Clear();
                        clientreceiveddone = 0;
                        if (isserver) {
                            // The hub's own info goes in first. Clients add theirs through
                            // SendAppInfo replies.
                            appinfos.Add(GetLocalAppInfo());
                            // A hub with no clients would never get a reply, so the round ends
                            // here and completes at once.
                            if (clientinfos.Count() == 0) {
                                    receivedappinfos = true;
                                ReceiveAllAppInfos?.Invoke(this, new RoutedEventArgs());
                                break;
                            }
                        }
                        receivedappinfos = false;
                        // From a client this asks the hub. The hub then runs its own round and
                        // answers with PostAppInfos. From the hub it asks every client.
                        this.Post(new AppInteractionMessage(appid,
                            AppInteractionMessage.Types.RequireAppInfos,
                            appid), 0);
                        // The round ends after two seconds even if some replies are missing, so
                        // the event is raised with whatever was gathered by then.
                        Task.Factory.StartNew(() => {
                            Thread.Sleep(2000);
                            if (!receivedappinfos) {
                                receivedappinfos = true;
                                ReceiveAllAppInfos?.Invoke(this, new RoutedEventArgs());
                            }
                        });
                    }
                    break;
                case AppInteractionMessage.Types.RequireOpeningFiles: {
                        // This mirrors the app-info round. The hub adds its own project file name
                        // only if one is set, and clients report through SendOpeningFile and
                        // SendOpeningFilesDone.
                        appopeningfiles.Clear();
                        clientreceiveddone = 0;
                        if (isserver) {
                            if (!string.IsNullOrEmpty(App.MC?.Pro?.Filename))
                            {
                                appopeningfiles.Add(App.MC.Pro.Filename);
                            }
                            if (clientinfos.Count() == 0) {
                                    receivedopeningfiles = true;
                                ReceiveAllAppOpeningFiles?.Invoke(this, new RoutedEventArgs());
                                break;
                            }
                        }
                        receivedopeningfiles = false;
                        this.Post(new AppInteractionMessage(appid,
                            AppInteractionMessage.Types.RequireOpeningFiles,
                            appid), 0);
                        Task.Factory.StartNew(() =>
                        {
                            Thread.Sleep(2000);
                            if (!receivedopeningfiles)
                            {
                                receivedopeningfiles = true;
                                ReceiveAllAppOpeningFiles?.Invoke(this, new RoutedEventArgs());
                            }
                        });
                    }
                    break;
            }
        }

        /// <summary>
        /// 向其它应用程序发送指令信息。
        /// </summary>
        public void Post(AppInteractionMessage msg, uint target = 0)
        {
            try {
                // WriteData sets len to the number of bytes it encoded into the buffer, and only
                // that many bytes are sent.
                int len = 0;
                //如果是客户端
                if (isclient && smclient != null && smclient.IsConnected) {
                    // A client can only talk to the hub. Messages for any other target are dropped
                    // here, and the hub relays them when it is asked to.
                    if (target == 0 || target == serverid) {
                        lock (writequeue) {
                            // Only one BeginWrite at a time may use bufout. Later messages wait in
                            // writequeue until WriteMessage sends them one by one.
                            if (!writing) {
                                writing = true;
                                msg.WriteData(bufout, ref len);
                                smclient.BeginWrite(bufout, 0, len, WriteMessage, new object[] { smclient, msg });
                            }
                            else {
                                writequeue.Enqueue(msg);
                            }
                        }
                    }
                }
                //如果是服务器
                else if (isserver) {
                    // When the hub sends CloseApp, it first closes the instance still waiting for
                    // connections, so no new client can attach while it shuts down.
                    if (msg.Type == AppInteractionMessage.Types.CloseApp && smserver != null) {
                        smserver.Close();
                        smserver = null;
                    }
                    // A snapshot is used because a client can be removed while the loop runs.
                    // Target 0 reaches every live client, and any other value reaches only the
                    // client with that ID.
                    foreach (ClientInfo cinfo in ClientInfos.ToArray()) {
                        if (!cinfo.IsDisposed) {
                            // Each client has its own buffer, queue and writing flag, so writes to
                            // different clients do not wait on each other.
                            if (target == 0 || target == cinfo.AppID) {
                                lock (cinfo.WriteQuene) {
                                    if (!cinfo.Writing) {
                                        cinfo.Writing = true;
                                        msg.WriteData(cinfo.BufOut, ref len);
                                        cinfo.Stream.BeginWrite(cinfo.BufOut, 0, len, WriteMessage, new object[] { cinfo, msg });
                                    }
                                    else {
                                        cinfo.WriteQuene.Enqueue(msg);
                                    }
                                }
                            }
                        }
                    }
                }
            } catch (Exception exce) {
                // Any failure to send is shown to the user on the UI thread instead of being
                // thrown to the caller.
                App.MW.DispatcherInvoke(() => {
                    App.MW.ShowUnder(exce.Message, MessageBoxs.Enum_MessageBoxIcon.Error);
                });
            }
        }

        /// <summary>
        /// Builds the record that this instance reports to an app-info request. It carries its own
        /// ID, the application version, an empty project name, Edit status, no COM or Modbus info
        /// and four zero option bytes.
        /// </summary>
        public AppInteractionInfo GetLocalAppInfo()
        {
            String projectname = "";
            Enum_AppInterStatus appinterstatus = Enum_AppInterStatus.Edit;
            Version version = App.Version_App;
            AppInteractionInfo.COMInfo commsg, modbusmsg;
            commsg = null;
            modbusmsg = null;
            byte[] options = new byte[4];
            return new AppInteractionInfo(appid, version, projectname, appinterstatus, commsg, modbusmsg, options);
        }

        /// <summary>
        /// One direction of a simulated COM link: traffic from COM SCOMID in app SID goes to COM
        /// TCOMID in app TID. Each link is stored as a pair, one per direction.
        /// </summary>
        public class Simu_COMLinker {

            private uint sid;
            private int scid;
            private uint tid;
            private int tcid;

            public uint SID { get => sid; }

            public int SCOMID { get => scid; }

            public uint TID { get => tid; }

            public int TCOMID { get => tcid; }

            public Simu_COMLinker(uint _sid, int _scid, uint _tid, int _tcid) {
                this.sid = _sid;
                this.scid = _scid;
                this.tid = _tid;
                this.tcid = _tcid;
            }
        }

        /// <summary>
        /// 储存模拟COM的通讯处理连接。
        /// </summary>
        private List<Simu_COMLinker> comlinkers;

        /// <summary>
        /// 获取一个集合，该集合存储了模拟COM的连接。
        /// </summary>
        public IEnumerable<Simu_COMLinker> Simu_COMLinkers => comlinkers;

        /// <summary>
        /// 模拟：（服务器端）建立数据通道。
        /// </summary>
        /// <param name="sid">起始端应用程序编号。</param>
        /// <param name="scid">起始端COM编号。</param>
        /// <param name="tid">目标端应用程序编号。</param>
        /// <param name="tcid">目标端COM编号。</param>
        public void Simu_BuildCOMLinker(uint sid, int scid, uint tid, int tcid)
        {
            if (isserver)
            {
                // Both directions are stored, so data sent from either end is found by matching
                // the sender against SID and SCOMID.
                this.comlinkers.Add(new Simu_COMLinker(sid, scid, tid, tcid));
                this.comlinkers.Add(new Simu_COMLinker(tid, tcid, sid, scid));
            }
            else if(isclient)
            {
                // A client keeps no links itself. It asks the hub, which runs this same method
                // with isserver true.
                this.Post(new AppInteractionMessage(this.AppID,
                    AppInteractionMessage.Types.Simu_RequireCOM,
                    sid, scid, tid, tcid));
            }
        }

        /// <summary>
        /// 模拟：关闭COM数据通道。
        /// </summary>
        /// <param name="sid">要关闭的COM所在的应用程序编号。</param>
        /// <param name="scid">要关闭的COM编号。</param>
        public void Simu_CloseCOM(uint sid, int scid)
        {
            if (isserver)
            {
                // Only the direction that starts at the closing COM is found here. The reverse
                // direction is removed by the recursive call below.
                Simu_COMLinker linker = this.comlinkers.FirstOrDefault((Simu_COMLinker cl)=> { return cl.SID == sid && cl.SCOMID == scid; });
                if (linker != null)
                {
                    this.comlinkers.Remove(linker);
                    // Trace for a link between (1,2) and (3,4): closing (1,2) removes 1→3, and the
                    // recursive call removes 3→1. It then calls again for (1,2), finds nothing and
                    // stops. Each end is then sent Simu_CloseCOM for its own COM.
                    this.Simu_CloseCOM(linker.TID, linker.TCOMID);
                    this.Post(new AppInteractionMessage(this.AppID,
                        AppInteractionMessage.Types.Simu_CloseCOM,
                        linker.TID, linker.TCOMID), linker.TID);
                }
            }
            else if (isclient)
            {
                // On a client the request only goes to the hub, which owns the links.
                this.Post(new AppInteractionMessage(
                    this.AppID,
                    AppInteractionMessage.Types.Simu_CloseCOM,
                    sid, scid));
            }
        }

        public void Simu_ReadCOM(int comid)
        {
        }


        /// <summary>
        /// Routes raw COM data. A client passes it to the hub, and the hub fans it out over every
        /// link whose source is (sid, scid).
        /// </summary>
        private void Simu_SendCOM(uint sid, int scid, byte[] data) {
            
            if (isclient) {
                this.Post(new AppInteractionMessage(
                    this.appid,
                    AppInteractionMessage.Types.Simu_WriteCOM,
                    sid, scid, data));
            } else if(isserver){
                foreach(Simu_COMLinker cl in this.comlinkers.Where((Simu_COMLinker cl) => { return cl.SID == sid && cl.SCOMID == scid; })){
                    // When the far end is the hub itself, the data is delivered locally instead of
                    // being sent over the pipe.
                    if(cl.TID == this.appid) {
                        this.Simu_WriteCOM(cl.TCOMID, data);
                    }
                    else {
                        this.Post(new AppInteractionMessage(
                            this.appid,
                            AppInteractionMessage.Types.Simu_WriteCOM,
                            cl.TID, cl.TCOMID, data), cl.TID);
                    }
                }
            }
        }

        /// <summary>
        /// 模拟：Modbus交互。
        /// </summary>
        public void Simu_SendModbus(int mcid, int mbid)
        {
        }


        
        /// <summary>
        /// Routes a Modbus request the same way as Simu_SendCOM. The client-to-hub form carries
        /// three arguments, and the hub-to-target form adds the target COM ID as a fourth.
        /// </summary>
        public void Simu_SendModbus(uint mid, int mcid, ModbusInteractionTable mitable)
        {
            if (isclient)
            {
                this.Post(new AppInteractionMessage(
                    this.appid,
                    AppInteractionMessage.Types.Simu_WriteModbus,
                    mid, mcid, mitable));
            }
            else if (isserver)
            {
                // Links are matched on the requester's side, (mid, mcid), so the request reaches
                // every COM linked to it.
                foreach (Simu_COMLinker cl in this.comlinkers.Where((Simu_COMLinker cl) => { return cl.SID == mid && cl.SCOMID == mcid; }))
                {
                    if (cl.TID == this.appid)
                    {
                        this.Simu_RecvModbus(mid, mcid, cl.TCOMID, mitable);
                    }
                    else
                    {
                        // The argument order mid, mcid, target COM, table is the one the client
                        // branch of ReadMessage reads back.
                        this.Post(new AppInteractionMessage(
                            this.appid,
                            AppInteractionMessage.Types.Simu_WriteModbus,
                            mid, mcid, cl.TCOMID, mitable), cl.TID);
                    }
                }
            }
        }

        private void Simu_RecvModbus(uint mid, int mcid, int scid, ModbusInteractionTable mitable)
        {
        }

        /// <summary>
        /// 模拟：Modbus回复。
        /// </summary>
        /// <param name="mid">Modbus请求COM所在的程序编号。</param>
        /// <param name="mcid">Modbus请求COM编号。</param>
        /// <param name="sid">Modbus应答COM所在的程序编号。</param>
        /// <param name="scid">Modbus应答COM编号。</param>
        /// <param name="mrtable">Modbus应答数据。</param>
        public void Simu_ReturnModbus(uint mid, int mcid, uint sid, int scid, ModbusReturnTable mrtable)
        {
            // Replies travel the reverse way. Links are matched on the responder's COM (sid,
            // scid), whose targets lead back to the requester.
            if (isclient)
            {
                this.Post(new AppInteractionMessage(
                    this.appid,
                    AppInteractionMessage.Types.Simu_ReturnModbus,
                    mid, mcid,
                    sid, scid,
                    mrtable));
            }else if (isserver)
            {
                // A responder COM linked to more than one COM sends its reply to each of them.
                foreach (Simu_COMLinker cl in this.comlinkers.Where((Simu_COMLinker cl) => { return cl.SID == sid && cl.SCOMID == scid; }))
                {
                    if (cl.TID == this.appid)
                    {
                        this.Simu_RecvReturnModbus(mid, mcid, mrtable);
                    }
                    else
                    {
                        this.Post(new AppInteractionMessage(
                            this.appid,
                            AppInteractionMessage.Types.Simu_ReturnModbus,
                            mid, mcid, sid, scid, mrtable), cl.TID);
                    }
                }
            }
        }

        private void Simu_RecvReturnModbus(uint mid, int mcid, ModbusReturnTable mrtable)
        {
        }

        public void Simu_WriteCOM(int comid, byte[] data)
        {
        }

        /// <summary>
        /// 服务器接受连接。
        /// </summary>
        /// <param name="result"></param>
        private void ClientConnected(IAsyncResult result)
        {
            // The listener may already have been closed by a CloseApp broadcast, and then the
            // callback is ignored.
            if (smserver == null) return;
            try
            {
                this.smserver.EndWaitForConnection(result);
            }catch(IOException) {
                // A client that left before the accept completed leaves this stream unusable, so
                // a fresh one is armed in its place.
                this.smserver.Close();
                // A client that left early makes this instance unusable, so a fresh one is opened
                // to keep accepting. No ID is assigned for it.
                smserver = NamedPipeServerStreamAcl.Create(PipeName, PipeDirection.InOut, 16, PipeTransmissionMode.Message,PipeOptions.WriteThrough | PipeOptions.Asynchronous, 10000, 10000, CreatePipeSecurity());
                iarcon = this.smserver.BeginWaitForConnection(ClientConnected, this.smserver);
                return;
            }catch(Exception) { return; }
            // Next never returns a negative number, and OR-ing with 1 makes the result odd and
            // never 0, which is reserved for "none" and broadcast. For example, 1000 becomes 1001.
            uint newid = (uint)(this.random.Next() | 1);
            // A new value is drawn until it clashes with neither the hub ID nor any client ID.
            while (serverid == newid || clientids.Contains(newid)) {
                newid = (uint)(this.random.Next() | 1);
            }
            clientids.Add(newid);
            // The first client to join becomes heir, and it stays heir until it leaves or changes
            // its ID.
            if (inheritserverid == 0)
            {
                inheritserverid = newid;
            }
            // The accepted stream now belongs to this client. smserver is replaced below with a
            // new instance for the next connection.
            ClientInfo cinfo = new ClientInfo(newid, smserver);
            clientinfos.Add(cinfo);
            this.reading = true;
            // The ClientInfo is the state object, so ReadMessage knows which client a message came
            // from.
            cinfo.Stream.BeginRead(cinfo.BufIn, 0, bufin.Length, ReadMessage, cinfo);
            // A fifth or later client is still registered, but it is told to close with a message
            // it shows to the user.
            if (this.clientinfos.Count() > 4) {
                this.Post(new AppInteractionMessage(appid, AppInteractionMessage.Types.CommandCloseApp, Converters.Objects.QConverters.SB.ToTarget(Properties.Resources.Message_AppOutOfLimit)), newid);
            }
            smserver = NamedPipeServerStreamAcl.Create(PipeName, PipeDirection.InOut, 16, PipeTransmissionMode.Message,PipeOptions.WriteThrough | PipeOptions.Asynchronous, 10000, 10000, CreatePipeSecurity());
            iarcon = this.smserver.BeginWaitForConnection(ClientConnected, this.smserver);
            // The ID summary is broadcast after every join so that each client learns the hub ID,
            // the full list and the heir.
            Post(AppInteractionMessage.Types.PostAppIDSummaries);
        }

        /// <summary>
        /// 数据读取状态。
        /// </summary>
        private bool reading;

        /// <summary>
        /// 获取当前工具是否处于读取状态。
        /// </summary>
        public bool Reading => reading;

        /// <summary>
        /// 数据读取操作。
        /// </summary>
        /// <param name="result"></param>
        private void ReadMessage(IAsyncResult result)
        {
            //获取结果信息
            ClientInfo cinfo = null;
            // The state is a ClientInfo on the hub, one read chain per client, or the bare pipe
            // stream on a client. That decides which stream and buffer are used.
            PipeStream stream = null;
            byte[] buf = null;
            if(result.AsyncState is ClientInfo) {
                cinfo = (ClientInfo)result.AsyncState;
                stream = cinfo.Stream;
                buf = cinfo.BufIn;
            }
            if(result.AsyncState is PipeStream)
            {
                stream = (PipeStream)result.AsyncState;
                buf = bufin;
            }
            // EndRead is called only while the stream is still connected. Nothing is parsed when
            // no bytes were read, so the last message in the buffer is not handled twice.
            int count = 0;
            if (stream != null && stream.IsConnected) {
                count = stream.EndRead(result);
                stream.Flush();
            }
            if (count == 0) {
                ContinueRead(stream, buf, cinfo);
                return;
            }
            // ReadData is given the whole buffer. Message mode means one read returns a single
            // message, so parsing starts at offset 0.
            int len = buf.Length;
            AppInteractionMessage msg = AppInteractionMessage.ReadData(buf, ref len);
            // Each received message is logged as "[From:sender][To:this]Type(args)". On a client
            // the sender is always taken to be the hub.
            StringBuilder stb = new StringBuilder();
            stb.Append("[From:");
            stb.Append(cinfo == null ? this.serverid : cinfo.AppID);
            stb.Append("]");
            stb.Append("[To:");
            stb.Append(this.appid);
            stb.Append("]");
            stb.Append(msg.Type);
            stb.Append("(");
            for(int ai = 0; ai < msg.Args.Length; ai++)
            {
                if (ai > 0) stb.Append(",");
                stb.Append(msg.Args[ai]);
            }
            stb.Append(")");
            App.Log.WriteDate(stb.ToString());
            AppInteractionEventArgs eventargs;
            switch (msg.Type) {
                case AppInteractionMessage.Types.RequireAppInfos:
                    // The hub remembers who asked and runs its own round. When the round ends,
                    // OnReceiveAllAppInfos sends the result back to that client.
                    if (isserver) {
                        this.requiredappid = msg.AppID;
                        this.Post(AppInteractionMessage.Types.RequireAppInfos);
                    }
                    else if (isclient) {
                        // A client asked by the hub answers with its own record only.
                        AppInteractionInfo localinfo = GetLocalAppInfo();
                        this.Post(new AppInteractionMessage(
                            appid,
                            AppInteractionMessage.Types.SendAppInfo,
                            localinfo
                            ), serverid);
                    }
                    break;
                case AppInteractionMessage.Types.RequireOpeningFiles:
                    if (isserver) {
                        this.requiredappid = msg.AppID;
                        this.Post(AppInteractionMessage.Types.RequireOpeningFiles);
                    }
                    else if (isclient) {
                        // A client with no open project sends no file name, but it always sends
                        // the Done marker so the hub's count still advances.
                        if (!string.IsNullOrEmpty(App.MC?.Pro?.Filename)) {
                            this.Post(new AppInteractionMessage(
                                appid,
                                AppInteractionMessage.Types.SendOpeningFile,
                                App.MC.Pro.Filename
                                ), serverid);
                        }
                        this.Post(new AppInteractionMessage(
                            appid,
                            AppInteractionMessage.Types.SendOpeningFilesDone
                            ), serverid);
                    }
                    break;
                case AppInteractionMessage.Types.PostAppInfos:
                    // This is the hub's answer to a request this client made. It replaces the
                    // local list and ends the round.
                    appinfos = msg.Args.Cast<AppInteractionInfo>().ToList();
                    receivedappinfos = true;
                    ReceiveAllAppInfos.Invoke(this, new RoutedEventArgs());
                    break;
                case AppInteractionMessage.Types.PostOpeningFiles:
                    appopeningfiles = msg.Args.Cast<string>().ToList();
                    receivedopeningfiles = true;
                    ReceiveAllAppOpeningFiles.Invoke(this, new RoutedEventArgs());
                    break;
                case AppInteractionMessage.Types.SendAppInfo:
                    // The round ends once there are as many replies as there are clients. The
                    // hub's own entry was added before the request went out.
                    appinfos.Add((AppInteractionInfo)msg.Args[0]);
                    this.clientreceiveddone++;
                    // With three clients the event fires on the third SendAppInfo. Replies that
                    // arrive after the two-second timeout can fire it again.
                    if (this.clientreceiveddone >= clientids.Count()) {
                        receivedappinfos = true;
                        ReceiveAllAppInfos.Invoke(this, new RoutedEventArgs());
                    }
                    break;
                case AppInteractionMessage.Types.SendOpeningFile:
                    // File names only add to the list. The round is counted by
                    // SendOpeningFilesDone, one per client.
                    appopeningfiles.Add((string)msg.Args[0]);
                    break;
                case AppInteractionMessage.Types.SendOpeningFilesDone:
                    clientreceiveddone++;
                    if (clientreceiveddone >= clientids.Count()) {
                        receivedopeningfiles = true;
                        ReceiveAllAppOpeningFiles.Invoke(this, new RoutedEventArgs());
                    }
                    break;
                case AppInteractionMessage.Types.PostAppIDSummaries:
                    // The IDs are unboxed as int and then converted to uint, which matches how the
                    // message stores its arguments.
                    this.serverid = (uint)(int)msg.Args[0];
                    this.clientids = ((uint[])msg.Args[1]).ToList();
                    this.inheritserverid = (uint)(int)msg.Args[2];
                    // The client gives up the hub's temporary ID and uses its process ID, then
                    // reports it through ChangeAppID so the hub can update its lists.
                    Process process = Process.GetCurrentProcess();
                    appid = (uint)process.Id;
                    this.Post(new AppInteractionMessage(appid, AppInteractionMessage.Types.ChangeAppID, appid), this.serverid);
                    this.isappidlegal = true;
                    this.AppIdDetermined?.Invoke(this, new RoutedEventArgs());
                    break;
                case AppInteractionMessage.Types.CloseApp:
                    // On the hub cinfo is the sender's record. On a client it is null and
                    // NoticeClose looks the ID up itself.
                    uint closeid = (uint)(int)msg.Args[0];
                    NoticeClose(closeid, cinfo);
                    break;
                case AppInteractionMessage.Types.CommandCloseApp:
                    // The text is decoded with the same converter the hub used to encode it, and
                    // the read loop waits until the user closes the message box.
                    string noticemsg = Converters.Objects.QConverters.SB.ToSource(msg.Args.Cast<byte>().ToArray());
                    App.MW.ShowMsgBoxAndWait(noticemsg, MessageBoxs.Enum_MessageBoxIcon.Error);
                    remotecommand2close = true;
                    break;
                case AppInteractionMessage.Types.ChangeAppID:
                    if (isserver) {
                        if (cinfo != null) {
                            // The client's entry keeps its place in clientids, and only its value
                            // changes from the temporary ID to the new one.
                            int ind = clientids.IndexOf(cinfo.AppID);
                            uint nid = (uint)(int)msg.Args[0];
                            if (ind >= 0) {
                                clientids[ind] = nid;
                            }
                            // This has to be worked out before cinfo.AppID is overwritten, because
                            // it compares the heir with the old ID.
                            bool heirchanged = inheritserverid == cinfo.AppID && nid != cinfo.AppID;
                            cinfo.AppID = nid;
                            // The heir ID follows the change and is sent to every client again.
                            if (heirchanged) {
                                inheritserverid = nid;
                                Post(AppInteractionMessage.Types.PostAppIDSummaries);
                            }
                        }
                    }
                    break;
                    
                case AppInteractionMessage.Types.Simu_RequireCOM: {
                        // The hub handles this through Simu_BuildCOMLinker. A client that gets it
                        // would send it back to the hub as a request.
                        uint sid = (uint)(int)msg.Args[0];
                        int scid = (int)msg.Args[1];
                        uint tid = (uint)(int)msg.Args[2];
                        int tcid = (int)msg.Args[3];
                        this.Simu_BuildCOMLinker(sid, scid, tid, tcid);
                    }
                    break;
                case AppInteractionMessage.Types.Simu_CloseCOM:
                    // On the hub this is a client's request to close one of its COMs, and the hub
                    // tears down both directions and notifies both ends.
                    if (isserver) {
                        uint sid = (uint)(int)msg.Args[0];
                        int scid = (int)msg.Args[1];
                        Simu_CloseCOM(sid, scid);
                    }
                    else if (isclient) {
                        int stid = (int)msg.Args[0];
                        int stcid = (int)msg.Args[1];
                    }
                    break;

                case AppInteractionMessage.Types.Simu_WriteCOM: {
                        byte[] data = null;
                        // The hub relays the data over its links. A client writes it to its own
                        // COM only when the target app ID is its own.
                        if (isserver) {
                            uint sid = (uint)(int)msg.Args[0];
                            int scid = (int)msg.Args[1];
                            data = (byte[])msg.Args[2];
                            Simu_SendCOM(sid, scid, data);
                        }
                        else if (isclient) {
                            int stid = (int)msg.Args[0];
                            int stcid = (int)msg.Args[1];
                            data = (byte[])msg.Args[2];
                            if(stid == (int)this.AppID)
                            {
                                Simu_WriteCOM(stcid, data);
                            }
                        }
                    }
                    break;
                case AppInteractionMessage.Types.Simu_WriteModbus:
                    if (isserver) {
                        // Client-to-hub requests carry mid, mcid and table. Hub-to-client ones add
                        // the target COM ID before the table, as Simu_SendModbus posts them.
                        uint mid = (uint)msg.Args[0];
                        int mcid = (int)msg.Args[1];
                        ModbusInteractionTable mitable = (ModbusInteractionTable)msg.Args[2];
                        Simu_SendModbus(mid, mcid, mitable);
                    }
                    else if (isclient) {
                        uint mid = (uint)msg.Args[0];
                        int mcid = (int)msg.Args[1];
                        int tsid = (int)msg.Args[2];
                        ModbusInteractionTable mitable = (ModbusInteractionTable)msg.Args[3];
                        Simu_RecvModbus(mid, mcid, tsid, mitable);
                    }
                    break;
                case AppInteractionMessage.Types.Simu_ReturnModbus: {
                        // Both directions use the same five-argument layout. The hub routes it
                        // onward, and the client consumes it.
                        uint mid = (uint)msg.Args[0];
                        int mcid = (int)msg.Args[1];
                        uint sid = (uint)msg.Args[2];
                        int scid = (int)msg.Args[3];
                        ModbusReturnTable mrtable = (ModbusReturnTable)msg.Args[4];
                        if (isserver) {
                            Simu_ReturnModbus(mid, mcid, sid, scid, mrtable);
                        }
                        else if (isclient) {
                            Simu_RecvReturnModbus(mid, mcid, mrtable);
                        }
                    }
                    break;
                case AppInteractionMessage.Types.Simu_ReadCOM:

                    break;
            }
            // Subscribers to Read see every message after the built-in handling above has run.
            eventargs = new AppInteractionEventArgs(msg);
            Read.Invoke(this, eventargs);
            // The next read is armed only after this message has been fully handled, so one
            // stream's messages are processed one at a time and in order.
            ContinueRead(stream, buf, cinfo);
        }

        /// <summary>
        /// 继续读取或结束读取。
        /// </summary>
        private void ContinueRead(PipeStream stream, byte[] buf, ClientInfo cinfo)
        {
            // Reading is re-armed with the same buffer and state object. The chain ends once the
            // stream disconnects, and the hub then drops that client.
            this.reading = stream != null && stream.IsConnected;
            if (this.reading) {
                stream.BeginRead(buf, 0, buf.Length, ReadMessage, cinfo == null ? stream : cinfo);
            }
            else if (cinfo != null && clientinfos.Contains(cinfo)) {
                // On the hub, a client whose stream has dropped is removed as if it had sent
                // CloseApp. A client that loses its hub only stops reading here.
                NoticeClose(cinfo.AppID, cinfo);
            }
        }

        /// <summary>
        /// Each event starts with an empty handler, so the unguarded Invoke calls in ReadMessage
        /// and WriteMessage work even with no subscribers.
        /// </summary>
        public event RoutedEventHandler ReceiveAllAppInfos = (object a, RoutedEventArgs b) => { };
        public event RoutedEventHandler ReceiveAllAppOpeningFiles = (object a, RoutedEventArgs b) => { };
        public event AppInteractionEventHandler Read = (object a, AppInteractionEventArgs b) => { };

        /// <summary>
        /// Handles an instance leaving. If the hub left, this instance relinks. If a client left
        /// and this instance is the hub, the client is removed, the heir is reassigned if needed,
        /// and the new ID list is broadcast.
        /// </summary>
        internal void NoticeClose(uint closeid, ClientInfo cinfo = null)
        {
            if(cinfo == null)
            {
                cinfo = this.clientinfos.FirstOrDefault((_ci) => {
                    return _ci.AppID == closeid;
                });
            }
            // An ID that is neither a known client nor the hub is ignored, so a duplicate close
            // notice has no effect.
            if(cinfo == null && closeid != serverid)
            {
                return;
            }
            // Every instance that sees the hub leave relinks, and Relink chooses between becoming
            // the new hub and reconnecting as a client.
            if (closeid == serverid) {
                this.Relink();
            }
            else {
                // Only the hub keeps the client lists, so a client that hears about another client
                // leaving does nothing.
                if(appid == serverid) {
                    if (!isserver) return;
                    clientids.Remove(closeid);
                    clientinfos.Remove(cinfo);
                    cinfo.Dispose();
                    // When the heir leaves, the first remaining client takes its place. With
                    // clients [9, 13] and heir 9 leaving, the heir becomes 13. With none left it
                    // goes back to 0.
                    if (this.inheritserverid == closeid)
                    {
                        if(this.clientids.Count > 0)
                        {
                            this.inheritserverid = clientids.First();
                        }
                        else
                        {
                            inheritserverid = 0;
                        }
                    }
                    // The broadcast tells the remaining clients the new list and heir, which they
                    // need if the hub later leaves.
                    Post(AppInteractionMessage.Types.PostAppIDSummaries);
                }
            }
        }

        /// <summary>
        /// 数据发送状态。
        /// </summary>
        private bool writing;

        /// <summary>
        /// 获取一个值，该值表示当前工具是否正处于数据写入状态。
        /// </summary>
        public bool Writing => writing;

        /// <summary>
        /// 数据发送操作。
        /// </summary>
        /// <param name="result"></param>
        private void WriteMessage(IAsyncResult result)
        {
            try {
                // The state is always a two-item array: the target (a ClientInfo or the client's
                // pipe stream) and the message just written.
                object[] args = (object[])result.AsyncState;
                AppInteractionMessage msg = (AppInteractionMessage)args[1];
                ClientInfo cinfo = null;
                PipeStream stream = null;
                Queue<AppInteractionMessage> queue = null;
                Func<bool> flagwriting = null;
                byte[] buf = null;
                // On the hub each client has its own queue, buffer and writing flag, and the
                // flagwriting delegate resets whichever flag belongs to this stream.
                if (args[0] is ClientInfo) {
                    cinfo = (ClientInfo)args[0];
                    stream = cinfo.Stream;
                    queue = cinfo.WriteQuene;
                    flagwriting = () => {
                        cinfo.Writing = false;
                        return true;
                    };
                    buf = cinfo.BufOut;
                }
                // On a client the shared writequeue, bufout and writing flag are used.
                if (args[0] is PipeStream) {
                    stream = (PipeStream)args[0];
                    queue = writequeue;
                    flagwriting = () => {
                        this.writing = false;
                        return true;
                    };
                    buf = bufout;
                }
                // EndWrite is skipped on a disconnected stream, and the queue is cleared below.
                if(stream != null && stream.IsConnected) {
                    stream.EndWrite(result);
                    stream.Flush();
                }
                AppInteractionEventArgs eventargs = new AppInteractionEventArgs(msg);
                // Writed fires for each completed message, before the next queued one is started.
                Writed.Invoke(this, eventargs);
                // On a disconnect the pending messages are dropped, and the writing flag is
                // cleared.
                lock (queue) {
                    if (stream == null || !stream.IsConnected) {
                        queue.Clear();
                        flagwriting();
                    }
                    else if (queue.Count() > 0) {
                        // The next message is started inside the same lock that Post uses, so a
                        // message is never queued after the writing flag has been cleared with the
                        // queue left unsent.
                        AppInteractionMessage queuemsg = queue.Dequeue();
                        int len = 0;
                        queuemsg.WriteData(buf, ref len);
                        stream.BeginWrite(buf, 0, len, WriteMessage, new object[] { cinfo == null ? stream : cinfo, queuemsg });
                    }
                    else {
                        flagwriting();
                    }
                }
            } catch (Exception) { }
        }

        /// <summary>
        /// 写入数据完成时。
        /// </summary>
        public event AppInteractionEventHandler Writed = (object a, AppInteractionEventArgs b) => { };

        /// <summary>
        /// 数据发送队列。
        /// </summary>
        private Queue<AppInteractionMessage> writequeue;

        /// <summary>
        /// 所请求的信息返回应用的编号。
        /// </summary>
        private uint requiredappid;

        /// <summary>
        /// 当收到所有已连接的应用的数据信息时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnReceiveAllAppInfos(object sender, RoutedEventArgs e)
        {
            // Only the hub forwards a finished collection, and only when a client asked for it. A
            // round that the hub started itself leaves requiredappid at 0, so nothing is sent.
            if (isserver) {
                // requiredappid is reset after every round, so a later timeout or late reply in
                // the same round does not send the list again.
                if (requiredappid > 0) {
                    this.Post(new AppInteractionMessage(this.appid,
                        AppInteractionMessage.Types.PostAppInfos,
                        appinfos), requiredappid);
                }
                this.requiredappid = 0;
            }
        }

        /// <summary>
        /// 当收到所有已连接的应用的打开过的文件信息时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnReceiveAllAppOpeningFiles(object sender, RoutedEventArgs e)
        {
            // This works the same way as OnReceiveAllAppInfos, but sends the gathered file names
            // with PostOpeningFiles.
            if (isserver) {
                if (requiredappid > 0) {
                    this.Post(new AppInteractionMessage(this.appid,
                        AppInteractionMessage.Types.PostOpeningFiles,
                        appopeningfiles), requiredappid);
                }
                this.requiredappid = 0;
            }
        }
    }
}

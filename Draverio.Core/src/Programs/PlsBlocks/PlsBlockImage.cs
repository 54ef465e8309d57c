/*
 * Holds one PLS block: a list of DXF line, circle and arc entities, plus a name, a file name, a
 * plane system, and three float values for speed, acceleration time and deceleration time. The
 * entities come from one of three sources: a DXF file (CreateDXF), a file header record (Load of
 * PLSBlockHeader), or a CAD route. Each path that builds entities then regenerates the byte Data
 * through PlsBlockDecryptor.GetData. Save of PLSBlockHeader writes the strings and entity records
 * that the header Load reads back, using entity codes 0, 1 and 2. The Parent, Ps, Name and
 * Filename setters raise PropertyChanged, but the header Load and CreateDXF assign fields directly
 * without notification.
 */
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Routes;
using Draverio.Common.Comm.Datas;
using Draverio.Common.DXF;
using Draverio.Common.Files;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.PlsBlocks;
using Draverio.Common.Programs.Planes;
using Draverio.Common.Programs.Values;
using Draverio.Core.CodeSys;
using Draverio.Core.Programs.Planes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml.Linq;

namespace Draverio.Core.Programs.PlsBlocks
{
    /// <summary>
    /// PLSブロックの影クラス
    /// </summary>
    public class PlsBlockImage : IPlsBlockImage, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Shared value types for V, Ac and Dc, each a separate FLOAT type created with the same
        /// two format strings. They are public and assignable, so the constructor re-creates any
        /// that has been set to null.
        /// </summary>
        public static ILadValType ValType_V = Planes.PlaneSystem.CreateValType(Enum_IValDataType.FLOAT, "D0", "K0");
        public static ILadValType ValType_Ac = Planes.PlaneSystem.CreateValType(Enum_IValDataType.FLOAT, "D0", "K0");
        public static ILadValType ValType_Dc = Planes.PlaneSystem.CreateValType(Enum_IValDataType.FLOAT, "D0", "K0");
        /// <summary>
        /// Owning project; PsList reads its Planes, so the constructor and the header Load need it
        /// to be non-null.
        /// </summary>
        private Project parent;
        private IPlaneSystem ps;
        /// <summary>
        /// Model the entities are attached to. It is replaced by CreateDXF and by the version 3.0.6
        /// header Load, and left unchanged when CreateDXF returns early.
        /// </summary>
        private DXFModel dxf;
        private string name;
        private string filename;
        /// <summary>
        /// Entities in path order; entry i of this list pairs with header i of the element headers
        /// written by Save(PLSBlockHeader).
        /// </summary>
        private List<DXFEntity> elements;
        /// <summary>
        /// Byte form of the block. It is regenerated by GetData after the entities change, and read
        /// or written as it stands by the ICommProjectData overloads.
        /// </summary>
        private byte[] data;
        private ILadVal v;
        private ILadVal ac;
        private ILadVal dc;
        // プロパティ等
        /// <summary>
        /// プロジェクト
        /// </summary>
        public Project Parent
        {
            get
            {
                return (this.parent);
            }
            set
            {
                this._SetParent(value);
            }
        }
        IProject IPlsBlockImage.Parent
        {
            get
            {
                return (this.Parent);
            }
        }

        /// <summary>
        /// 指定プロジェクトのプレーンシステム集合
        /// </summary>
        public IEnumerable<IPlaneSystem> PsList
        {
            get
            {
                // Dereferences parent directly, so it throws while Parent is null, for example
                // after Dispose.
                return (this.parent.Planes);
            }
        }
        /// <summary>
        /// プレーンシステム
        /// </summary>
        public IPlaneSystem Ps
        {
            get
            {
                return (this.ps);
            }
            set
            {
                this._SetPs(value);
            }
        }
        /// <summary>
        /// DXF グラフィックオブジェクト
        /// </summary>
        public DXFModel Dxf { get { return (this.dxf); } }
        /// <summary>
        /// 名前
        /// </summary>
        public string Name
        {
            get
            {
                return (this.name);
            }
            set
            {
                this._SetName(value);
            }
        }
        /// <summary>
        /// ファイル名
        /// </summary>
        public string Filename
        {
            get
            {
                return (this.filename);
            }
            set
            {
                this._SetFilename(value);
            }
        }
        /// <summary>
        /// DXF構成要素
        /// </summary>
        public IList<DXFEntity> Elements { get { return (this.elements); } }
        /// <summary>
        /// Reports zero rather than throwing when elements is null.
        /// </summary>
        public int ElementsCount { get { return (this.elements?.Count() ?? 0); } }
        /// <summary>
        /// データデータ [注意：PLSブロックの時だけ管理]
        /// </summary>
        public byte[] Data { get { return (this.data); } }
        /// <summary>
        /// Length of Data, or zero while no data has been generated or loaded.
        /// </summary>
        public int BytesCount { get { return (this.data?.Length ?? 0); } }
        /// <summary>
        /// 速度
        /// </summary>
        public ILadVal V { get { return (this.v); } }
        /// <summary>
        /// 加速時間
        /// </summary>
        public ILadVal Ac { get { return (this.ac); } }
        /// <summary>
        /// 減速時間
        /// </summary>
        public ILadVal Dc { get { return (this.dc); } }

        /// <summary>
        /// プロジェクト設定
        /// </summary>
        /// <param name="value"></param>
        protected void _SetParent(Project value)
        {
            this.parent = value;
            // The notification is raised even when the value is unchanged; the other setters
            // behave the same way.
            this.IvProp("Parent");
        }
        /// <summary>
        /// プレーンシステム設定
        /// </summary>
        /// <param name="value"></param>
        protected void _SetPs(IPlaneSystem value)
        {
            this.ps = value;
            this.IvProp("Ps");
        }
        /// <summary>
        /// 名前設定
        /// </summary>
        /// <param name="value"></param>
        protected void _SetName(string value)
        {
            this.name = value;
            this.IvProp("Name");
        }
        /// <summary>
        /// ファイル名設定
        /// </summary>
        /// <param name="value"></param>
        protected void _SetFilename(string value)
        {
            this.filename = value;
            this.IvProp("Filename");
        }

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="_parent"></param>
        /// <param name="_filename"></param>
        public PlsBlockImage(Project _parent, string _filename)
        {
            // A shared type is re-created only if it was set to null after the static initializer
            // ran. Each instance then gets its own value objects of those types.
            if (ValType_V == null) { ValType_V = PlaneSystem.CreateValType(Enum_IValDataType.FLOAT, "D0", "K0"); }
            if (ValType_Ac == null) { ValType_Ac = PlaneSystem.CreateValType(Enum_IValDataType.FLOAT, "D0", "K0"); }
            if (ValType_Dc == null) { ValType_Dc = PlaneSystem.CreateValType(Enum_IValDataType.FLOAT, "D0", "K0"); }
            this.v = PlaneSystem.CreateVal(PlsBlockImage.ValType_V);
            this.ac = PlaneSystem.CreateVal(PlsBlockImage.ValType_Ac);
            this.dc = PlaneSystem.CreateVal(PlsBlockImage.ValType_Dc);
            this.elements = new List<DXFEntity>();
            this.Parent = _parent;
            this.Filename = _filename;
            // Defaults to the project's first plane system, or null when the project has none. A
            // null _parent throws here, because Planes is read through it.
            this.Ps = this.parent.Planes.FirstOrDefault();
            // Builds the entities and Data from the file immediately. With an empty or missing
            // filename, the instance keeps an empty element list and null Data.
            this.CreateDXF();
        }
        /// <summary>
        /// 解放
        /// </summary>
        public void Dispose()
        {
            // Cleared through the setters so listeners receive change notifications for Ps and
            // Parent.
            this.Ps = null;
            this.Parent = null;
        }

        /// <summary>
        /// XML形式でファイル書き込み
        /// </summary>
        /// <param name="xe"></param>
        public void Save(XElement xe)
        {
        }
        /// <summary>
        /// XML形式でファイル読み込み
        /// </summary>
        /// <param name="xe"></param>
        public void Load(XElement xe)
        {
        }
        /// <summary>
        /// バイナリ形式でファイル書き込み
        /// </summary>
        /// <param name="bw"></param>
        public void Save(BinaryWriter bw)
        {
        }
        /// <summary>
        /// バイナリ形式でファイル読み込み
        /// </summary>
        /// <param name="br"></param>
        public void Load(BinaryReader br)
        {
        }
        /// <summary>
        /// ヘッダー形式でファイル書き込み
        /// </summary>
        /// <param name="header"></param>
        public void Save(PLSBlockHeader header)
        {
            // Zero is written when no plane system is assigned; Load then falls back to the
            // project's first plane system when no ID matches.
            header.dwSystemID = this.ps?.ID ?? 0;
            // String slots 0 to 4 hold filename, name, V, Ac and Dc, in the same order that Load
            // reads spFilename, spName, spVelocity, spAcTime and spDcTime.
            FileFormat.AllocHeaderString(header, 0, this.filename);
            FileFormat.AllocHeaderString(header, 1, this.name);
            FileFormat.AllocHeaderString(header, 2, this.v.Text);
            FileFormat.AllocHeaderString(header, 3, this.ac.Text);
            FileFormat.AllocHeaderString(header, 4, this.dc.Text);
            // Only the version 3.0.6 header carries entity records; other header types receive
            // just the system ID and the five strings.
            if (header is PLSBlockHeader_V3_0_6)
            {
                PLSBlockHeader_V3_0_6 header608 = (PLSBlockHeader_V3_0_6)header;
                // ToArray forces every header to be allocated up front and in element order, so
                // lpElements can point at the first one and _headers[i] pairs with elements[i].
                // Entity types other than line, circle and arc still get a line header slot to
                // keep that pairing, but the loop below writes no fields into it.
                var _headers = this.elements.Select(_ele =>
                {
                    switch (_ele.Type)
                    {
                        case EntityType.LINE:
                            return(FileFormat.AllocHeader(FileHeaderTypes.PLS_LINE));
                        case EntityType.CIRCLE:
                            return(FileFormat.AllocHeader(FileHeaderTypes.PLS_CIRCLE));
                        case EntityType.ARC:
                            return(FileFormat.AllocHeader(FileHeaderTypes.PLS_ARCH));
                        default:
                            return (FileFormat.AllocHeader(FileHeaderTypes.PLS_LINE));
                    }
                }).ToArray();
                header608.dwElementsCount = this.elements.Count();
                // -1 marks an empty element list, for which no header was allocated.
                header608.lpElements = (int)(_headers.FirstOrDefault()?.LPHeader ?? -1);
                for (int i = 0; i < this.elements.Count(); i++)
                {
                    DXFEntity _ele = this.elements[i];
                    var _header = _headers[i];
                    switch (_ele.Type)
                    {
                        case EntityType.LINE:
                            {
                                var _line = _ele as DXFLine;
                                var _l_header = _header.Header as PLSBlockLineHeader;
                                if (_line != null && _l_header != null)
                                {
                                    // The type codes 0, 1 and 2 written in these branches are the
                                    // values Load switches on to choose how to rebuild each
                                    // entity.
                                    _l_header.bEntityType = 0;
                                    _l_header.bReverse = (byte)(_line.IsReverse ? 1 : 0);
                                    _l_header.bIsReal = (byte)(_line.IsReal ? 1 : 0);
                                    // Coordinates are narrowed from double to float, so reloaded
                                    // points can differ slightly from the values saved.
                                    _l_header.fX0 = (float)((DXFLine)_line).StartP.X;
                                    _l_header.fY0 = (float)((DXFLine)_line).StartP.Y;
                                    _l_header.fX1 = (float)((DXFLine)_line).EndP.X;
                                    _l_header.fY1 = (float)((DXFLine)_line).EndP.Y;
                                }
                            }
                            break;
                        case EntityType.CIRCLE:
                            {
                                var _circle = _ele as DXFCircle;
                                var _l_header = _header.Header as PLSBlockCircleHeader;
                                if (_circle != null && _l_header != null)
                                {
                                    _l_header.bEntityType = 1;
                                    _l_header.bReverse = (byte)(_circle.IsReverse ? 1 : 0);
                                    _l_header.fCX = (float)((DXFCircle)_circle).CenterP.X;
                                    _l_header.fCY = (float)((DXFCircle)_circle).CenterP.Y;
                                    _l_header.fR = (float)((DXFCircle)_circle).radius;
                                }
                            }
                            break;
                        case EntityType.ARC:
                            {
                                var _arch = _ele as DXFArc;
                                var _l_header = _header.Header as PLSBlockArchHeader;
                                if (_arch != null && _l_header != null)
                                {
                                    _l_header.bEntityType = 2;
                                    _l_header.bReverse = (byte)(_arch.IsReverse ? 1 : 0);
                                    _l_header.fCX = (float)(_arch as DXFCircle).CenterP.X;
                                    _l_header.fCY = (float)(_arch as DXFCircle).CenterP.Y;
                                    _l_header.fR = (float)(_arch as DXFCircle).radius;
                                    // Only the centre, radius and the two angles are stored for an
                                    // arc; Load recomputes the arc's start and end points from
                                    // them.
                                    _l_header.fA0 = (float)(_arch).SAngle;
                                    _l_header.fA1 = (float)(_arch).EAngle;
                                }
                            }
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// ヘッダー形式でファイル読み込み
        /// </summary>
        /// <param name="header"></param>
        public void Load(PLSBlockHeader header)
        {
            // Falls back to the first plane system when the stored ID is 0 or matches no plane
            // system in the project.
            this.ps = this.PsList.FirstOrDefault(_ps => _ps.ID == header.dwSystemID) ??
                    this.PsList.FirstOrDefault();
            // These fields are assigned directly rather than through the setters, so no
            // PropertyChanged is raised while loading.
            this.filename = FileFormat.GetString(header.spFilename);
            this.name = FileFormat.GetString(header.spName);
            this.v.Text = FileFormat.GetString(header.spVelocity);
            this.ac.Text = FileFormat.GetString(header.spAcTime);
            this.dc.Text = FileFormat.GetString(header.spDcTime);
            // Elements are cleared on both branches; the non-3.0.6 branch refills them only if
            // CreateDXF finds the named file.
            this.elements = new List<DXFEntity>();
            if (header is PLSBlockHeader_V3_0_6)
            {
                PLSBlockHeader_V3_0_6 header608 = (PLSBlockHeader_V3_0_6)header;
                var _lp = header608.lpElements;
                this.dxf = new DXFModel();
                PLSBlockLineHeader _phead;
                // Each record is first read as a line header to get bEntityType, and the pointer
                // advances by the HeaderSize of that line-typed view. A record whose code is not
                // 0, 1 or 2 adds no entity, but the pointer still moves past it.
                for (int i = 0; i < header608.dwElementsCount; i++, _lp += _phead.HeaderSize)
                {
                    _phead = FileFormat.GetHeader(_lp, FileHeaderTypes.PLS_LINE) as PLSBlockLineHeader;
                    switch (_phead.bEntityType)
                    {
                        case 0:
                            {
                                var _line = new DXFLine(this.dxf);
                                _line.IsReal = _phead.bIsReal > 0;
                                _line.IsReverse = _phead.bReverse > 0;
                                _line.StartP = new Point(_phead.fX0, _phead.fY0);
                                _line.EndP = new Point(_phead.fX1, _phead.fY1);
                                this.elements.Add(_line);
                            }
                            break;
                        case 1:
                            {
                                // The same record is re-read through the circle layout to get the
                                // centre and radius, while the reverse flag is taken from the
                                // line-typed view.
                                PLSBlockCircleHeader _p_cheader = FileFormat.GetHeader(_lp, FileHeaderTypes.PLS_CIRCLE) as PLSBlockCircleHeader;
                                var _circle = new DXFCircle(this.dxf);
                                _circle.IsReverse = _phead.bReverse > 0;
                                _circle.CenterP = new Point(_p_cheader.fCX, _p_cheader.fCY);
                                _circle.radius = _p_cheader.fR;
                                this.elements.Add(_circle);
                            }
                            break;
                        case 2:
                            {
                                PLSBlockArchHeader _p_aheader = FileFormat.GetHeader(_lp, FileHeaderTypes.PLS_ARCH) as PLSBlockArchHeader;
                                var _arc = new DXFArc(this.dxf);
                                _arc.IsReverse = _phead.bReverse > 0;
                                _arc.CenterP = new Point(_p_aheader.fCX, _p_aheader.fCY);
                                _arc.radius = _p_aheader.fR;
                                _arc.SAngle = _p_aheader.fA0;
                                _arc.EAngle = _p_aheader.fA1;
                                // The end points are derived from the centre, radius and angles,
                                // because the header stores no points for arcs.
                                _arc.StartP = DXFHelper.ComputePoint(_arc.CenterP, _arc.radius, _arc.SAngle);
                                _arc.EndP = DXFHelper.ComputePoint(_arc.CenterP, _arc.radius, _arc.EAngle);
                                this.elements.Add(_arc);
                            }
                            break;
                    }
                }
                PlsBlockDecryptor _decryptor;
                _decryptor = new PlsBlockDecryptor();
                // Data is regenerated from the rebuilt entities rather than read from the header.
                this.data = _decryptor.GetData(this);

            }
            else
            {
                // Older headers carry no entities, so the geometry is rebuilt from the DXF file
                // named in the header, if that file exists.
                this.CreateDXF();
            }
        }
        /// <summary>
        /// プロジェクトデータ形式で書き込み
        /// </summary>
        /// <param name="commdata"></param>
        public void Save(ICommProjectData commdata)
        {
            // Data is regenerated before writing so the project stream reflects the current
            // entities.
            PlsBlockDecryptor _decryptor = new PlsBlockDecryptor();
            this.data = _decryptor.GetData(this);
            if (this.data == null)
            {
                // With no data, four zero bytes are written at Index in place of a block.
                commdata.Write(commdata.Index, new byte[4], 0, 4);
            }
            else
            {
                commdata.Write(commdata.Index, data, 0, data.Length);
                // Index advances by the block length so the next write continues after this block.
                commdata.Index += data.Length;
            }
        }
        /// <summary>
        /// プロジェクトデータ形式で読み込み
        /// </summary>
        /// <param name="commdata"></param>
        public void Load(ICommProjectData commdata)
        {
            uint _size;
            _size = commdata.ReadUInt();
            this.data = new byte[_size];
            // Stepping Index back four bytes returns it to the size field that ReadUInt consumed,
            // so data starts with the length prefix, and _size counts the whole block including
            // those four bytes. For example, a stored size of 20 yields a 20-byte array whose
            // first four bytes are that size.
            commdata.Index -= 4;
            commdata.Read(commdata.Index, data, 0, data.Length);
            // Moves Index past the whole block, prefix included, ready for the next read.
            commdata.Index += data.Length;
        }
        /// <summary>
        /// ローカルファイルのフォーマットで書き込み
        /// </summary>
        /// <param name="cad"></param>
        public void Save(ICAD cad)
        {
            PlsBlockDecryptor decryptor = new PlsBlockDecryptor();
            decryptor.ToCAD(this, cad);
            // Called only after ToCAD has written this block into cad.
            cad.IvViewport();
        }
        /// <summary>
        /// ローカルファイルのフォーマットで読み込み
        /// </summary>
        /// <param name="cadroute"></param>
        public void Load(ICADRoute cadroute)
        {
            PlsBlockEncryptor encrypter = new PlsBlockEncryptor();
            // FromCADRoute receives this instance, and Data is regenerated afterwards from
            // whatever state that call leaves.
            encrypter.FromCADRoute(cadroute, this);
            PlsBlockDecryptor decryptor = new PlsBlockDecryptor();
            this.data = decryptor.GetData(this);
        }
        /// <summary>
        /// データ内容から暗号化
        /// </summary>
        public void EncryptFromData()
        {
            // Returns without change when no data has been generated or loaded.
            if (this.data == null)
            {
                return;
            }
            PlsBlockEncryptor _encrypter = new PlsBlockEncryptor();
            _encrypter.FromData(this.data, this);
        }
        /// <summary>
        /// DXFデータの形成
        /// </summary>
        public void CreateDXF()
        {
            // Both early returns leave dxf, name, elements and data as they were.
            if (string.IsNullOrEmpty(this.filename))
            {
                return;
            }
            if (!File.Exists(this.filename))
            {
                return;
            }
            this.dxf = new DXFModel();
            this.dxf.Convert(this.filename);
            // The name is the file name without its extension, so frame.dxf gives frame. It is set
            // without raising PropertyChanged.
            this.name = System.IO.Path.GetFileNameWithoutExtension(this.filename);
            this.elements = new List<DXFEntity>();
            // Adds one entity per edge of the graph path, in path order, which is the order
            // Save(PLSBlockHeader) writes them.
            foreach (DXFEdge _edge in dxf.Graph.Path)
            {
                this.elements.Add(_edge.Entity);
            }
            PlsBlockDecryptor _decryptor;
            _decryptor = new PlsBlockDecryptor();
            this.data = _decryptor.GetData(this);
        }

        // i/f変更通知系
        /// <summary>
        /// INotifyPropertyChangedインターフェイス
        /// プロパティ変更通知イベント
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティ値が変更されたことを通知する
        /// </summary>
        protected void IvProp(string name)
        {
            // Nothing is raised when no handler is attached. Otherwise this instance is passed as
            // sender together with the given property name.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}

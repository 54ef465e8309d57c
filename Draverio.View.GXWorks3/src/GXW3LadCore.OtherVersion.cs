/*
 * Connects a ladder program to its grid view and turns user edits into undoable commands. The
 * static constructor runs once and builds a shared catalogue of unit formats. The catalogue is
 * indexed by name and by unit type and grouped into category nodes. Each instance rebuilds its
 * drawn layout in Update: drawn networks, a running row height, and a map from each ladder network
 * to its drawn network. GetItem, TryGetLocation and the Select methods read that layout, while
 * editing methods build command objects from the selection and typed text and pass them to
 * CmdSync. Normalize and NormalizeBeforeConversion rewrite the network list in place and relink
 * SFC units and book-at entries to the new positions.
 */
using Draverio.Common;
using Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.Compile.DirectlyAsse;
using Draverio.Common.Maths;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.STLs;
using Draverio.Common.UI;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;
using Draverio.View.GXWorks3.Cmds;
using Draverio.View.GXWorks3.Units;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;

namespace Draverio.View.GXWorks3
{
    /// <summary>
    /// ラダープログラムのプレゼンターです。
    /// </summary>
    public class GXW3LadCore : IGXW3LadCore, INotifyPropertyChanged
    {
        /// <summary>
        /// ラダーユニットの一覧を取得します。
        /// </summary>
        public static readonly List<GXW3UnitFormat> UnitList = new List<GXW3UnitFormat>();

        /// <summary>
        /// ラダーユニットの名前による辞書を取得します。
        /// </summary>
        public static readonly Dictionary<string, GXW3UnitFormat> UnitOfNames = new Dictionary<string, GXW3UnitFormat>();

        /// <summary>
        /// ラダーユニットのGXW2による区分番号による辞書を取得します。
        /// </summary>
        public static readonly Dictionary<Enum_ILadUnitType, GXW3UnitFormat> UnitOfOlds = new Dictionary<Enum_ILadUnitType, GXW3UnitFormat>();

        /// <summary>
        /// ２段表記のラダープログラムのユニット名の一覧項目一覧情報を取得します。
        /// </summary>
        public static readonly GXW3UnitTreeList UnitTreeList = new GXW3UnitTreeList();

        /// <summary>
        /// 編集が上書きであれば真です。編集が挿入であれば偽です。
        /// </summary>
        private static bool _g_isinsertmode = false;

        /// <summary>
        /// ラダープログラム。
        /// </summary>
        private ILad lad;

        /// <summary>
        /// 管理しているビュー。
        /// </summary>
        private GXW3LadView view;

        /// <summary>
        /// 接続モード。
        /// </summary>
        private GXW3LadAccessMode accessmode;

        /// <summary>
        /// ビューポートの最終位置。
        /// </summary>
        private IntRect lastviewport;

        /// <summary>
        /// 横容量。
        /// </summary>
        private int capacitywidth;

        /// <summary>
        /// 描画高さ。
        /// </summary>
        private int height;

        /// <summary>
        /// 描画ユーティリティのネットワークのリスト。
        /// </summary>
        private List<GXW3LadNet> nets;

        /// <summary>
        /// ネットワークIDの変遷。
        /// </summary>
        private List<int> oldnetindics;

        /// <summary>
        /// 終了行。
        /// </summary>
        private GXW3LadRow endline;

        /// <summary>
        /// 選択中の点。
        /// </summary>
        private IntPoint selectedpoint;

        /// <summary>
        /// 選択中矩形。
        /// </summary>
        private IntRect selectedrect;

        /// <summary>
        /// 選択範囲。
        /// </summary>
        private IntRect selectedrange;

        /// <summary>
        /// 対応したSFC。
        /// </summary>
        private ISfcUnit sfcunit;

        /// <summary>
        /// 選択中のラダーユニット。
        /// </summary>
        private ILadUnit selectedunit;

        /// <summary>
        /// 前回の名もなき根のポインター。
        /// </summary>
        private string lastpointer;

        /// <summary>
        /// 選択中のネットワーク。
        /// </summary>
        private GXW3LadNet selectednet;

        /// <summary>
        /// 選択中のマス。
        /// </summary>
        private GXW3LadItem selecteditem;

        /// <summary>
        /// 選択中のユニットの範囲。
        /// </summary>
        private IntRect selectedunitrange;

        /// <summary>
        /// 検索用にキャッシュしたネットワーク位置。
        /// </summary>
        private int cachenetindex;

        /// <summary>
        /// 検索用にキャッシュしたネットワーク開始行。
        /// </summary>
        private int cacherowcount;

        /// <summary>
        /// 編集が上書きであれば真です。編集が挿入であれば偽です。
        /// </summary>
        public static bool IsInsertMode
        {
            get
            {
                // The flag is static, so setting it through any presenter changes how every
                // instance's SetUnit behaves: true sends the new unit through GXW3LadCmdInsert,
                // false through GXW3LadCmdCover.
                return _g_isinsertmode;
            }
            set
            {
                _g_isinsertmode = value;
            }
        }

        /// <summary>
        /// Runs once, before the type is first used, and fills UnitTreeList, UnitList, UnitOfNames
        /// and UnitOfOlds. These collections are static, so every presenter shares one catalogue,
        /// and the constructor never clears them before filling.
        /// </summary>
        static GXW3LadCore()
        {
            // One category node is created for every enum value before any format is sorted into
            // it, so the FirstOrDefault lookup further down finds its target; categories that end
            // up with no formats are pruned at the end of this constructor.
            foreach (Enum_GXW3UnitCategory Enum in Enum.GetValues(typeof(Enum_GXW3UnitCategory)))
            {
                GXW3UnitCategory cate = new GXW3UnitCategory(Enum);
                GXW3LadCore.UnitTreeList.Items.Add(cate);
            }

            foreach (LadUnitType ty in LadUnitType.List)
            {
                // Types whose IsUsed is false produce no format at all, so they are absent from
                // the list, both dictionaries and the tree.
                if (!ty.IsUsed)
                {
                    continue;
                }

                // NOP and LDDEMPTY are skipped even when they are in use, so neither one can be
                // looked up by name or by type in the catalogue.
                switch (ty.E)
                {
                    case Enum_ILadUnitType.NOP:
                    case Enum_ILadUnitType.LDDEMPTY:
                        continue;
                }

                // Collects the base format and any variants created for this type, so that all of
                // them land in the same category node and in UnitList together.
                List<GXW3UnitFormat> formats = new List<GXW3UnitFormat>();
                // Convinence is the fallback category for any type not listed in the switch below;
                // EADD, ESUB, EMUL and EDIV, for example, have no case here and end up in it.
                Enum_GXW3UnitCategory enumcate = Enum_GXW3UnitCategory.Convinence;
                switch (ty.E)
                {
                    case Enum_ILadUnitType.LD:
                    case Enum_ILadUnitType.LDI:
                    case Enum_ILadUnitType.LDIM:
                    case Enum_ILadUnitType.LDIIM:
                    case Enum_ILadUnitType.LDP:
                    case Enum_ILadUnitType.LDF:
                    case Enum_ILadUnitType.LDPI:
                    case Enum_ILadUnitType.LDFI:
                        enumcate = Enum_GXW3UnitCategory.Contact;
                        break;
                    case Enum_ILadUnitType.MPS:
                    case Enum_ILadUnitType.MRD:
                    case Enum_ILadUnitType.MPP:
                        enumcate = Enum_GXW3UnitCategory.Merge;
                        break;
                    case Enum_ILadUnitType.OUT:
                    case Enum_ILadUnitType.SET:
                    case Enum_ILadUnitType.RST:
                    case Enum_ILadUnitType.PLS:
                    case Enum_ILadUnitType.PLF:
                    case Enum_ILadUnitType.BSET:
                    case Enum_ILadUnitType.BRST:
                    case Enum_ILadUnitType.NEG:
                    case Enum_ILadUnitType.MCR_MCRE:
                        enumcate = Enum_GXW3UnitCategory.Output;
                        break;
                    case Enum_ILadUnitType.SFT_SFTP:
                        enumcate = Enum_GXW3UnitCategory.Shift;
                        break;
                    case Enum_ILadUnitType.DEFINE_EMPTY_STEP:
                    case Enum_ILadUnitType.DSTL:
                    case Enum_ILadUnitType.DSTP:
                        enumcate = Enum_GXW3UnitCategory.Step;
                        break;
                    case Enum_ILadUnitType.LD_EQ:
                    case Enum_ILadUnitType.LD_NE:
                    case Enum_ILadUnitType.LD_GE:
                    case Enum_ILadUnitType.LD_LE:
                    case Enum_ILadUnitType.LD_GT:
                    case Enum_ILadUnitType.LD_LT:
                    case Enum_ILadUnitType.LDD_EQ:
                    case Enum_ILadUnitType.LDD_NE:
                    case Enum_ILadUnitType.LDD_GE:
                    case Enum_ILadUnitType.LDD_LE:
                    case Enum_ILadUnitType.LDD_GT:
                    case Enum_ILadUnitType.LDD_LT:
                    case Enum_ILadUnitType.LDE_EQ:
                    case Enum_ILadUnitType.LDE_NE:
                    case Enum_ILadUnitType.LDE_GE:
                    case Enum_ILadUnitType.LDE_LE:
                    case Enum_ILadUnitType.LDE_GT:
                    case Enum_ILadUnitType.LDE_LT:
                    case Enum_ILadUnitType.LDS_EQ:
                    case Enum_ILadUnitType.LDS_NE:
                    case Enum_ILadUnitType.LDS_GE:
                    case Enum_ILadUnitType.LDS_LE:
                    case Enum_ILadUnitType.LDS_GT:
                    case Enum_ILadUnitType.LDS_LT:
                    case Enum_ILadUnitType.LDB_EQ:
                    case Enum_ILadUnitType.LDB_NE:
                    case Enum_ILadUnitType.LDB_GE:
                    case Enum_ILadUnitType.LDB_LE:
                    case Enum_ILadUnitType.LDB_GT:
                    case Enum_ILadUnitType.LDB_LT:
                    case Enum_ILadUnitType.LDDB_EQ:
                    case Enum_ILadUnitType.LDDB_NE:
                    case Enum_ILadUnitType.LDDB_GE:
                    case Enum_ILadUnitType.LDDB_LE:
                    case Enum_ILadUnitType.LDDB_GT:
                    case Enum_ILadUnitType.LDDB_LT:
                        enumcate = Enum_GXW3UnitCategory.Compare;
                        break;
                    case Enum_ILadUnitType.ADD:
                    case Enum_ILadUnitType.DADD:
                    case Enum_ILadUnitType.SUB:
                    case Enum_ILadUnitType.DSUB:
                    case Enum_ILadUnitType.MUL:
                    case Enum_ILadUnitType.DMUL:
                    case Enum_ILadUnitType.DIV:
                    case Enum_ILadUnitType.DDIV:
                    case Enum_ILadUnitType.INC:
                    case Enum_ILadUnitType.DINC:
                    case Enum_ILadUnitType.DEC:
                    case Enum_ILadUnitType.DDEC:
                    case Enum_ILadUnitType.SQR:
                    case Enum_ILadUnitType.ABS:
                    case Enum_ILadUnitType.MAX:
                    case Enum_ILadUnitType.MIN:
                    case Enum_ILadUnitType.BADD:
                    case Enum_ILadUnitType.BSUB:
                    case Enum_ILadUnitType.BMUL:
                    case Enum_ILadUnitType.BDIV:
                    case Enum_ILadUnitType.DBADD:
                    case Enum_ILadUnitType.DBSUB:
                    case Enum_ILadUnitType.DBMUL:
                    case Enum_ILadUnitType.DBDIV:
                        enumcate = Enum_GXW3UnitCategory.Mathimatical;
                        break;
                    case Enum_ILadUnitType.CML:
                    case Enum_ILadUnitType.DCML:
                    case Enum_ILadUnitType.DMOV:
                    case Enum_ILadUnitType.MOV:
                    case Enum_ILadUnitType.EMOV:
                    case Enum_ILadUnitType.BMOV:
                    case Enum_ILadUnitType.FMOV:
                    case Enum_ILadUnitType.XCH:
                    case Enum_ILadUnitType.DXCH:
                    case Enum_ILadUnitType.EXCH:
                    case Enum_ILadUnitType.SWAP:
                    case Enum_ILadUnitType.DFMOV:
                    case Enum_ILadUnitType.BXCH:
                    case Enum_ILadUnitType.PRUN:
                    case Enum_ILadUnitType.DPRUN:
                    case Enum_ILadUnitType.SMOV:
                    case Enum_ILadUnitType.DSWAP:
                        enumcate = Enum_GXW3UnitCategory.DataTransform;
                        break;
                    case Enum_ILadUnitType.WAND:
                    case Enum_ILadUnitType.DAND:
                    case Enum_ILadUnitType.WOR:
                    case Enum_ILadUnitType.DOR:
                    case Enum_ILadUnitType.WXOR:
                    case Enum_ILadUnitType.DXOR:
                    case Enum_ILadUnitType.WXNR:
                    case Enum_ILadUnitType.DXNR:
                    case Enum_ILadUnitType.BKAND:
                    case Enum_ILadUnitType.BKOR:
                    case Enum_ILadUnitType.BKXOR:
                    case Enum_ILadUnitType.BKXNR:
                        enumcate = Enum_GXW3UnitCategory.Logicalculation;
                        break;
                    case Enum_ILadUnitType.SFR:
                    case Enum_ILadUnitType.SFL:
                    case Enum_ILadUnitType.BSFR:
                    case Enum_ILadUnitType.BSFL:
                    case Enum_ILadUnitType.DSFR:
                    case Enum_ILadUnitType.DSFL:
                    case Enum_ILadUnitType.ROR:
                    case Enum_ILadUnitType.ROL:
                    case Enum_ILadUnitType.RCR:
                    case Enum_ILadUnitType.RCL:
                    case Enum_ILadUnitType.DROR:
                    case Enum_ILadUnitType.DROL:
                        enumcate = Enum_GXW3UnitCategory.DataShift;
                        break;
                    case Enum_ILadUnitType.TEST:
                    case Enum_ILadUnitType.DTEST:
                    case Enum_ILadUnitType.BKRST:
                    case Enum_ILadUnitType.ZRST:
                        enumcate = Enum_GXW3UnitCategory.BitProcess;
                        break;
                    case Enum_ILadUnitType.INT2DINT:
                    case Enum_ILadUnitType.DINT2INT:
                    case Enum_ILadUnitType.DINT2FLT:
                    case Enum_ILadUnitType.BCD:
                    case Enum_ILadUnitType.BIN:
                    case Enum_ILadUnitType.FLT2DINT:
                    case Enum_ILadUnitType.DFLT:
                    case Enum_ILadUnitType.INT2FLT:
                    case Enum_ILadUnitType.FLT2INT:
                    case Enum_ILadUnitType.GRY:
                    case Enum_ILadUnitType.DGRY:
                    case Enum_ILadUnitType.GBIN:
                    case Enum_ILadUnitType.DGBIN:
                    case Enum_ILadUnitType.ENEG:
                    case Enum_ILadUnitType.DNEG:
                    case Enum_ILadUnitType.DBCD:
                    case Enum_ILadUnitType.DBIN:
                        enumcate = Enum_GXW3UnitCategory.DataConversion;
                        break;
                    case Enum_ILadUnitType.SCJ:
                    case Enum_ILadUnitType.JMP:
                        enumcate = Enum_GXW3UnitCategory.ProgramBranch;
                        break;
                    case Enum_ILadUnitType.CALL:
                    case Enum_ILadUnitType.DI:
                    case Enum_ILadUnitType.EI:
                    case Enum_ILadUnitType.IMASK:
                    case Enum_ILadUnitType.IRET:
                        enumcate = Enum_GXW3UnitCategory.ProgramExecuteControl;
                        break;
                    case Enum_ILadUnitType.FOR:
                    case Enum_ILadUnitType.NEXT:
                    case Enum_ILadUnitType.BREAK:
                    case Enum_ILadUnitType.BREAKP:
                    case Enum_ILadUnitType.FCALL:
                    case Enum_ILadUnitType.FCALLP:
                    case Enum_ILadUnitType.ECALL:
                    case Enum_ILadUnitType.ECALLP:
                        enumcate = Enum_GXW3UnitCategory.Cycle;
                        break;
                    case Enum_ILadUnitType.SER:
                    case Enum_ILadUnitType.DSER:
                    case Enum_ILadUnitType.SUM:
                    case Enum_ILadUnitType.DSUM:
                    case Enum_ILadUnitType.DECO:
                    case Enum_ILadUnitType.ENCO:
                    case Enum_ILadUnitType.SEG:
                    case Enum_ILadUnitType.DIS:
                    case Enum_ILadUnitType.UNI:
                    case Enum_ILadUnitType.NDIS:
                    case Enum_ILadUnitType.NUNI:
                    case Enum_ILadUnitType.WTOB:
                    case Enum_ILadUnitType.BTOW:
                    case Enum_ILadUnitType.SORT:
                        enumcate = Enum_GXW3UnitCategory.DataProcess;
                        break;
                    case Enum_ILadUnitType.END:
                    case Enum_ILadUnitType.FEND:
                    case Enum_ILadUnitType.STOP:
                    case Enum_ILadUnitType.PAUSE:
                    case Enum_ILadUnitType.GOEND:
                    case Enum_ILadUnitType.NOPLF:
                    case Enum_ILadUnitType.PAGE:
                        enumcate = Enum_GXW3UnitCategory.Structure;
                        break;
                    case Enum_ILadUnitType.FIFW:
                    case Enum_ILadUnitType.FIFR:
                    case Enum_ILadUnitType.FPOP:
                    case Enum_ILadUnitType.FINS:
                    case Enum_ILadUnitType.FDEL:
                    case Enum_ILadUnitType.FCLR:
                        enumcate = Enum_GXW3UnitCategory.DataListOperation;
                        break;
                    case Enum_ILadUnitType.STR:
                    case Enum_ILadUnitType.DSTR:
                    case Enum_ILadUnitType.VAL:
                    case Enum_ILadUnitType.DVAL:
                    case Enum_ILadUnitType.ESTR:
                    case Enum_ILadUnitType.EVAL:
                    case Enum_ILadUnitType.LEN:
                    case Enum_ILadUnitType.RIGHT:
                    case Enum_ILadUnitType.LEFT:
                        enumcate = Enum_GXW3UnitCategory.StringOperation;
                        break;
                    case Enum_ILadUnitType.LIMIT:
                    case Enum_ILadUnitType.DLIMIT:
                    case Enum_ILadUnitType.BAND:
                    case Enum_ILadUnitType.DBAND:
                    case Enum_ILadUnitType.ZONE:
                    case Enum_ILadUnitType.DZONE:
                    case Enum_ILadUnitType.SCL:
                    case Enum_ILadUnitType.DSCL:
                    case Enum_ILadUnitType.SCL2:
                    case Enum_ILadUnitType.DSCL2:
                    case Enum_ILadUnitType.ELIMIT:
                    case Enum_ILadUnitType.EBAND:
                    case Enum_ILadUnitType.EZONE:
                    case Enum_ILadUnitType.ESCL:
                    case Enum_ILadUnitType.ESCL2:
                    case Enum_ILadUnitType.RSET:
                    case Enum_ILadUnitType.QDRSET:
                        enumcate = Enum_GXW3UnitCategory.DataControl;
                        break;
                    case Enum_ILadUnitType.DATERD:
                    case Enum_ILadUnitType.DATEWR:
                    case Enum_ILadUnitType.DATEADD:
                    case Enum_ILadUnitType.DATESUB:
                    case Enum_ILadUnitType.HOUR:
                    case Enum_ILadUnitType.DHOUR:
                    case Enum_ILadUnitType.SECOND:
                    case Enum_ILadUnitType.DSECOND:
                    case Enum_ILadUnitType.TCMP:
                    case Enum_ILadUnitType.TZCP:
                        enumcate = Enum_GXW3UnitCategory.DateAndTime;
                        break;
                    case Enum_ILadUnitType.PIDINIT:
                    case Enum_ILadUnitType.PIDCONT:
                        enumcate = Enum_GXW3UnitCategory.PID;
                        break;
                    case Enum_ILadUnitType.SPD:
                    case Enum_ILadUnitType.DSPD:
                    case Enum_ILadUnitType.PLSY:
                    case Enum_ILadUnitType.DPLSY:
                    case Enum_ILadUnitType.PWM:
                    case Enum_ILadUnitType.DPWM:
                    case Enum_ILadUnitType.PLSR:
                    case Enum_ILadUnitType.DPLSR:
                    case Enum_ILadUnitType.DRVI:
                    case Enum_ILadUnitType.DDRVI:
                    case Enum_ILadUnitType.DRVA:
                    case Enum_ILadUnitType.DDRVA:
                        enumcate = Enum_GXW3UnitCategory.Pulses;
                        break;
                }

                // The base format comes first in formats for every kept type, and it is the only
                // format ever stored in UnitOfOlds.
                GXW3UnitFormat UnitFormat = new GXW3UnitFormat(ty);
                // On the base format, InitializeInputors runs before NewName is assigned below;
                // the variant formats further down assign NewName and Logic first and then call
                // InitializeInputors.
                UnitFormat.InitializeInputors();
                formats.Add(UnitFormat);

                // Gives comparison, conversion, logic, move and double-word arithmetic types the
                // display name used in the grid; for example LDD_EQ is named "D=" and DBDIV is
                // named "DB/", while types with no case keep the name the format got from its
                // type.
                switch (ty.E)
                {
                    case Enum_ILadUnitType.LD_EQ:
                        UnitFormat.NewName = "=";
                        break;
                    case Enum_ILadUnitType.LD_NE:
                        UnitFormat.NewName = "<>";
                        break;
                    case Enum_ILadUnitType.LD_GE:
                        UnitFormat.NewName = ">=";
                        break;
                    case Enum_ILadUnitType.LD_LE:
                        UnitFormat.NewName = "<=";
                        break;
                    case Enum_ILadUnitType.LD_GT:
                        UnitFormat.NewName = ">";
                        break;
                    case Enum_ILadUnitType.LD_LT:
                        UnitFormat.NewName = "<";
                        break;
                    case Enum_ILadUnitType.LDD_EQ:
                        UnitFormat.NewName = "D=";
                        break;
                    case Enum_ILadUnitType.LDD_NE:
                        UnitFormat.NewName = "D<>";
                        break;
                    case Enum_ILadUnitType.LDD_GE:
                        UnitFormat.NewName = "D>=";
                        break;
                    case Enum_ILadUnitType.LDD_LE:
                        UnitFormat.NewName = "D<=";
                        break;
                    case Enum_ILadUnitType.LDD_GT:
                        UnitFormat.NewName = "D>";
                        break;
                    case Enum_ILadUnitType.LDD_LT:
                        UnitFormat.NewName = "D<";
                        break;
                    case Enum_ILadUnitType.LDE_EQ:
                        UnitFormat.NewName = "E=";
                        break;
                    case Enum_ILadUnitType.LDE_NE:
                        UnitFormat.NewName = "E<>";
                        break;
                    case Enum_ILadUnitType.LDE_GE:
                        UnitFormat.NewName = "E>=";
                        break;
                    case Enum_ILadUnitType.LDE_LE:
                        UnitFormat.NewName = "E<=";
                        break;
                    case Enum_ILadUnitType.LDE_GT:
                        UnitFormat.NewName = "E>";
                        break;
                    case Enum_ILadUnitType.LDE_LT:
                        UnitFormat.NewName = "E<";
                        break;
                    case Enum_ILadUnitType.INT2DINT:
                        UnitFormat.NewName = "INT2DINT";
                        break;
                    case Enum_ILadUnitType.DINT2INT:
                        UnitFormat.NewName = "DINT2INT";
                        break;
                    case Enum_ILadUnitType.DINT2FLT:
                        UnitFormat.NewName = "DINT2FLT";
                        break;
                    case Enum_ILadUnitType.INT2FLT:
                        UnitFormat.NewName = "INT2FLT";
                        break;
                    case Enum_ILadUnitType.FLT2INT:
                        UnitFormat.NewName = "FLT2INT";
                        break;
                    case Enum_ILadUnitType.FLT2DINT:
                        UnitFormat.NewName = "FLT2DINT";
                        break;
                    case Enum_ILadUnitType.DBIN:
                        UnitFormat.NewName = "DBIN";
                        break;
                    case Enum_ILadUnitType.DBCD:
                        UnitFormat.NewName = "DBCD";
                        break;
                    case Enum_ILadUnitType.CML:
                        UnitFormat.NewName = "CML";
                        break;
                    case Enum_ILadUnitType.DCML:
                        UnitFormat.NewName = "DCML";
                        break;
                    case Enum_ILadUnitType.WAND:
                        UnitFormat.NewName = "WAND";
                        break;
                    case Enum_ILadUnitType.DAND:
                        UnitFormat.NewName = "DAND";
                        break;
                    case Enum_ILadUnitType.WOR:
                        UnitFormat.NewName = "WOR";
                        break;
                    case Enum_ILadUnitType.DOR:
                        UnitFormat.NewName = "DOR";
                        break;
                    case Enum_ILadUnitType.WXOR:
                        UnitFormat.NewName = "WXOR";
                        break;
                    case Enum_ILadUnitType.DXOR:
                        UnitFormat.NewName = "DXOR";
                        break;
                    case Enum_ILadUnitType.WXNR:
                        UnitFormat.NewName = "WXNR";
                        break;
                    case Enum_ILadUnitType.DXNR:
                        UnitFormat.NewName = "DXNR";
                        break;
                    case Enum_ILadUnitType.DMOV:
                        UnitFormat.NewName = "DMOV";
                        break;
                    case Enum_ILadUnitType.EMOV:
                        UnitFormat.NewName = "EMOV";
                        break;
                    case Enum_ILadUnitType.DFMOV:
                        UnitFormat.NewName = "DFMOV";
                        break;
                    case Enum_ILadUnitType.DSWAP:
                        UnitFormat.NewName = "DSWAP";
                        break;
                    case Enum_ILadUnitType.DPRUN:
                        UnitFormat.NewName = "DPRUN";
                        break;
                    case Enum_ILadUnitType.DXCH:
                        UnitFormat.NewName = "DXCH";
                        break;
                    case Enum_ILadUnitType.EXCH:
                        UnitFormat.NewName = "EXCH";
                        break;
                    case Enum_ILadUnitType.BMOV:
                        UnitFormat.NewName = "BMOV";
                        break;
                    case Enum_ILadUnitType.DADD:
                        UnitFormat.NewName = "D+";
                        break;
                    case Enum_ILadUnitType.DSUB:
                        UnitFormat.NewName = "D-";
                        break;
                    case Enum_ILadUnitType.DMUL:
                        UnitFormat.NewName = "D*";
                        break;
                    case Enum_ILadUnitType.DDIV:
                        UnitFormat.NewName = "D/";
                        break;
                    case Enum_ILadUnitType.DINC:
                        UnitFormat.NewName = "DINC";
                        break;
                    case Enum_ILadUnitType.DDEC:
                        UnitFormat.NewName = "DDEC";
                        break;
                    case Enum_ILadUnitType.EADD:
                        UnitFormat.NewName = "E+";
                        break;
                    case Enum_ILadUnitType.ESUB:
                        UnitFormat.NewName = "E-";
                        break;
                    case Enum_ILadUnitType.EMUL:
                        UnitFormat.NewName = "E*";
                        break;
                    case Enum_ILadUnitType.EDIV:
                        UnitFormat.NewName = "E/";
                        break;
                    case Enum_ILadUnitType.BADD:
                        UnitFormat.NewName = "B+";
                        break;
                    case Enum_ILadUnitType.BSUB:
                        UnitFormat.NewName = "B-";
                        break;
                    case Enum_ILadUnitType.BMUL:
                        UnitFormat.NewName = "B*";
                        break;
                    case Enum_ILadUnitType.BDIV:
                        UnitFormat.NewName = "B/";
                        break;
                    case Enum_ILadUnitType.DBADD:
                        UnitFormat.NewName = "DB+";
                        break;
                    case Enum_ILadUnitType.DBSUB:
                        UnitFormat.NewName = "DB-";
                        break;
                    case Enum_ILadUnitType.DBMUL:
                        UnitFormat.NewName = "DB*";
                        break;
                    case Enum_ILadUnitType.DBDIV:
                        UnitFormat.NewName = "DB/";
                        break;
                }
                // Keys are only added when absent, so the first format registered under a name
                // keeps it and later duplicates are dropped silently instead of throwing.
                if (!UnitOfNames.ContainsKey(UnitFormat.Name))
                {
                    UnitOfNames.Add(UnitFormat.Name, UnitFormat);
                }
                // UnitOfOlds maps each unit type to its base format only; the symbol, AND and OR
                // variants created below are never added to it.
                if (!UnitOfOlds.ContainsKey(ty.E))
                {
                    UnitOfOlds.Add(ty.E, UnitFormat);
                }

                // Only the twelve arithmetic types listed here get a second, symbol-named format;
                // for example ADD yields the base format plus one named "+".
                string Text0 = null;
                switch (ty.E)
                {
                    case Enum_ILadUnitType.ADD:
                        Text0 = "+";
                        break;
                    case Enum_ILadUnitType.SUB:
                        Text0 = "-";
                        break;
                    case Enum_ILadUnitType.MUL:
                        Text0 = "*";
                        break;
                    case Enum_ILadUnitType.DIV:
                        Text0 = "/";
                        break;
                    case Enum_ILadUnitType.DADD:
                        Text0 = "D+";
                        break;
                    case Enum_ILadUnitType.DSUB:
                        Text0 = "D-";
                        break;
                    case Enum_ILadUnitType.DMUL:
                        Text0 = "D*";
                        break;
                    case Enum_ILadUnitType.DDIV:
                        Text0 = "D/";
                        break;
                    case Enum_ILadUnitType.EADD:
                        Text0 = "E+";
                        break;
                    case Enum_ILadUnitType.ESUB:
                        Text0 = "E-";
                        break;
                    case Enum_ILadUnitType.EMUL:
                        Text0 = "E*";
                        break;
                    case Enum_ILadUnitType.EDIV:
                        Text0 = "E/";
                        break;
                }

                if (!string.IsNullOrEmpty(Text0))
                {
                    // The variant wraps the same type as the base format, with NewName set before
                    // its inputors are initialised.
                    GXW3UnitFormat UnitFormat1 = new GXW3UnitFormat(ty);
                    UnitFormat1.NewName = Text0;
                    UnitFormat1.InitializeInputors();
                    formats.Add(UnitFormat1);

                    // For DADD, DSUB, DMUL and DDIV the base format was already given the same
                    // text ("D+" and so on) in the switch above. If that text is already a key,
                    // this variant still goes into formats and UnitList but not into UnitOfNames.
                    if (!UnitOfNames.ContainsKey(Text0))
                    {
                        UnitOfNames.Add(Text0, UnitFormat1);
                    }
                }

                string Text1 = null;
                string Text2 = null;
                // Only the eight contact types get AND and OR variants; for example LD ends up
                // with three formats in its category: the base one, "AND" with Logic set to And,
                // and "OR" with Logic set to Or.
                switch (ty.E)
                {
                    case Enum_ILadUnitType.LD:
                        Text1 = "AND";
                        Text2 = "OR";
                        break;
                    case Enum_ILadUnitType.LDI:
                        Text1 = "ANDI";
                        Text2 = "ORI";
                        break;
                    case Enum_ILadUnitType.LDIM:
                        Text1 = "ANDIM";
                        Text2 = "ORIM";
                        break;
                    case Enum_ILadUnitType.LDIIM:
                        Text1 = "ANDIIM";
                        Text2 = "ORIIM";
                        break;
                    case Enum_ILadUnitType.LDP:
                        Text1 = "ANDP";
                        Text2 = "ORP";
                        break;
                    case Enum_ILadUnitType.LDF:
                        Text1 = "ANDF";
                        Text2 = "ORF";
                        break;
                    case Enum_ILadUnitType.LDPI:
                        Text1 = "ANDPI";
                        Text2 = "ORPI";
                        break;
                    case Enum_ILadUnitType.LDFI:
                        Text1 = "ANDFI";
                        Text2 = "ORFI";
                        break;
                }

                if (!string.IsNullOrEmpty(Text1))
                {
                    GXW3UnitFormat UnitFormat3 = new GXW3UnitFormat(ty);
                    UnitFormat3.Logic = Enum_GXW3UnitLogic.And;
                    UnitFormat3.NewName = Text1;
                    UnitFormat3.InitializeInputors();
                    formats.Add(UnitFormat3);

                    if (!GXW3LadCore.UnitOfNames.ContainsKey(Text1))
                    {
                        UnitOfNames.Add(Text1, UnitFormat3);
                    }
                }
                if (!string.IsNullOrEmpty(Text2))
                {
                    GXW3UnitFormat UnitFormat4 = new GXW3UnitFormat(ty);
                    UnitFormat4.Logic = Enum_GXW3UnitLogic.Or;
                    UnitFormat4.NewName = Text2;
                    UnitFormat4.InitializeInputors();
                    formats.Add(UnitFormat4);


                    if (!GXW3LadCore.UnitOfNames.ContainsKey(Text2))
                    {
                        UnitOfNames.Add(Text2, UnitFormat4);
                    }
                }

                // All categories were added at the start, so this lookup finds a node for every
                // enumcate value; the null-conditional operators only protect against a node whose
                // Items is null.
                GXW3UnitCategory cate = UnitTreeList.Items.FirstOrDefault((_cate) => _cate.E == enumcate);
                // Every format goes into the flat UnitList, but only those whose OriginType
                // reports IsUsed are added to the category tree.
                foreach (GXW3UnitFormat fmt in formats)
                {
                    UnitList.Add(fmt);
                    if (fmt.OriginType.IsUsed)
                    {
                        cate?.Items?.Add(fmt);
                    }
                }
            }

            // string.CompareTo compares with the current culture, so UnitList is sorted
            // alphabetically by Name in a culture-sensitive order rather than in ordinal order.
            UnitList.Sort((GXW3UnitFormat item0, GXW3UnitFormat item1) => item0.Name.CompareTo(item1.Name));

            // UnitTreeListのうち、空になったものは削除
            foreach (GXW3UnitCategory node in UnitTreeList.Items.ToArray())
            {
                // The loop walks a ToArray snapshot of the items, which is what allows Remove on
                // the live collection inside it; a category node stays only if at least one format
                // was added to it.
                if (node.Items.Count() == 0)
                {
                    UnitTreeList.Items.Remove(node);
                    continue;
                }
            }
        }

        /// <summary>
        /// 指定のラダープログラムのプレゼンターを作成します。
        /// </summary>
        /// <param name="_lad">ラダープログラム。</param>
        public GXW3LadCore(ILad _lad)
        {
            // The layout stays empty until Update runs: no networks, no end line and a height of
            // 1, so GetItem treats row 0 as the end line and returns null for it while endline is
            // null.
            this.lad = _lad;
            // A capacity of 12 gives a drawn Width of 14, since Width adds 2 to the capacity.
            this.capacitywidth = 12;
            this.height = 1;
            this.nets = new List<GXW3LadNet>();
            this.oldnetindics = new List<int>();
            this.endline = null;
            this.cachenetindex = 0;
            this.cacherowcount = 0;
            this.selectedrange = new IntRect(0, 0, 0, 0);
            this.selectedrect = new IntRect(0, 0, 0, 0);
            // The point (-1, -1) stands for "no cell": GetItem returns null for negative
            // coordinates, so nothing is selected until a Select method runs.
            this.selectedpoint = new IntPoint(-1, -1);
            this.selectedunitrange = new IntRect(0, 0, 0, 0);
        }

        /// <summary>
        /// ラダープログラムを取得します。
        /// 疎結合のため、ラダープログラムはILadCoreで取得してください。
        /// </summary>
        public ILad Lad
        {
            get
            {
                return this.lad;
            }
        }

        /// <summary>
        /// このプレゼンターが管理しているビューを取得または設定します。
        /// </summary>
        public GXW3LadView View
        {
            get
            {
                return this.view;
            }
            set
            {
                this._SetView(value);
            }
        }

        /// <summary>
        /// ラダープログラムの接続モードを取得または設定します。
        /// </summary>
        public GXW3LadAccessMode AccessMode
        {
            get
            {
                return this.accessmode;
            }
            set
            {
                this._SetAccessMode(value);
            }
        }

        /// <summary>
        /// ビューポートの最終位置を取得または設定します。
        /// </summary>
        public IntRect LastViewport
        {
            get
            {
                return this.lastviewport;
            }
            set
            {
                this._SetLastViewport(value);
            }
        }

        /// <summary>
        /// ラダープログラムの横容量を取得または設定します。
        /// </summary>
        public int CapacityWidth
        {
            get
            {
                return this.capacitywidth;
            }
            set
            {
                this._SetCapacityWidth(value);
            }
        }

        /// <summary>
        /// ラダープログラムの描画幅を取得します。
        /// </summary>
        public int Width
        {
            get
            {
                // Width bounds every horizontal walk in this class (GetItem, SelectCanMove,
                // GetUnitRange); with the default capacity of 12 the valid columns are 0 to 13.
                return this.CapacityWidth + 2;
            }
        }

        /// <summary>
        /// ラダープログラムの描画高さを取得します。
        /// </summary>
        public int Height
        {
            get
            {
                // Update sets this to the sum of the row counts of all drawn networks plus one for
                // the end line, and GetItem treats the last row as the end line.
                return this.height;
            }
        }

        /// <summary>
        /// 描画ユーティリティのネットワークのリストを取得します。
        /// </summary>
        public IList<GXW3LadNet> Nets
        {
            get
            {
                // Returns the field itself, so callers see the same list that Update clears and
                // refills on every call.
                return this.nets;
            }
        }

        /// <summary>
        /// ラダープログラムネットワーク内のネットワークIDの変遷を取得します。
        /// </summary>
        public IList<int> OldNetIndics
        {
            get
            {
                // Update adds one entry per ladder network, holding the drawn-network index that
                // network maps to; TryGetLocation and SelectMoveParagraph index this list by
                // network ID.
                return this.oldnetindics;
            }
        }

        /// <summary>
        /// 描画ユーティリティの終了行を取得します。
        /// </summary>
        public GXW3LadRow Endline
        {
            get
            {
                // Null until the first Update; Update replaces it with a fresh end row on every
                // call.
                return this.endline;
            }
        }

        /// <summary>
        /// 選択中の点を取得または設定します。
        /// </summary>
        public IntPoint SelectedPoint
        {
            get
            {
                return this.selectedpoint;
            }
            set
            {
                this._SetSelectedPoint(value);
            }
        }

        /// <summary>
        /// 選択中矩形を取得または設定します。
        /// </summary>
        public IntRect SelectedRect
        {
            get
            {
                return this.selectedrect;
            }
            set
            {
                this._SetSelectedRect(value);
            }
        }

        /// <summary>
        /// 選択範囲を取得または設定します。
        /// </summary>
        public IntRect SelectedRange
        {
            get
            {
                return this.selectedrange;
            }
            set
            {
                this._SetSelectedRange(value);
            }
        }

        /// <summary>
        /// このラダープログラムに対応したSFCを取得または設定します。
        /// </summary>
        public ISfcUnit SfcUnit
        {
            get
            {
                return this.sfcunit;
            }
            set
            {
                this._SetSfcUnit(value);
            }
        }

        /// <summary>
        /// ラダーユニットを取得します。
        /// </summary>
        public ILadUnit SelectedUnit
        {
            get
            {
                return this.selectedunit;
            }
        }

        /// <summary>
        /// 前回の回線の名もなき根を繋いだポインターを取得します。
        /// </summary>
        public string LastPointer
        {
            get
            {
                return this.lastpointer;
            }
        }

        /// <summary>
        /// このプレゼンターが管理しているビューを設定します。
        /// </summary>
        /// <param name="value">ビュー。</param>
        private void _SetView(GXW3LadView value)
        {
            this.view = value;

            // IvProp raises PropertyChanged with this literal string, so renaming the property
            // without changing the string silently breaks anything bound to it; the other setters
            // below follow the same pattern.
            this.IvProp("View");
        }

        /// <summary>
        /// ラダープログラムの接続モードを設定します。
        /// </summary>
        /// <param name="value">ラダープログラムの接続モード。</param>
        private void _SetAccessMode(GXW3LadAccessMode value)
        {
            this.accessmode = value;

            this.IvProp("AccessMode");
        }

        /// <summary>
        /// ビューポートの最終位置を設定します。
        /// </summary>
        /// <param name="value">ビューポートの位置。</param>
        private void _SetLastViewport(IntRect value)
        {
            this.lastviewport = value;

            this.IvProp("LastViewport");
        }

        /// <summary>
        /// ラダープログラムの横容量を設定します。
        /// </summary>
        /// <param name="value">横容量。</param>
        private void _SetCapacityWidth(int value)
        {
            this.capacitywidth = value;

            this.IvProp("CapacityWidth");
        }

        /// <summary>
        /// 選択中の点を設定します。
        /// </summary>
        /// <param name="value">位置。</param>
        private void _SetSelectedPoint(IntPoint value)
        {
            // The marks of the previous selection are cleared first: the second item of every row
            // in the old network, and then the plot marker of the old item's row.
            if (this.selectednet != null)
            {
                foreach (GXW3LadRow row in this.selectednet.Rows)
                {
                    // Rows with fewer than two items are skipped, because row[1] would be out of
                    // range for them.
                    if (row.Count >= 2)
                    {
                        row[1].IsSelected = false;
                    }
                }
            }
            if (this.selecteditem != null)
            {
                if (this.selecteditem.Row != null)
                {
                    // The old row's SelectedPlot is set to -3 before the new point is applied; the
                    // new item's row gets its X value further down in this method.
                    this.selecteditem.Row.SelectedPlot = -3;
                }
            }

            this.selectedpoint = value;
            // GetItem also moves the cached network index to the network that contains row Y, and
            // the next line reads that cache, so these two statements must stay in this order.
            this.selecteditem = this.GetItem(this.selectedpoint.X, this.selectedpoint.Y);
            // When the point lies outside the grid or on the end line, GetItem returns before
            // moving the cache, so selectednet becomes whichever network the cache pointed at
            // last; it is null only when the cached index is out of range.
            this.selectednet = this.cachenetindex >= 0 && this.cachenetindex < this.nets.Count ? this.nets[this.cachenetindex] : null;
            // Also stores the unit under the point in selectedunit; for an empty cell the range is
            // just that cell.
            this.selectedunitrange = this.GetUnitRange(this.selectedpoint.X, this.selectedpoint.Y, out this.selectedunit);

            // Listeners are notified before the new IsSelected marks are written, so a handler
            // sees the new point while the items are still unmarked.
            this.IvProp("SelectedPoint");

            // Marks the second item of every row of the newly selected network, mirroring the
            // clearing loop at the start of this method.
            if (this.selectednet != null)
            {
                foreach (GXW3LadRow row in this.selectednet.Rows)
                {
                    if (row.Count >= 2)
                    {
                        row[1].IsSelected = true;
                    }
                }
            }
            if (this.selecteditem != null)
            {
                // 選択中マス
                this.selecteditem.IsSelected = true;
                if (this.selecteditem.Row != null)
                {
                    this.selecteditem.Row.SelectedPlot = this.selecteditem.X;
                }
            }
            // Marks every cell of the unit's horizontal span, so a unit drawn across several cells
            // is highlighted as a whole. The previous span is not cleared here; SelectShift and
            // SelectRelease clear the cells they know about.
            for (int y = this.selectedunitrange.Y0; y <= this.selectedunitrange.Y1; y++)
            {
                for (int x = this.selectedunitrange.X0; x <= this.selectedunitrange.X1; x++)
                {
                    GXW3LadItem tmpitem = this.GetItem(x, y);
                    if (tmpitem != null)
                    {
                        tmpitem.IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// 選択中矩形を設定します。
        /// </summary>
        /// <param name="value">矩形。</param>
        private void _SetSelectedRect(IntRect value)
        {
            // Unmarks the cells of the old rectangle, from X0 to X1 and Y0 to Y1 inclusive, before
            // the field is replaced; cells outside the grid are skipped because GetItem returns
            // null for them.
            for (int y = this.selectedrect.Y0; y <= this.selectedrect.Y1; y++)
            {
                for (int x = this.selectedrect.X0; x <= this.selectedrect.X1; x++)
                {
                    GXW3LadItem item = this.GetItem(x, y);
                    if (item != null)
                    {
                        item.IsSelected = false;
                    }
                }
            }

            this.selectedrect = value;

            // The new rectangle's cells are marked after the notification, so handlers run while
            // those cells are still unmarked.
            this.IvProp("SelectedRect");

            for (int y = this.selectedrect.Y0; y <= this.selectedrect.Y1; y++)
            {
                for (int x = this.selectedrect.X0; x <= this.selectedrect.X1; x++)
                {
                    GXW3LadItem item = this.GetItem(x, y);
                    if (item != null)
                    {
                        item.IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// 選択範囲を設定します。
        /// </summary>
        /// <param name="value">矩形。</param>
        private void _SetSelectedRange(IntRect value)
        {
            // Unlike the point and rectangle setters, this one changes no IsSelected flags;
            // SelectRelease clears the range's cells itself before resetting it.
            this.selectedrange = value;
            this.IvProp("SelectedRange");

        }

        /// <summary>
        /// 編集中のSFCユニットのプレゼンターを設定します。
        /// </summary>
        /// <param name="value">SFCユニットのプレゼンター。</param>
        private void _SetSfcUnit(ISfcUnit value)
        {
            // Stored only so the append, pointer and line commands can copy it into their SfcUnit
            // property.
            this.sfcunit = value;

            this.IvProp("SfcUnit");
        }

        /// <summary>
        /// 指定のラダーネットワークの指定の位置を、描画ユーティリティの位置に変換します。
        /// 可能であれば真。
        /// 不可能であれば偽。
        /// </summary>
        /// <param name="net">ラダーネットワーク。</param>
        /// <param name="x">横の位置。</param>
        /// <param name="y">縦の位置。</param>
        /// <param name="nx">描画ユーティリティの横位置。</param>
        /// <param name="ny">描画ユーティリティの縦位置。</param>
        /// <returns>可能であれば真。</returns>
        public bool TryGetLocation(ILadNet net, int x, int y, out int nx, out int ny)
        {
            // The column offset stays 0 throughout, so the returned column is simply the item's
            // index within its drawn row.
            int tmpnx = 0;
            int tmpny = 0;

            // Both outputs are preset to -1, so every false return leaves them at (-1, -1).
            nx = ny = -1;

            if (net == null)
            {
                return false;
            }
            if (this.oldnetindics.Count() == 0)
            {
                return false;
            }

            // After Update the first entry is always 0, because it records nets.Count while nets
            // is still empty, so index equals net.ID in that case.
            int shift = this.oldnetindics.FirstOrDefault();
            int index = net.ID - shift;

            if (index < 0)
            {
                return false;
            }
            if (index >= this.oldnetindics.Count())
            {
                return false;
            }
            // Ladder networks that map past the last drawn network are rejected here; this happens
            // to pointer networks at the end of the program, whose entries point one past the
            // drawn list.
            if (this.oldnetindics[index] >= this.nets.Count())
            {
                return false;
            }

            // Adds up the rows of all drawn networks before the target to get the grid row where
            // the target starts; with networks of 3 and 2 rows and a target at drawn index 2,
            // tmpny becomes 5.
            for (int tmpnetindex = 0; tmpnetindex < this.oldnetindics[index]; tmpnetindex++)
            {
                if (tmpnetindex >= this.nets.Count())
                {
                    break;
                }

                tmpny += this.nets[tmpnetindex].Rows.Count();
            }

            GXW3LadNet ladnet = this.nets[this.oldnetindics[index]];
            for (int rowindex = 0; rowindex < ladnet.Rows.Count(); rowindex++)
            {
                GXW3LadRow ladrow = ladnet.Rows[rowindex];
                for (int itemindex = 0; itemindex < ladrow.Count; itemindex++)
                {
                    GXW3LadItem ladwtem = ladrow[itemindex];
                    // Items carry ladder coordinates within their network, so the search compares
                    // against the x and y given by the caller. For example, a match at item index
                    // 4 of row 1 in the network above gives (4, 6).
                    if (ladwtem.X == x &&
                        ladwtem.Y == y)
                    {
                        nx = tmpnx + itemindex;
                        ny = tmpny + rowindex;
                        return true;
                    }
                }

            }

            // No item in the network has those ladder coordinates, so the outputs stay at -1.
            return false;
        }


        /// <summary>
        /// 選択解除を行います。
        /// </summary>
        public void SelectRelease()
        {
            // Unmarks every cell of the accumulated range, which covers cells that the rectangle
            // and unit-span marks left selected.
            for (int y = this.selectedrange.Y0; y <= this.selectedrange.Y1; y++)
            {
                for (int x = this.selectedrange.X0; x <= this.selectedrange.X1; x++)
                {
                    GXW3LadItem item = this.GetItem(x, y);
                    if (item != null)
                    {
                        item.IsSelected = false;
                    }
                }
            }

            // The range is reset first, then the rectangle setter clears its old cells and the
            // point setter clears the network and row marks. The point (-1, -1) leaves
            // selecteditem and selectednet derived from an empty cell.
            this.SelectedRange = new IntRect(0, 0, 0, 0);
            this.SelectedRect = new IntRect(0, 0, 0, 0);
            this.SelectedPoint = new IntPoint(-1, -1);
        }

        /// <summary>
        /// 選択移動を行います。
        /// </summary>
        /// <param name="x">横位置。</param>
        /// <param name="y">縦位置。</param>
        public void SelectMove(int x, int y)
        {
            // Releasing first makes sure no marks from an earlier range, rectangle or unit span
            // survive the move.
            this.SelectRelease();

            this.SelectedPoint = new IntPoint(x, y);
            this.SelectedRect = new IntRect(x, y, 1, 1);
            // Point, rectangle and range are all placed at the single target cell;
            // SelectRangeAppend then widens the range to the unit span computed by the point
            // setter, so a unit spanning several cells is covered completely.
            this.SelectedRange = new IntRect(x, y, 1, 1);

            this.SelectRangeAppend();
        }

        /// <summary>
        /// 選択シフトを行います。
        /// </summary>
        /// <param name="x">横位置。</param>
        /// <param name="y">縦位置。</param>
        public void SelectShift(int x, int y)
        {
            IntPoint lastpoint = this.SelectedPoint;
            // Shifting onto the current cell changes nothing, so the method returns before
            // touching any marks.
            if (lastpoint.X == x &&
                lastpoint.Y == y)
            {
                return;
            }

            // The point setter does not clear the previous unit span, so this loop clears it
            // before the rectangle is recomputed.
            for (int tmpy = this.selectedunitrange.Y0; tmpy <= this.selectedunitrange.Y1; tmpy++)
            {
                for (int tmpx = this.selectedunitrange.X0; tmpx <= this.selectedunitrange.X1; tmpx++)
                {
                    GXW3LadItem tmpitem = this.GetItem(tmpx, tmpy);
                    if (tmpitem != null)
                    {
                        tmpitem.IsSelected = false;
                    }
                }
            }

            // When the current point sits on a corner of the rectangle, the opposite corner
            // becomes the fixed anchor. For example, with X0=2, X1=4, Y0=1, Y1=3 and the point at
            // (4,3), the anchor is (2,1); shifting to (6,5) gives x0=2, y0=1, x1=6, y1=5, so the
            // rectangle starts at (2,1) with extents 5 and 5.
            if ((this.SelectedPoint.X == this.SelectedRect.X0 ||
                 this.SelectedPoint.X == this.SelectedRect.X1) &&
                (this.SelectedPoint.Y == this.SelectedRect.Y0 ||
                 this.SelectedPoint.Y == this.SelectedRect.Y1))
            {
                int lastw = this.SelectedPoint.X == this.SelectedRect.X0 ? this.SelectedRect.X1 : this.SelectedRect.X0;
                int lasth = this.SelectedPoint.Y == this.SelectedRect.Y0 ? this.SelectedRect.Y1 : this.SelectedRect.Y0;

                int x0 = Math.Min(lastw, x);
                int y0 = Math.Min(lasth, y);
                int x1 = Math.Max(lastw, x);
                int y1 = Math.Max(lasth, y);

                this.SelectedPoint = new IntPoint(x, y);
                this.SelectedRect = new IntRect(x0, y0, x1 - x0 + 1, y1 - y0 + 1);
            }
            else
            {
                // When the point is not on a corner, the current point itself is the anchor; from
                // (3,2) to (1,4), for example, the rectangle starts at (1,2) with extents 3 and 3.
                int keepx = this.SelectedPoint.X;
                int keepy = this.SelectedPoint.Y;

                int x0 = Math.Min(keepx, x);
                int y0 = Math.Min(keepy, y);
                int x1 = Math.Max(keepx, x);
                int y1 = Math.Max(keepy, y);

                this.SelectedPoint = new IntPoint(x, y);
                this.SelectedRect = new IntRect(x0, y0, x1 - x0 + 1, y1 - y0 + 1);
            }

            // The range only grows here, because SelectRangeAppend includes the previous range in
            // its union.
            this.SelectRangeAppend();
        }

        /// <summary>
        /// ユニットを選択します。
        /// </summary>
        /// <param name="x">横位置。</param>
        /// <param name="y">縦位置。</param>
        public void SelectCtrl(int x, int y)
        {
            // The rectangle field is written directly rather than through SelectedRect, so no
            // SelectedRect notification is raised and the rectangle's cells are not marked. The
            // union in SelectRangeAppend then extends the existing range to the new cell and its
            // unit span.
            this.SelectedPoint = new IntPoint(x, y);
            this.selectedrect = new IntRect(x, y, 1, 1);
            this.SelectRangeAppend();
        }

        /// <summary>
        /// ラダーネットワークに対応したマス位置の選択をします。
        /// </summary>
        /// <param name="net">ラダーネットワーク。</param>
        /// <param name="x">横位置。</param>
        /// <param name="y">縦位置。</param>
        public void SelectOrigin(ILadNet net, int x, int y)
        {
            int nx, ny;
            // Ladder coordinates that are not found among the drawn items leave the selection
            // unchanged.
            if (!this.TryGetLocation(net, x, y, out nx, out ny))
            {
                return;
            }

            this.SelectMove(nx, ny);
        }

        /// <summary>
        /// 選択移動を行います。
        /// </summary>
        /// <param name="dir">方角。</param>
        public void SelectMove(Enum_GXW3LadDirection dir)
        {
            int x, y;
            // At a grid edge SelectCanMove returns false and the selection stays where it is; the
            // Ctrl and Shift variants below follow the same rule.
            if (!this.SelectCanMove(dir, out x, out y))
            {
                return;
            }
            this.SelectMove(x, y);
        }

        /// <summary>
        /// 選択を付け足します。
        /// </summary>
        /// <param name="dir">方角。</param>
        public void SelectCtrl(Enum_GXW3LadDirection dir)
        {
            int x, y;
            if (!this.SelectCanMove(dir, out x, out y))
            {
                return;
            }
            this.SelectCtrl(x, y);
        }

        /// <summary>
        /// 選択シフトを行います。
        /// </summary>
        /// <param name="dir">方角。</param>
        public void SelectShift(Enum_GXW3LadDirection dir)
        {
            int x, y;
            if (!this.SelectCanMove(dir, out x, out y))
            {
                return;
            }
            this.SelectShift(x, y);
        }

        /// <summary>
        /// 選択移動するための位置を取得します。
        /// 可能であれば真。
        /// 不可能であれば偽。
        /// </summary>
        /// <param name="dir">方角。</param>
        /// <param name="x">横位置。</param>
        /// <param name="y">縦位置。</param>
        /// <returns>可能であれば真。</returns>
        public bool SelectCanMove(Enum_GXW3LadDirection dir, out int x, out int y)
        {
            // Starts from the current point; with no selection, the point is (-1,-1), so Left and
            // Up fail, Right gives column 0 and Down gives row 0.
            x = this.SelectedPoint.X;
            y = this.SelectedPoint.Y;

            switch (dir)
            {
                case Enum_GXW3LadDirection.Left:
                    if (x <= 0)
                    {
                        return false;
                    }
                    x--;
                    return true;
                case Enum_GXW3LadDirection.Right:
                    // With the default Width of 14, a point at column 13 cannot move right,
                    // because 13 + 1 >= 14.
                    if (x + 1 >= this.Width)
                    {
                        return false;
                    }
                    x++;
                    return true;
                case Enum_GXW3LadDirection.Up:
                    if (y <= 0)
                    {
                        return false;
                    }
                    y--;
                    return true;
                case Enum_GXW3LadDirection.Down:
                    // The end line counts toward Height, so moving down can reach the end row but
                    // not go past it.
                    if (y + 1 >= this.Height)
                    {
                        return false;
                    }
                    y++;
                    return true;
            }

            // Any direction value other than the four handled above is rejected.
            return false;
        }

        /// <summary>
        /// 選択範囲を再計算します。
        /// </summary>
        protected void SelectRangeAppend()
        {
            // The new range is the bounding box of the point, the rectangle, the unit span and the
            // old range, so it can only grow; only SelectRelease and SelectMove shrink it. For
            // example, a range from (2,2) to (3,3) combined with a point at (5,1) becomes the box
            // from (2,1) to (5,3).
            int x0 = Math.Min(Math.Min(Math.Min(this.SelectedPoint.X, this.SelectedRect.X0), this.selectedunitrange.X0), this.SelectedRange.X0);
            int y0 = Math.Min(Math.Min(Math.Min(this.SelectedPoint.Y, this.SelectedRect.Y0), this.selectedunitrange.Y0), this.SelectedRange.Y0);
            int x1 = Math.Max(Math.Max(Math.Max(this.SelectedPoint.X, this.SelectedRect.X1), this.selectedunitrange.X1), this.SelectedRange.X1);
            int y1 = Math.Max(Math.Max(Math.Max(this.SelectedPoint.Y, this.SelectedRect.Y1), this.selectedunitrange.Y1), this.SelectedRange.Y1);
            this.SelectedRange = new IntRect(x0, y0, x1 - x0 + 1, y1 - y0 + 1);
        }

        /// <summary>
        /// カレントユニットの属するラダーネットワークに対応したマス位置の選択をします。
        /// </summary>
        /// <param name="dir">方角。</param>
        public void SelectMoveParagraph(Enum_GXW3LadDirection dir)
        {
            if (this.selecteditem == null)
            {
                return;
            }

            // The ladder network comes from the selected item rather than from selectednet, so it
            // follows the cell the user is on.
            ILadNet net = this.selecteditem.Net;
            int netindex = -1;

            if (net == null)
            {
                return;
            }
            if (this.oldnetindics.Count() == 0)
            {
                return;
            }

            // oldnetindics maps the ladder network to its drawn network; the target is the drawn
            // network before or after it.
            int shift = this.oldnetindics.FirstOrDefault();
            // A network ID outside the map is ignored, which also covers the case where the
            // selection belongs to a network laid out before the last Update.
            if (net.ID - shift < 0 || net.ID - shift >= this.oldnetindics.Count())
            {
                return;
            }
            // Only Up and Down choose a neighbour; any other direction leaves netindex at -1, and
            // the next check returns.
            if (dir == Enum_GXW3LadDirection.Up)
            {
                netindex = this.oldnetindics[net.ID - shift] - 1;
            }
            else if (dir == Enum_GXW3LadDirection.Down)
            {
                netindex = this.oldnetindics[net.ID - shift] + 1;
            }
            if (netindex < 0)
            {
                return;
            }
            if (netindex >= this.nets.Count())
            {
                return;
            }
            if (nets[netindex] == null)
            {
                return;
            }

            // The cursor lands in column 1 of the target network's first drawn row. For example,
            // with drawn networks of 3, 2 and 4 rows and the current network at drawn index 1,
            // moving Down targets index 2 and selects (1, 5).
            int xx = 1;
            int yy = 0;

            for (int tmpy = 0; tmpy < netindex; tmpy++)
            {
                yy += this.nets[tmpy].Rows.Count();
            }

            this.SelectMove(xx, yy);
        }

        /// <summary>
        /// 選択中の文字列を取得します。
        /// </summary>
        /// <returns>選択中の文字列。</returns>
        public string GetSelectedText()
        {
            // Callers receive an empty string, never null, when no cell is selected.
            if (this.selecteditem == null)
            {
                return string.Empty;
            }

            return this.selecteditem.Text;
        }

        /// <summary>
        /// コマンドを実行できれば真。できなければ偽。
        /// </summary>
        /// <param name="cmd">コマンド。</param>
        /// <returns>コマンドを実行できれば真。</returns>
        public bool CanExecute(IMCommand cmd)
        {
            // With no program attached, every command reports as unavailable.
            if (this.lad == null)
            {
                return false;
            }

            // A null command has no value to switch on, matches no case and reaches the final
            // return.
            switch (cmd?.E)
            {
                case Enum_MUICommand.UIMenuCut:
                case Enum_MUICommand.UIMenuCopy:
                case Enum_MUICommand.UIMenuPaste:
                case Enum_MUICommand.UIMenuInsertAfterNetwork:
                case Enum_MUICommand.UIInserNetworkAfter:
                case Enum_MUICommand.UIInserNetworkBefore:
                case Enum_MUICommand.UIMenuAppendNetwork:
                case Enum_MUICommand.UIMenuInsertUpRow:
                case Enum_MUICommand.UIInsertUpLine:
                case Enum_MUICommand.UIMenuInsertDownRow:
                case Enum_MUICommand.UIMenuInsertAfterUpRow:
                case Enum_MUICommand.UIMenuInsertLeftLine1:
                case Enum_MUICommand.UIMenuInsertLeftLine2:
                case Enum_MUICommand.UIMenuInsertRightLine1:
                case Enum_MUICommand.UILineRight:
                case Enum_MUICommand.UILineDown:
                case Enum_MUICommand.UINormalContact:
                case Enum_MUICommand.UINormalContactLeftJoin:
                case Enum_MUICommand.UINormalContactRightJoin:
                case Enum_MUICommand.UIReverseContact:
                case Enum_MUICommand.UIReverseContactLeftJoin:
                case Enum_MUICommand.UIReverseContactRightJoin:
                case Enum_MUICommand.UIMepContact:
                case Enum_MUICommand.UIMefContact:
                case Enum_MUICommand.UIInvert:
                case Enum_MUICommand.UICoilOut:
                case Enum_MUICommand.UICoilReverseOut:
                case Enum_MUICommand.UIMenuRemove:
                case Enum_MUICommand.UIMenuPastes:
                case Enum_MUICommand.UIMenuDeleteUpLine:
                case Enum_MUICommand.UIMenuDeleteLeftLine:
                case Enum_MUICommand.UIMenuDeleteClear:
                case Enum_MUICommand.UIReselect:
                case Enum_MUICommand.UIMenuCutRow:
                case Enum_MUICommand.UIMenuCopyRow:
                case Enum_MUICommand.UIMenuPasteRow:
                case Enum_MUICommand.UIMenuRemoveRow:
                case Enum_MUICommand.UIMenuInsertLeftLine:
                case Enum_MUICommand.UIMenuInsertRightLine:
                case Enum_MUICommand.UIMenuInsertUpLines:
                case Enum_MUICommand.UIMenuInsertDownLines:
                case Enum_MUICommand.UIMenuInsertAfterUpLines:
                case Enum_MUICommand.UIMenuDeleteDownLine:
                case Enum_MUICommand.UIMenuDeleteRightLine:
                case Enum_MUICommand.UIMnemonicInput:
                case Enum_MUICommand.UIComma:
                case Enum_MUICommand.UIConvert:
                case Enum_MUICommand.UIMenuPasteMore:
                case Enum_MUICommand.UIMenuPasteInsert:
                case Enum_MUICommand.UIMenuInverseOperand:
                case Enum_MUICommand.UIMenuPulselize:
                case Enum_MUICommand.UIInsertOrEditLineComment:
                    // Editing commands need three things: this presenter's access mode must allow
                    // synchronous edits, the program must agree, and a cell must be selected.
                    if (!this.CanSyncExecute())
                    {
                        return false;
                    }
                    if (!this.lad.CanSyncExecute())
                    {
                        return false;
                    }
                    if (this.selecteditem == null)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.UIMenuInsertUpLine:
                case Enum_MUICommand.UIMenuInsertDownLine:
                    if (!this.CanSyncExecute())
                    {
                        return false;
                    }
                    if (!this.lad.CanSyncExecute())
                    {
                        return false;
                    }
                    if (this.selecteditem == null)
                    {
                        return false;
                    }
                    // Inserting a line above or below is refused when the selection is on any cell
                    // of a box unit after its first one (IndexOfUnit above 0).
                    if (this.selecteditem.Status == Enum_GXW3LadItemStatus.BoxItem)
                    {
                        if (this.selecteditem.IndexOfUnit > 0)
                        {
                            return false;
                        }
                    }
                    return true;
                // Paragraph moves only change the selection, so they ignore the access mode and
                // need only a selected cell.
                case Enum_MUICommand.UISelectMoveParagraphUp:
                case Enum_MUICommand.UISelectMoveParagraphDown:
                case Enum_MUICommand.UISelectMoveParagraph:
                    if (this.selecteditem == null)
                    {
                        return false;
                    }
                    return true;
                case Enum_MUICommand.UICoilOpen:
                case Enum_MUICommand.UILineOpen:
                case Enum_MUICommand.UILineComment:
                case Enum_MUICommand.UIAlignDecode:
                case Enum_MUICommand.UIUnitNameDisp:
                    return true;
                // These commands are reported as unavailable here and are never forwarded to the
                // program's own CanExecute.
                case Enum_MUICommand.UIMenuFind:
                case Enum_MUICommand.UIMenuFindNext:
                case Enum_MUICommand.UIMenuReplace:
                case Enum_MUICommand.UIConvertPartially:
                case Enum_MUICommand.UIConvertPartiallyForced:
                case Enum_MUICommand.UIConvertAll:
                case Enum_MUICommand.UIOnlineWrite:
                case Enum_MUICommand.UIMonitorStart:
                case Enum_MUICommand.UIMonitorStop:
                    return false;
                case Enum_MUICommand.UIUnitTypeSelect:
                    return true;
            }

            // All other commands need both the sync access mode and the program's own approval;
            // the cast throws InvalidCastException if the program object does not implement
            // IMCommander.
            return this.CanSyncExecute() && ((IMCommander)this.lad).CanExecute(cmd);
        }

        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        /// <param name="cmd">コマンド。</param>
        public void Execute(IMCommand cmd)
        {
            // Execute does not call CanExecute itself, so callers are expected to check
            // availability first.
            if (this.lad == null)
            {
                return;
            }

            switch (cmd?.E)
            {
                // UIMenuPastes is accepted by CanExecute but does nothing here.
                case Enum_MUICommand.UIMenuPastes:
                    break;
                case Enum_MUICommand.UIMenuCopy:
                case Enum_MUICommand.UIMenuCopyRow:
                    // Copying a row and copying a selection both go through CopySelection; the cut
                    // and remove pairs below are merged in the same way.
                    this.CopySelection();
                    break;
                case Enum_MUICommand.UIMenuCut:
                case Enum_MUICommand.UIMenuCutRow:
                    this.CutSelection();
                    break;
                case Enum_MUICommand.UIMenuPaste:
                    this.Paste();
                    break;
                case Enum_MUICommand.UIMenuRemove:
                case Enum_MUICommand.UIMenuDeleteClear:
                    this.RemoveSelection();
                    break;
                case Enum_MUICommand.UIMenuInsertLeftLine:
                    this.Line(Enum_ILadDirect.left);
                    break;
                case Enum_MUICommand.UILineRight:
                case Enum_MUICommand.UIMenuInsertRightLine:
                    this.Line(Enum_ILadDirect.right);
                    break;
                case Enum_MUICommand.UIMenuInsertUpLine:
                    this.Line(Enum_ILadDirect.up);
                    break;
                case Enum_MUICommand.UILineDown:
                case Enum_MUICommand.UIMenuInsertDownLine:
                    this.Line(Enum_ILadDirect.down);
                    break;
                case Enum_MUICommand.UIMenuDeleteUpLine:
                case Enum_MUICommand.UIMenuDeleteDownLine:
                    // Deleting the line above and deleting the line below both call RemoveRow,
                    // which takes no direction.
                    this.RemoveRow();
                    break;
                case Enum_MUICommand.UIMenuInsertUpRow:
                case Enum_MUICommand.UIInsertUpLine:
                    if (this.selecteditem != null)
                    {
                        // On the end row there is no network under the cursor, so rows are added
                        // after the last row of the last ladder network; its Height is used as the
                        // insertion row.
                        if (this.selecteditem.Row is GXW3LadEndRow)
                        {
                            this.InsertRow(this.lad[this.lad.Count - 1] as LadNet, this.lad[this.lad.Count - 1].Height, 1);
                        }
                        else
                        {
                            // Inserting above uses the selected item's row within its own network;
                            // inserting below uses the next row.
                            this.InsertRow(this.selecteditem.Y, 1);
                        }
                    }

                    break;
                case Enum_MUICommand.UIMenuInsertDownRow:
                    if (this.selecteditem != null)
                    {
                        if (this.selecteditem.Row is GXW3LadEndRow)
                        {
                            this.InsertRow(this.lad[this.lad.Count - 1] as LadNet, this.lad[this.lad.Count - 1].Height, 1);
                        }
                        else
                        {
                            this.InsertRow(this.selecteditem.Y + 1, 1);
                        }

                    }
                    break;
                case Enum_MUICommand.UIMenuInsertAfterUpRow:
                    this.InsertRow(this.lad[this.lad.Count - 1] as LadNet, this.lad[this.lad.Count - 1].Height, 1);
                    break;
                case Enum_MUICommand.UIMenuInsertUpLines:
                    if (this.selecteditem != null)
                    {
                        if (this.selecteditem.Row is GXW3LadEndRow)
                        {
                            // The "Lines" variants insert five rows at a time instead of one, with
                            // the same end-row rule as the single-row commands.
                            this.InsertRow(this.lad[this.lad.Count - 1] as LadNet, this.lad[this.lad.Count - 1].Height, 5);
                        }
                        else
                        {
                            this.InsertRow(this.selecteditem.Y, 5);
                        }

                    }
                    break;
                case Enum_MUICommand.UIMenuInsertDownLines:
                    if (this.selecteditem != null)
                    {
                        if (this.selecteditem.Row is GXW3LadEndRow)
                        {
                            this.InsertRow(this.lad[this.lad.Count - 1] as LadNet, this.lad[this.lad.Count - 1].Height, 5);
                        }
                        else
                        {
                            this.InsertRow(this.selecteditem.Y + 1, 5);
                        }

                    }
                    break;
                case Enum_MUICommand.UIMenuInsertAfterUpLines:
                    this.InsertRow(this.lad[this.lad.Count - 1] as LadNet, this.lad[this.lad.Count - 1].Height, 5);
                    break;
                case Enum_MUICommand.UIMenuInsertAfterNetwork:
                case Enum_MUICommand.UIInserNetworkAfter:
                    this.InsertNetwork(1);
                    break;
                case Enum_MUICommand.UIInserNetworkBefore:
                    if (this.selectednet != null)
                    {
                        this.InsertNetwork(this.lad[this.selectednet.Net.ID + 1] as LadNet, 1);
                    }

                    break;
                case Enum_MUICommand.UIMenuAppendNetwork:
                    // Passes null as the network, unlike the "after" command, which passes the
                    // selected network.
                    this.InsertNetwork(null, 1);
                    break;
                case Enum_MUICommand.UIMenuDeleteLeftLine:
                case Enum_MUICommand.UIMenuDeleteRightLine:
                    this.RemoveColumn();
                    break;
                case Enum_MUICommand.UIMenuInsertLeftLine1:
                case Enum_MUICommand.UIMenuInsertLeftLine2:
                    if (this.selecteditem != null)
                    {
                        // The left-insert commands insert at the selected column and the
                        // right-insert command at the next column; with no selected cell nothing
                        // happens.
                        this.InsertColumn(this.selecteditem.X);
                    }

                    break;
                case Enum_MUICommand.UIMenuInsertRightLine1:
                    if (this.selecteditem != null)
                    {
                        this.InsertColumn(this.selecteditem.X + 1);
                    }
                    break;
                case Enum_MUICommand.UIMenuPasteInsert:
                    this.PasteInsert();
                    break;
                case Enum_MUICommand.UIMenuPasteMore:
                    this.PasteMore();
                    break;
                case Enum_MUICommand.UIMenuInverseOperand:
                    this.Inverse();
                    break;
                case Enum_MUICommand.UIMenuPulselize:
                    this.PulseSetReset();
                    break;
                case Enum_MUICommand.UIInsertOrEditLineComment:
                    this.InsertOrEditLineComment();
                    break;
                case Enum_MUICommand.UISelectMoveParagraphUp:
                    this.SelectMoveParagraph(Enum_GXW3LadDirection.Up);
                    // After a paragraph jump the view, if any, is asked to bring the new selection
                    // into sight.
                    this.View?.SelectIntoView();
                    break;
                case Enum_MUICommand.UISelectMoveParagraphDown:
                    this.SelectMoveParagraph(Enum_GXW3LadDirection.Down);
                    this.View?.SelectIntoView();
                    break;
                case Enum_MUICommand.UINormalContact:
                    // Each contact or coil command opens the view's input box preset to the unit
                    // type written here; the command-to-type pairs are fixed in this switch.
                    this.View?.UI_LineBox_Open(LadUnitType.Get(Enum_ILadUnitType.LD));
                    break;
                case Enum_MUICommand.UINormalContactLeftJoin:
                    this.View?.UI_LineBox_Open(LadUnitType.Get(Enum_ILadUnitType.LDI));
                    break;
                case Enum_MUICommand.UINormalContactRightJoin:
                    this.View?.UI_LineBox_Open(LadUnitType.Get(Enum_ILadUnitType.LDIM));
                    break;
                case Enum_MUICommand.UIReverseContact:
                    this.View?.UI_LineBox_Open(LadUnitType.Get(Enum_ILadUnitType.LDIIM));
                    break;
                case Enum_MUICommand.UIReverseContactLeftJoin:
                    this.View?.UI_LineBox_Open(LadUnitType.Get(Enum_ILadUnitType.LDP));
                    break;
                case Enum_MUICommand.UIReverseContactRightJoin:
                    this.View?.UI_LineBox_Open(LadUnitType.Get(Enum_ILadUnitType.LDF));
                    break;
                case Enum_MUICommand.UIInvert:
                    // INV, MEP and MEF are placed directly, as one-word texts, through SetUnit,
                    // which then decides between setting, appending and pointer handling from the
                    // selection.
                    this.SetUnit(new string[] { "INV" });
                    break;
                case Enum_MUICommand.UICoilOut:
                    this.View?.UI_LineBox_Open(LadUnitType.Get(Enum_ILadUnitType.OUT));
                    break;
                case Enum_MUICommand.UICoilReverseOut:
                    this.View?.UI_LineBox_Open(LadUnitType.Get(Enum_ILadUnitType.OUTI));
                    break;
                case Enum_MUICommand.UIMepContact:
                    this.SetUnit(new string[] { "MEP" });
                    break;
                case Enum_MUICommand.UIMefContact:
                    this.SetUnit(new string[] { "MEF" });
                    break;
                default:
                    ((IMCommander)this.lad).Execute(cmd);
                    break;
            }
        }

        /// <summary>
        /// 接続モードが編集を同期実行できる状態であれば真。
        /// </summary>
        public bool CanSyncExecute()
        {
            // A null access mode gives a null value, which matches no case, so synchronous editing
            // is refused.
            switch (this.AccessMode?.E)
            {
                case Enum_GXW3LadAccessMode.Offline:
                case Enum_GXW3LadAccessMode.Unreadable:
                    // バージョン不一致は、読み取れないので、上書きするしかない。  
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 文字列で指定の言葉にユニットを設定します。
        /// </summary>
        /// <param name="texts">文字列。</param>
        public void SetUnit(string[] texts)
        {
            // Nothing happens without a selected cell.
            if (this.selecteditem == null)
            {
                return;
            }
            // A selected item with the BorderBottom flag appends a new unit instead of placing one
            // in an existing network; an X of -2 routes the text to pointer handling, and any
            // other negative X is ignored.
            if ((this.selecteditem.Status & Enum_GXW3LadItemStatus.BorderBottom) != 0)
            {
                if (this.selecteditem.X >= 0)
                {
                    this.AppendUnit(this.selecteditem.X, texts);
                }
                else if (this.selecteditem.X == -2)
                {
                    this.AppendPointer(texts);
                }
            }
            else
            {
                // Placing into a network needs the selected network, which the point setter
                // derives from the GetItem cache.
                if (this.selectednet == null)
                {
                    return;
                }
                if (this.selecteditem.X >= 0)
                {
                    // The unit currently under the cursor is passed along as the unit to replace;
                    // it is null when the cell is empty.
                    this.SetUnit(this.selectednet.Net as LadNet, this.selecteditem.X, this.selecteditem.Y, texts, this.selecteditem.Unit as LadUnit);
                }
                else if (this.selecteditem.X == -2)
                {
                    this.SetPointer(this.selectednet.Net as LadNet, this.selecteditem.Y, texts);
                }

            }
        }

        /// <summary>
        /// 文字列リストで指定の言葉にユニットを new or で設定します。
        /// </summary>
        /// <param name="texts">文字列リスト。</param>
        public void OrUnit(string[] texts)
        {
            if (this.selecteditem == null)
            {
                return;
            }
            // Unlike SetUnit, the BorderBottom case appends without checking X, so a pointer
            // column is also passed to AppendUnit.
            if ((this.selecteditem.Status & Enum_GXW3LadItemStatus.BorderBottom) != 0)
            {
                this.AppendUnit(this.selecteditem.X, texts);
            }
            else
            {
                if (this.selectednet == null)
                {
                    return;
                }
                this.OrUnit(this.selectednet.Net as LadNet, this.selecteditem.X, this.selecteditem.Y, texts);
            }
        }

        /// <summary>
        /// 名もなき根を設定します。
        /// </summary>
        /// <param name="net">ラダーネットワーク。</param>
        /// <param name="y">縦位置。</param>
        /// <param name="texts">根の文字列。</param>
        public void SetPointer(LadNet net, int y, string[] texts)
        {
            // Exactly one non-empty text is required, starting with 'p' or 'P' and followed by
            // digits that int.TryParse accepts; "P12" passes, while "Q12" and "PX" are rejected.
            if (texts == null)
            {
                return;
            }
            if (texts.Length != 1)
            {
                return;
            }

            string text = texts[0];
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            if (text[0] != 'p' && text[0] != 'P')
            {
                return;
            }

            // The parsed number is discarded; only the success of the parse matters, and the full
            // text including its prefix goes to the command.
            int pointer = 0;
            if (!int.TryParse(text.SafeSub(1), out pointer))
            {
                return;
            }

            GXW3LadCmdPointer cmdpointer = new GXW3LadCmdPointer(this, net, text);
            this.lad.CmdSync(cmdpointer);
        }

        /// <summary>
        /// ラダーネットワークの指定の場所にユニットを設定します。
        /// </summary>
        /// <param name="net">ラダーネットワーク。</param>
        /// <param name="x">横位置。</param>
        /// <param name="y">縦位置。</param>
        /// <param name="texts">文字列。</param>
        /// <param name="oldunit">置き換える場合の元になるユニット。</param>
        public void SetUnit(LadNet net, int x, int y, string[] texts, LadUnit oldunit)
        {
            // A null or empty text array leaves the network untouched.
            if (texts == null)
            {
                return;
            }
            if (texts.Length == 0)
            {
                return;
            }

            // When the first word is not a known unit name and it is the only word, it is treated
            // as the operand of an LD contact; for example ["X0"] becomes ["LD", "X0"]. Unknown
            // words followed by more words are rejected.
            GXW3UnitFormat format = GXW3UnitFormat.Parse(texts);
            LadUnitType ty = format?.OriginType as LadUnitType;
            if (ty == null)
            {
                if (texts.Length > 1)
                {
                    return;
                }

                format = GXW3UnitFormat.Parse("LD");
                ty = format?.OriginType as LadUnitType;
                texts = new string[] { "LD" }.Concat(texts).ToArray();
            }

            // FALLをFALLP,FALLFに振り分け  
            if (ty.E == Enum_ILadUnitType.FAL)
            {
                // The FAL type is replaced by the type GetAnnounce returns for the operand count;
                // for ["FAL", "a", "b"] that count is 2.
                ty = ty.GetAnnounce(texts.Length - 1) as LadUnitType;
            }

            // For output units, the placement slides left past columns where the cell to the left
            // is empty, a horizontal line or the unit being replaced, and GetV finds nothing in
            // that column on this row or the row above. For example, from x=8 with horizontal
            // lines in columns 7 and 6 and a contact in column 5, the unit ends up at x=6.
            LadUnit tmpunit = LadUnit.Create(net, ty);
            if (tmpunit.IsOutput)
            {
                for (; x > 0; x--)
                {
                    ILadUnit checkUnit0 = net.GetU(x - 1, y);
                    ILadUnit checkUnit1 = net.GetV(x - 1, y - 1);
                    ILadUnit checkUnit2 = net.GetV(x - 1, y);
                    if ((checkUnit0 == null || checkUnit0.IsHLine || checkUnit0 == oldunit) && checkUnit1 == null && checkUnit2 == null)
                    {
                        continue;
                    }
                    break;
                }
            }

            tmpunit.X = x;
            tmpunit.Y = y;

            tmpunit.IsRisingEdge = format.IsRisingEdge;

            // texts[0] is the unit name, so operand i takes texts[i + 1]; InputorProcess may
            // rewrite the array first.
            texts = format.InputorProcess(texts);
            for (int tmpi = 0; tmpi < tmpunit.Count; tmpi++)
            {
                // Missing operands are filled with "?"; for a three-operand unit given ["NAME",
                // "K1", "D0"], the operands become "K1", "D0" and "?". Extra words beyond the
                // unit's operand count are ignored.
                if (tmpi + 1 >= texts.Length)
                {
                    tmpunit[tmpi].Text = "?";
                }
                else
                {
                    tmpunit[tmpi].Text = texts[tmpi + 1];
                }

                // When the key operand is set, the unit's type is replaced by GetReal of that
                // operand text, so the exact type depends on what the user typed there.
                if (tmpi == ty.KeyId &&
                    tmpi + 1 < texts.Length)
                {
                    tmpunit.Type = ty.GetReal(texts[tmpi + 1]) as LadUnitType;
                }
            }

            // Both commands go through the network's parent program rather than this.lad, and the
            // static IsInsertMode flag chooses between them.
            if (GXW3LadCore.IsInsertMode)
            {
                GXW3LadCmdInsert cmdinsert = new GXW3LadCmdInsert(this, net, oldunit, tmpunit);
                net.Parent.CmdSync(cmdinsert);
            }
            else
            {
                GXW3LadCmdCover cmdcover = new GXW3LadCmdCover(this, net, oldunit, tmpunit);
                net.Parent.CmdSync(cmdcover);
            }
        }

        /// <summary>
        /// ラダーネットワークの指定の場所にユニットをOR結線で設定します。
        /// </summary>
        /// <param name="net">ラダーネットワーク。</param>
        /// <param name="x">横位置。</param>
        /// <param name="y">縦位置。</param>
        /// <param name="texts">文字列リスト。</param>
        public void OrUnit(LadNet net, int x, int y, string[] texts)
        {
            if (texts == null)
            {
                return;
            }
            if (texts.Length == 0)
            {
                return;
            }

            // Parsing and the "LD" fallback match SetUnit, but this path does no FAL split, no
            // InputorProcess, no output slide and no retyping by key operand.
            GXW3UnitFormat format = GXW3UnitFormat.Parse(texts);
            LadUnitType ty = format?.OriginType as LadUnitType;
            if (ty == null)
            {
                if (texts.Length > 1)
                {
                    return;
                }

                format = GXW3UnitFormat.Parse("LD");
                ty = format?.OriginType as LadUnitType;
                texts = new string[] { "LD" }.Concat(texts).ToArray();
            }

            LadUnit tmpunit = LadUnit.Create(net, ty);
            tmpunit.X = x;
            // The new unit goes one row below the given position, and the OR command receives no
            // replaced unit.
            tmpunit.Y = y + 1;

            tmpunit.IsRisingEdge = format.IsRisingEdge;

            for (int tmpi = 0; tmpi < tmpunit.Count; tmpi++)
            {
                if (tmpi + 1 >= texts.Length)
                {
                    tmpunit[tmpi].Text = "?";
                }
                else
                {
                    tmpunit[tmpi].Text = texts[tmpi + 1];
                }
            }

            GXW3LadCmdOr cmdinsert = new GXW3LadCmdOr(this, net, tmpunit);
            net.Parent.CmdSync(cmdinsert);
        }

        /// <summary>
        /// 名もなき根をSFCに付け足します。
        /// </summary>
        /// <param name="texts">根の文字列。</param>
        public void AppendPointer(string[] texts)
        {
            // Applies the same one-word "P<number>" check as SetPointer, but the command gets no
            // network and carries the current SFC unit instead.
            if (texts == null)
            {
                return;
            }

            if (texts.Length != 1)
            {
                return;
            }

            string text = texts[0];
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            if (text[0] != 'p' && text[0] != 'P')
            {
                return;
            }

            int pointer = 0;
            if (!int.TryParse(text.SafeSub(1), out pointer))
            {
                return;
            }

            GXW3LadCmdAppendPointer cmdpointer = new GXW3LadCmdAppendPointer(this, text);
            cmdpointer.SfcUnit = this.SfcUnit;
            this.lad.CmdSync(cmdpointer);
        }

        /// <summary>
        /// 指定の場所にユニットを追加で設定します。
        /// </summary>
        /// <param name="x">横位置。</param>
        /// <param name="texts">文字列リスト。</param>
        public void AppendUnit(int x, string[] texts)
        {
            // Uses the same parsing, "LD" fallback and "?" padding as OrUnit; the unit is created
            // without a network at row 0 of the given column.
            if (texts == null)
            {
                return;
            }
            if (texts.Length == 0)
            {
                return;
            }

            GXW3UnitFormat format = GXW3UnitFormat.Parse(texts);
            LadUnitType ty = format?.OriginType as LadUnitType;
            if (ty == null)
            {
                if (texts.Length > 1)
                {
                    return;
                }
                format = GXW3UnitFormat.Parse("LD");
                ty = format?.OriginType as LadUnitType;
                texts = new string[] { "LD" }.Concat(texts).ToArray();
            }

            LadUnit tmpunit = LadUnit.Create((LadNet)null, ty);
            tmpunit.X = x;
            tmpunit.Y = 0;

            tmpunit.IsRisingEdge = format.IsRisingEdge;

            for (int tmpi = 0; tmpi < tmpunit.Count; tmpi++)
            {
                if (tmpi + 1 >= texts.Length)
                {
                    tmpunit[tmpi].Text = "?";
                }
                else
                {
                    tmpunit[tmpi].Text = texts[tmpi + 1];
                }
            }

            GXW3LadCmdAppend cmdappend = new GXW3LadCmdAppend(this, tmpunit);
            cmdappend.SfcUnit = this.SfcUnit;
            this.lad.CmdSync(cmdappend);
        }

        /// <summary>
        /// 選択箇所のコピーを行います。
        /// </summary>
        public void CopySelection()
        {
            // The copy is issued as a command through CmdSync, like every other edit.
            GXW3LadCmdCopySelection cmd = new GXW3LadCmdCopySelection(this);
            this.lad.CmdSync(cmd);
        }

        /// <summary>
        /// 選択箇所の切り取りを行います。
        /// </summary>
        public void CutSelection()
        {
            // Copy comes before remove in the group, so the selection is captured before it is
            // deleted, and both run in one CmdSync call.
            LadCmdGroup cmd = new LadCmdGroup(this.lad as Lad);
            cmd.Cmds.Add(new GXW3LadCmdCopySelection(this));
            cmd.Cmds.Add(new GXW3LadCmdRemoveSelection(this));
            this.lad.CmdSync(cmd);
        }

        /// <summary>
        /// 選択箇所の削除を行います。
        /// </summary>
        public void RemoveSelection()
        {
            GXW3LadCmdRemoveSelection cmd = new GXW3LadCmdRemoveSelection(this);
            this.lad.CmdSync(cmd);
        }

        /// <summary>
        /// クリップボードに入っている複数のラダーユニットのリストを取得します。
        /// ただし、ラダーネットワークおよびラダーネットワークを特定する情報ははがされる。
        /// </summary>
        /// <returns>ラダーユニットのリスト。</returns>
        protected List<LadUnit> GetClipboardUnitList()
        {
            // Units are created against the selected cell's network, which is null when nothing is
            // selected.
            LadNet net = this.selecteditem?.Net as LadNet;
            List<LadUnit> units = new List<LadUnit>();

            LocalizedDataObject data = ClipboardHelper.GetData();
            // Returns null, not an empty list, when the clipboard holds no unit data; every caller
            // treats null as "nothing to paste".
            if (data == null ||
                data.E != Enum_ClipboardDataType.UNIT)
            {
                return null;
            }

            using (BinaryReader reader = data.ToReader())
            {
                // The data starts with an Int32 count, followed by that many serialised units; a
                // count of zero or less yields an empty list.
                int count = reader.ReadInt32();
                while (count-- > 0)
                {
                    LadUnit unit = LadUnit.Create(net, reader);
                    units.Add(unit);
                }
            }

            return units;
        }

        /// <summary>
        /// 貼り付けを行います。
        /// </summary>
        public void Paste()
        {
            if (this.selecteditem == null)
            {
                return;
            }
            LadNet net = this.selecteditem.Net as LadNet;

            List<LadUnit> units = this.GetClipboardUnitList();
            if (units == null)
            {
                return;
            }

            // The column is raised to at least 0, so pasting on the pointer column (X of -2)
            // starts at column 0; PasteInsert does not clamp in this way.
            int x = Math.Max(0, this.selecteditem.X);
            int y = this.selecteditem.Y;

            // On a BorderBottom item the units are appended at the column; otherwise they are
            // pasted into the selected network at the cell's ladder coordinates.
            if ((this.selecteditem.Status & Enum_GXW3LadItemStatus.BorderBottom) != 0)
            {
                GXW3LadCmdAppendPaste cmdappendpaste = new GXW3LadCmdAppendPaste(this, x);
                foreach (LadUnit unit in units)
                {
                    cmdappendpaste.Units.Add(unit);
                }
                this.lad.CmdSync(cmdappendpaste);
            }
            else
            {
                GXW3LadCmdPaste cmdpaste = new GXW3LadCmdPaste(this, net, x, y);
                foreach (LadUnit unit in units)
                {
                    cmdpaste.Units.Add(unit);
                }
                this.lad.CmdSync(cmdpaste);
            }
        }

        /// <summary>
        /// 貼り付け挿入を行います。
        /// </summary>
        public void PasteInsert()
        {
            if (this.selecteditem == null)
            {
                return;
            }
            LadNet net = this.selecteditem.Net as LadNet;

            List<LadUnit> units = this.GetClipboardUnitList();
            if (units == null)
            {
                return;
            }

            // The raw X is used here, so a negative column reaches the insert-paste or
            // append-paste command unchanged.
            int x = this.selecteditem.X;
            int y = this.selecteditem.Y;

            if ((this.selecteditem.Status & Enum_GXW3LadItemStatus.BorderBottom) != 0)
            {
                GXW3LadCmdAppendPaste cmdappendpaste = new GXW3LadCmdAppendPaste(this, x);
                foreach (LadUnit unit in units)
                {
                    cmdappendpaste.Units.Add(unit);
                }
                this.lad.CmdSync(cmdappendpaste);
            }
            else
            {
                GXW3LadCmdInsertPaste cmdinsertpaste = new GXW3LadCmdInsertPaste(this, net, x, y);
                foreach (LadUnit unit in units)
                {
                    cmdinsertpaste.Units.Add(unit);
                }
                this.lad.CmdSync(cmdinsertpaste);
            }
        }

        /// <summary>
        /// 複写貼り付けを行います。
        /// </summary>
        public void PasteMore()
        {
            if (this.selecteditem == null)
            {
                return;
            }

            // Stops when the clipboard holds no unit data; otherwise the units are passed on as
            // ILadUnit.
            List<LadUnit> units = this.GetClipboardUnitList();
            if (units == null)
            {
                return;
            }

            MC.GXW3PasteMore(units.Cast<ILadUnit>());
        }

        /// <summary>
        /// 複写貼り付けを行います。
        /// </summary>
        public void PasteMore(IList<ILadUnit> units, IList<GXW3PasteMoreItem> items, int number, GXW3PasteMoreDirection direction, bool overrides)
        {
            // Nothing is built without a selected cell; the selected cell's network and ladder
            // coordinates anchor the paste.
            if (this.selecteditem == null)
            {
                return;
            }

            LadNet net = this.selecteditem.Net as LadNet;
            int x = this.selecteditem.X;
            int y = this.selecteditem.Y;

            List<LadUnit> tmplist = new List<LadUnit>();
            Dictionary<LadUnit, LadUnit> dict = new Dictionary<LadUnit, LadUnit>();

            // sx and sy become the largest right and bottom cell of the source units, so each copy
            // is offset by sx + 1 columns, or sy + 1 rows for HV. For example, units at X 0 with
            // width 2 and at X 3 with width 1 give sx = 3, so copy t starts at X + 4t.
            int sx = 0;
            int sy = 0;
            foreach (LadUnit unit in units)
            {
                sx = Math.Max(sx, unit.X + unit.Width - 1);
                sy = Math.Max(sy, unit.Y + unit.Height - 1);
                // The dictionary is keyed by the source units; a unit listed twice makes Add throw
                // ArgumentException.
                dict.Add(unit, null);
            }

            for (int t = 0; t < number; t++)
            {
                foreach (LadUnit unit in units)
                {
                    // dict[unit] is overwritten on each pass, so the operand updates below always
                    // edit the copy made in the current pass.
                    LadUnit newunit = unit.Clone(net) as LadUnit;
                    if (direction != null &&
                        direction.E == Enum_GXW3PasteMoreDirection.HV)
                    {
                        newunit.X = unit.X;
                        newunit.Y = unit.Y + (sy + 1) * t;
                    }
                    else
                    {
                        newunit.X = unit.X + (sx + 1) * t;
                        newunit.Y = unit.Y;
                    }
                    tmplist.Add(newunit);
                    dict[unit] = newunit;
                }
                foreach (GXW3PasteMoreItem item in items)
                {
                    // Items whose operand does not belong to one of the source units are skipped.
                    LadUnit olditemunit = item.Val?.Parent as LadUnit;
                    LadUnit newitemunit = null;
                    if (olditemunit != null)
                    {
                        if (dict.TryGetValue(olditemunit, out newitemunit))
                        {
                            if (newitemunit != null)
                            {
                                // The operand with the item's ID gets the text for step t + 1, so
                                // even the first copy takes GetAfter(1) rather than the source
                                // text.
                                newitemunit[item.Val.ID].Text = item.GetAfter((t + 1));
                            }
                        }
                    }
                }
            }

            // On a BorderBottom item the copies are appended and overrides has no effect.
            if ((this.selecteditem.Status & Enum_GXW3LadItemStatus.BorderBottom) != 0)
            {
                GXW3LadCmdAppendPaste cmdappendpaste = new GXW3LadCmdAppendPaste(this, x);
                foreach (LadUnit unit in tmplist)
                {
                    cmdappendpaste.Units.Add(unit);
                }
                this.lad.CmdSync(cmdappendpaste);
            }
            else
            {
                LadCmd netcmd = null;
                GXW3LadCmdPaste cmdpaste = new GXW3LadCmdPaste(this, net, x, y);
                foreach (LadUnit unit in tmplist)
                {
                    cmdpaste.Units.Add(unit);
                }

                // When overrides is false, existing content that the copies would land on is found
                // first, so that room can be made before pasting.
                if (!overrides)
                {
                    if (direction != null && direction.E == Enum_GXW3PasteMoreDirection.HV)
                    {
                        // 縦方向に挿入があった場合を求める  
                        int keepposmax = -1;
                        // minytop is the smallest row at which GetV finds something from the row
                        // above each copy through its bottom, or GetU finds something inside the
                        // copy's rows. keepposmax is the lowest bottom row of all copies. For
                        // example, copies over rows 0 to 5 and content at row 3 give a LadCmdRow
                        // starting at 3 with a count of 3.
                        int minytop = int.MaxValue;
                        foreach (LadUnit unit in tmplist)
                        {
                            keepposmax = Math.Max(keepposmax, unit.Y + unit.Height - 1);
                            for (int tmpx = unit.X; tmpx < unit.X + unit.Width; tmpx++)
                            {
                                for (int tmpy = unit.Y - 1; tmpy < unit.Y + unit.Height; tmpy++)
                                {
                                    if (net.GetV(tmpx, tmpy) != null)
                                    {
                                        minytop = Math.Min(minytop, tmpy);
                                    }
                                    if (tmpy >= unit.Y && net.GetU(tmpx, tmpy) != null)
                                    {
                                        minytop = Math.Min(minytop, tmpy);
                                    }
                                }
                            }
                        }
                        if (minytop <= keepposmax)
                        {
                            netcmd = new LadCmdRow(net, minytop, keepposmax - minytop + 1);
                        }
                    }
                    else
                    {
                        // 横方向に挿入があった場合を求める  
                        int keepposmax = -1;
                        // The horizontal case works the same way on columns: minxleft is the
                        // leftmost column where content was found, and keepposmax is the rightmost
                        // column of the copies.
                        int minxleft = int.MaxValue;
                        foreach (LadUnit unit in tmplist)
                        {
                            keepposmax = Math.Max(keepposmax, unit.X + unit.Width - 1);
                            for (int tmpx = unit.X; tmpx < unit.X + unit.Width; tmpx++)
                            {
                                for (int tmpy = unit.Y - 1; tmpy < unit.Y + unit.Height; tmpy++)
                                {
                                    if (net.GetV(tmpx, tmpy) != null)
                                    {
                                        minxleft = Math.Min(minxleft, tmpx);
                                    }
                                    if (tmpy >= unit.Y && net.GetU(tmpx, tmpy) != null)
                                    {
                                        minxleft = Math.Min(minxleft, tmpx);
                                    }
                                }
                            }
                        }
                        if (minxleft <= keepposmax)
                        {
                            netcmd = new LadCmdColumn(net, minxleft, keepposmax - minxleft + 1);
                        }
                    }
                }

                if (netcmd != null)
                {
                    // The row or column command runs before the paste in one group, so the paste
                    // lands after room has been made, within a single CmdSync call.
                    LadCmdGroup cmdg = new LadCmdGroup(this.lad as Lad);
                    cmdg.Cmds.Add(netcmd);
                    cmdg.Cmds.Add(cmdpaste);
                    this.lad.CmdSync(cmdg);
                }
                else
                {
                    this.lad.CmdSync(cmdpaste);
                }
            }
        }

        /// <summary>
        /// 反転挿入を行います。
        /// </summary>
        public void Inverse()
        {
            if (this.selecteditem == null)
            {
                return;
            }

            // The type is flipped within each pair: LD and LDI, LDIM and LDIIM, LDP and LDPI, LDF
            // and LDFI. Other types are left as they are.
            LadUnit unit = this.selecteditem?.Unit as LadUnit;
            LadUnit tmpunit = null;
            LadNet net = unit?.Parent;
            LadUnitType type = null;
            switch (unit?.Type?.E)
            {
                case Enum_ILadUnitType.LD:
                    type = LadUnitType.Get(Enum_ILadUnitType.LDI);
                    break;
                case Enum_ILadUnitType.LDI:
                    type = LadUnitType.Get(Enum_ILadUnitType.LD);
                    break;
                case Enum_ILadUnitType.LDIM:
                    type = LadUnitType.Get(Enum_ILadUnitType.LDIIM);
                    break;
                case Enum_ILadUnitType.LDIIM:
                    type = LadUnitType.Get(Enum_ILadUnitType.LDIM);
                    break;
                case Enum_ILadUnitType.LDP:
                    type = LadUnitType.Get(Enum_ILadUnitType.LDPI);
                    break;
                case Enum_ILadUnitType.LDPI:
                    type = LadUnitType.Get(Enum_ILadUnitType.LDP);
                    break;
                case Enum_ILadUnitType.LDF:
                    type = LadUnitType.Get(Enum_ILadUnitType.LDFI);
                    break;
                case Enum_ILadUnitType.LDFI:
                    type = LadUnitType.Get(Enum_ILadUnitType.LDF);
                    break;
            }

            if (type != null)
            {
                tmpunit = LadUnit.Create(net, type);
                // Only the first operand is carried over to the replacement unit.
                tmpunit[0].Text = unit[0].Text;

                // The replacement always covers the old unit, whatever IsInsertMode is set to.
                GXW3LadCmdCover cmdcover = new GXW3LadCmdCover(this, net, unit, tmpunit);
                this.lad.CmdSync(cmdcover);

            }
        }

        /// <summary>
        /// パルス化を行います。
        /// </summary>
        public void PulseSetReset()
        {
            if (this.selecteditem == null)
            {
                return;
            }

            // Units that allow pulselizing only have their rising-edge flag toggled, and the
            // method returns without any type change.
            if (this.selecteditem.CanPulselize())
            {
                LadCmdRisingEdgeChange cmdedge = new LadCmdRisingEdgeChange(this.selecteditem.Unit as LadUnit);
                this.lad.CmdSync(cmdedge);
                return;
            }

            LadUnit unit = this.selecteditem?.Unit as LadUnit;
            LadUnit tmpunit = null;
            LadNet net = unit?.Parent;
            LadUnitType type = null;
            switch (unit?.Type?.E)
            {
                // Otherwise output types rotate OUT to SET to RST and back to OUT, with the same
                // rotation for the "I" variants. Going to SET sets the second operand to "K1",
                // going to RST keeps both operands, and going back to OUT keeps only the first.
                case Enum_ILadUnitType.OUT:
                    type = LadUnitType.Get(Enum_ILadUnitType.SET);
                    tmpunit = LadUnit.Create(net, type);
                    tmpunit[0].Text = unit[0].Text;
                    tmpunit[1].Text = "K1";
                    break;
                case Enum_ILadUnitType.OUTI:
                    type = LadUnitType.Get(Enum_ILadUnitType.SETI);
                    tmpunit = LadUnit.Create(net, type);
                    tmpunit[0].Text = unit[0].Text;
                    tmpunit[1].Text = "K1";
                    break;
                case Enum_ILadUnitType.SET:
                    type = LadUnitType.Get(Enum_ILadUnitType.RST);
                    tmpunit = LadUnit.Create(net, type);
                    tmpunit[0].Text = unit[0].Text;
                    tmpunit[1].Text = unit[1].Text;
                    break;
                case Enum_ILadUnitType.SETI:
                    type = LadUnitType.Get(Enum_ILadUnitType.RSTI);
                    tmpunit = LadUnit.Create(net, type);
                    tmpunit[0].Text = unit[0].Text;
                    tmpunit[1].Text = unit[1].Text;
                    break;
                case Enum_ILadUnitType.RST:
                    type = LadUnitType.Get(Enum_ILadUnitType.OUT);
                    tmpunit = LadUnit.Create(net, type);
                    tmpunit[0].Text = unit[0].Text;
                    break;
                case Enum_ILadUnitType.RSTI:
                    type = LadUnitType.Get(Enum_ILadUnitType.OUTI);
                    tmpunit = LadUnit.Create(net, type);
                    tmpunit[0].Text = unit[0].Text;
                    break;
            }

            if (tmpunit != null)
            {
                GXW3LadCmdCover cmdcover = new GXW3LadCmdCover(this, net, unit, tmpunit);
                this.lad.CmdSync(cmdcover);
            }
        }

        /// <summary>
        /// 回線コメントを挿入または編集をします。
        /// </summary>
        public void InsertOrEditLineComment()
        {
            if (this.selectednet == null)
            {
                return;
            }
            if (this.selecteditem == null)
            {
                return;
            }

            LadNet net = this.selectednet.Net as LadNet;
            if (net == null)
            {
                return;
            }

            int y = this.selecteditem.Y;
            if (y < 0)
            {
                return;
            }

            // On the end row a new network is appended through the prepare-for-comment command;
            // any exception from it is shown as an error message.
            if (this.selecteditem.Row is GXW3LadEndRow)
            {
                try
                {
                    GXW3LadCmdAppendNet_PrepareForLineComment cmde = new GXW3LadCmdAppendNet_PrepareForLineComment(this.lad as Lad);
                    this.lad.CmdSync(cmde);
                }
                catch (Exception ex)
                {
                    MW.ShowError(ex.Message);
                }
            }
            else
            {
                // 回線コメント挿入前に、上部に垂直線があったら、エラーにする。  
                try
                {
                    // A comment cannot be placed under a row that has any vertical line, so one
                    // non-null entry in the previous row's VLines aborts with an error.
                    if (y > 0)
                    {
                        LadRow row = net[y - 1] as LadRow;
                        if (row != null)
                        {
                            bool flag = false;
                            for (int tmpx = 0; tmpx < row.VLines.Count; tmpx++)
                            {
                                if (row.VLines[tmpx] != null)
                                {
                                    flag = true;
                                    break;
                                }
                            }
                            if (flag)
                            {
                                MW.ShowError(Draverio.Common.Properties.Resources.CannotInsertLineCommentWithinVerticalLine);
                                return;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MW.ShowError(ex.Message);
                    return;
                }

                try
                {
                    // When the cursor is below a network's first row, the network is only split at
                    // that row and the method returns; the comment itself is edited only from row
                    // 0.
                    if (y > 0)
                    {
                        GXW3LadCmdNetSplit_PrepareForLineComment cmdn = new GXW3LadCmdNetSplit_PrepareForLineComment(net, y);
                        this.lad.CmdSync(cmdn);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    MW.ShowError(ex.Message);
                    return;
                }

                try
                {
                    // The comment is compared only by emptiness before and after
                    // MC.GXW3LineComment, so Update runs only when a comment appears or
                    // disappears.
                    bool iscommentnull = string.IsNullOrEmpty(net.Comment);
                    MC.GXW3LineComment(net);
                    bool iscommentnull1 = string.IsNullOrEmpty(net.Comment);
                    if (iscommentnull != iscommentnull1)
                    {
                        this.Update();
                    }
                }
                catch (Exception ex)
                {
                    MW.ShowError(ex.Message);
                    return;
                }
            }
        }

        /// <summary>
        /// 指定の回線を挿入または削除します。
        /// </summary>
        /// <param name="dir">方向。</param>
        public void Line(Enum_ILadDirect dir)
        {
            if (this.selectednet == null)
            {
                return;
            }
            if (this.selecteditem == null)
            {
                return;
            }

            LadNet net = this.selectednet.Net as LadNet;

            // The line command gets the selected cell's ladder coordinates and the direction, plus
            // the current SFC unit; Update later reads TNet, TX, TY and Dir from it to place the
            // cursor.
            GXW3LadCmdLine cmdline = new GXW3LadCmdLine(this, net, this.selecteditem.X, this.selecteditem.Y, dir);
            cmdline.SfcUnit = this.SfcUnit;
            this.lad.CmdSync(cmdline);
        }

        /// <summary>
        /// リユースを行います。
        /// </summary>
        /// <param name="unittype">ユニット区分。</param>
        public void Reselect(ILadUnitType unittype)
        {
            if (this.selecteditem == null)
            {
                return;
            }
            // The selected item decides whether a type change is allowed at all.
            if (!this.selecteditem.CanReselectUnitType())
            {
                return;
            }

            if ((this.selecteditem.Status & Enum_GXW3LadItemStatus.BorderBottom) != 0)
            {
                // Choosing no type removes the selection instead of replacing it.
                if (unittype == null)
                {
                    this.RemoveSelection();
                    return;
                }
                // On a BorderBottom item the new type is appended with a single "?" operand.
                this.AppendUnit(this.selecteditem.X, new string[] { unittype.Name, "?" });
            }
            else
            {
                if (unittype == null)
                {
                    this.RemoveSelection();
                    return;
                }
                // The existing operands are carried over by position, so reselecting a unit with
                // operands "X0", "K5" as type T sends ["T", "X0", "K5"]; SetUnit pads missing
                // operands with "?" and drops extra ones.
                List<string> nt = new List<string>();
                nt.Add(unittype.Name);
                if (this.selecteditem.Unit != null)
                {
                    for (int tmpi = 0; tmpi < this.selecteditem.Unit.Count; tmpi++)
                    {
                        ILadVal val = this.selecteditem.Unit[tmpi];
                        nt.Add(val.Text);
                    }
                }
                this.SetUnit(nt.ToArray());
            }
        }

        /// <summary>
        /// 選択行の削除を行います。
        /// </summary>
        public void RemoveRow()
        {
            GXW3LadCmdRemoveSelectionRow cmdrow = new GXW3LadCmdRemoveSelectionRow(this);
            this.lad.CmdSync(cmdrow);
        }

        /// <summary>
        /// 行を挿入します。
        /// </summary>
        /// <param name="y">縦位置。</param>
        /// <param name="count">回数。</param>
        public void InsertRow(int y, int count)
        {
            // Both InsertRow(int, int) and InsertNetwork(int) need a selected network and do
            // nothing without one.
            if (this.selectednet == null)
            {
                return;
            }

            this.InsertRow(this.selectednet.Net as LadNet, y, count);
        }

        /// <summary>
        /// 行を挿入します。
        /// </summary>
        /// <param name="net">ラダーネットワーク</param>
        /// <param name="y">縦位置。</param>
        /// <param name="count">回数。</param>
        public void InsertRow(LadNet net, int y, int count)
        {
            GXW3LadCmdInsertRow cmdrow = new GXW3LadCmdInsertRow(this, net, y, count);
            this.lad.CmdSync(cmdrow);
        }

        /// <summary>
        /// ネットワークを挿入します。
        /// </summary>
        /// <param name="count">回数。</param>
        public void InsertNetwork(int count)
        {
            if (this.selectednet == null)
            {
                return;
            }

            this.InsertNetwork(this.selectednet.Net as LadNet, count);
        }

        /// <summary>
        /// ネットワークを挿入します。
        /// </summary>
        /// <param name="net">ラダーネットワーク</param>
        /// <param name="count">回数。</param>
        public void InsertNetwork(LadNet net, int count)
        {
            GXW3LadCmdInsertNetwork cmdnet = new GXW3LadCmdInsertNetwork(this, net, count);
            this.lad.CmdSync(cmdnet);
        }

        /// <summary>
        /// 列を削除します。
        /// </summary>
        public void RemoveColumn()
        {
            if (this.selectednet == null)
            {
                return;
            }

            if (this.selecteditem == null)
            {
                return;
            }

            // The column removed is the selected cell's ladder X within the selected network.
            GXW3LadCmdRemoveColumn cmdcolumn = new GXW3LadCmdRemoveColumn(this, this.selectednet.Net as LadNet, this.selecteditem.X);
            this.lad.CmdSync(cmdcolumn);
        }

        /// <summary>
        /// 指定の列に挿入します。
        /// </summary>
        /// <param name="x">横位置。</param>
        public void InsertColumn(int x)
        {
            if (this.selectednet == null)
            {
                return;
            }
            GXW3LadCmdInsertColumn cmdcolumn = new GXW3LadCmdInsertColumn(this, this.selectednet.Net as LadNet, x);
            this.lad.CmdSync(cmdcolumn);
        }

        /// <summary>
        /// 記載の最新状態への更新をします。
        /// </summary>
        public void Update()
        {
            // An empty command matches none of the cursor rules in Update(ILadCmd), so the
            // previous selection is restored unchanged.
            this.Update(new GXW3LadCmdEmpty(this));
        }

        /// <summary>
        /// 記載の最新状態への更新をします。
        /// </summary>
        /// <param name="cmd">コマンド。</param>
        public void Update(ILadCmd cmd)
        {
            int tmpstep = 0;
            // The selection is saved before the layout is cleared, because SelectRelease and the
            // rebuild both change it.
            IntRect lastselectedrange = this.SelectedRange;
            IntRect lastselectedrect = this.SelectedRect;
            IntPoint lastselectedpoint = this.SelectedPoint;
            MW.DispatcherInvoke(() => this.SelectRelease());
            // The GetItem cache is reset to the first network, since the old index may not exist
            // after the rebuild.
            this.cachenetindex = 0;
            this.cacherowcount = 0;

            this.height = 0;
            this.lastpointer = string.Empty;

            this.nets.Clear();
            this.oldnetindics.Clear();

            for (int netindex = 0; netindex < this.lad.Count; netindex++)
            {
                ILadNet net = this.lad[netindex];
                GXW3LadNet ladnet = new GXW3LadNet(this, net);

                int markx = -1;
                int marky = -1;

                ladnet.StartRow = this.height;
                // The map entry is recorded before the pointer check, so a pointer network maps to
                // the drawn network that follows it. For networks A, B (a pointer) and C,
                // oldnetindics becomes [0, 1, 1], nets holds A and C, and C takes B's pointer.
                this.oldnetindics.Add(this.nets.Count());

                net.IsUsed = true;

                // Step numbers run over all accepted networks in order, including pointer networks
                // that are not drawn, so each drawn network's Step is the total of all earlier
                // accepted StlNet counts.
                if (net.IsAccepted)
                {
                    IStlNet stlnet = net.StlNet;
                    ladnet.Step = tmpstep;
                    tmpstep += stlnet.Count;
                }

                string pointer = ladnet.GetPointer();
                // A pointer network is not drawn; its pointer is carried to the next drawn
                // network. With two pointer networks in a row, the later one overwrites the
                // earlier.
                if (!string.IsNullOrEmpty(pointer))
                {
                    this.lastpointer = pointer;
                    continue;
                }

                ladnet.Pointer = this.lastpointer;
                // The carried pointer is assigned before ladnet.Update runs, and lastpointer is
                // cleared once this network has been laid out.
                ladnet.Update();

                this.nets.Add(ladnet);

                // After a cover or append, the cursor moves to the cell just right of the new
                // unit, for example (4, y) for a one-cell unit at X 3; for an output unit it moves
                // to column 0 of the next row.
                if (cmd is GXW3LadCmdCover)
                {
                    GXW3LadCmdCover cmdcover = (GXW3LadCmdCover)cmd;
                    if (cmdcover.NewUnit.Parent == net)
                    {
                        markx = cmdcover.NewUnit.X + cmdcover.NewUnit.Width;
                        marky = cmdcover.NewUnit.Y;
                        if (cmdcover.NewUnit.IsOutput)
                        {
                            marky += 1;
                            markx = 0;
                        }
                    }
                }
                if (cmd is GXW3LadCmdAppend)
                {
                    GXW3LadCmdAppend cmdcover = (GXW3LadCmdAppend)cmd;
                    if (cmdcover.Unit.Parent == net)
                    {
                        markx = cmdcover.Unit.X + cmdcover.Unit.Width;
                        marky = cmdcover.Unit.Y;
                        if (cmdcover.Unit.IsOutput)
                        {
                            marky += 1;
                            markx = 0;
                        }
                    }
                }
                if (cmd is GXW3LadCmdInsert)
                {
                    GXW3LadCmdInsert cmdcover = (GXW3LadCmdInsert)cmd;
                    if (cmdcover.NewUnit.Parent == net)
                    {
                        markx = cmdcover.NewUnit.X + cmdcover.NewUnit.Width;
                        marky = cmdcover.NewUnit.Y;
                        // After an insert of an output unit, the cursor slides left from the right
                        // edge of the unit while GetV finds nothing in the column to its left on
                        // this row or the row above.
                        if (cmdcover.NewUnit.IsOutput)
                        {
                            while (markx > 0 && net.GetV(markx - 1, marky - 1) == null && net.GetV(markx - 1, marky) == null)
                            {
                                markx -= 1;
                            }
                        }
                    }
                }
                if (cmd is GXW3LadCmdLine)
                {
                    GXW3LadCmdLine cmdline = (GXW3LadCmdLine)cmd;
                    if (cmdline.TNet == net)
                    {
                        markx = cmdline.TX;
                        marky = cmdline.TY;
                        // After a line command, the cursor moves one cell in the line's direction,
                        // clamped to the network's width and height.
                        switch (cmdline.Dir)
                        {
                            case Enum_ILadDirect.left:
                                markx = Math.Max(markx - 1, 0);
                                break;
                            case Enum_ILadDirect.right:
                                markx = Math.Min(markx + 1, net.Width - 1);
                                break;
                            case Enum_ILadDirect.up:
                                marky = Math.Max(marky - 1, 0);
                                break;
                            case Enum_ILadDirect.down:
                                marky = Math.Min(marky + 1, net.Height - 1);
                                break;
                        }
                    }
                }
                // The mark is in ladder coordinates, so the drawn rows are searched for the item
                // with matching X and Y and converted to grid coordinates by adding the network's
                // start height.
                if (markx >= 0 && marky >= 0)
                {
                    for (int y = 0; y < ladnet.Rows.Count(); y++)
                    {
                        GXW3LadRow ladrow = ladnet.Rows[y];
                        for (int x = 0; x < ladrow.Count; x++)
                        {
                            GXW3LadItem ladwtem = ladrow[x];
                            if (ladwtem.X == markx &&
                                ladwtem.Y == marky)
                            {
                                lastselectedrange = new IntRect(x, this.height + y, 1, 1);
                                lastselectedrect = lastselectedrange;
                                lastselectedpoint = new IntPoint(x, this.height + y);
                                break;
                            }
                        }
                    }
                }

                this.lastpointer = string.Empty;
                // height is the grid row where the next drawn network starts.
                this.height += ladnet.Rows.Count();
            }

            // The end row is built from the last drawn network and the last ladder network, and
            // the extra row it adds is why GetItem treats row Height - 1 as the end line.
            this.endline = new GXW3LadEndRow(this.nets.LastOrDefault(), this.lad[this.lad.Count - 1]);
            this.height++;
            // The saved or newly marked selection is applied through the setters, which mark the
            // matching items in the new layout.
            MW.DispatcherInvoke(() =>
            {
                this.SelectedRange = lastselectedrange;
                this.SelectedRect = lastselectedrect;
                this.SelectedPoint = lastselectedpoint;
            });
        }

        /// <summary>
        /// ML2およびML3の変換のため、ラダー図をユニット単位で整形しなおします。
        /// MKコンパイル同様に、ラダープログラムを整えます。
        /// </summary>
        public void NormalizeBeforeConversion()
        {
            // The cast assumes the program is a concrete Lad; the method rebuilds its network list
            // in place.
            Lad lad = (Lad)this.lad;

            List<LadNet> nets = new List<LadNet>();

            IList<ISfcUnit> sfcunitlist = lad.Sfc?.GetSortedUnitList();
            // Two copies of the book-at list are sorted differently, one by N0 then Y0 and one by
            // N1 then Y1, so the start and end relinks can each walk their list once with their
            // own cursor.
            List<IDAMachinePageBookAt2Lad> olddabookatnet = lad.DABookAts.ToList();
            List<IDAMachinePageBookAt2Lad> olddabookatnet2 = lad.DABookAts.ToList();
            int sfcnetcount = 0;
            int sfcy = 0;
            int dabookatnetcount = 0;
            int dabookaty = 0;
            olddabookatnet.Sort(new Comparison<IDAMachinePageBookAt2Lad>((ba0, ba1) =>
            {
                int sh = ba0.N0.CompareTo(ba1.N0);
                if (sh != 0)
                {
                    return sh;
                }
                else
                {
                    sh = ba0.Y0.CompareTo(ba1.Y0);
                    if (sh != 0)
                    {
                        return sh;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }));
            olddabookatnet2.Sort(new Comparison<IDAMachinePageBookAt2Lad>((ba0, ba1) =>
            {
                int sh = ba0.N1.CompareTo(ba1.N1);
                if (sh != 0)
                {
                    return sh;
                }
                else
                {
                    sh = ba0.Y1.CompareTo(ba1.Y1);
                    if (sh != 0)
                    {
                        return sh;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }));

            for (int netindex = 0; netindex < lad.Count; netindex++)
            {
                LadNet net = lad.Nets[netindex];
                int lasty = 0;

                // SFC units are relinked from the old network index to the new count before this
                // network's pieces are added.
                this.RelinkSfcToNetwork(sfcunitlist, ref sfcnetcount, ref sfcy, netindex, nets.Count());
                // Value info is unregistered for every unit here and registered again for the
                // final networks at the end, because IDs and network objects change in between.
                LadUnit.ValInfoUnregist(net.GetAll());

                if (net.ProgType == Enum_ProgramType.Sequence)
                {
                    int y = 0;

                    // The last row is never a cut point, because it always goes into the trailing
                    // piece.
                    while (y < net.Height - 1)
                    {
                        // A row is a cut point when no unit in it is a vertical line and no unit
                        // in it reaches below it. For example, in a five-row network with cut
                        // points at rows 1 and 3, the pieces are rows 0 to 1, 2 to 3 and 4.
                        if (net.GetR(0, net.Width - 1, y, y).FirstOrDefault((_unit) =>
                        {
                            if (_unit.IsVLine)
                            {
                                return true;
                            }
                            if (_unit.Y + _unit.Height > y + 1)
                            {
                                return true;
                            }
                            return false;
                        }) == null)
                        {
                            LadNet tmpnet = new LadNet(lad);
                            tmpnet.Load(net, 0, net.Width - 1, lasty, y);
                            // Only the first piece keeps the network's comment; later pieces start
                            // with an empty comment.
                            tmpnet.Comment = lasty == 0 ? net.Comment : string.Empty;
                            nets.Add(tmpnet);
                            this.RelinkBookAtStart(olddabookatnet, ref dabookatnetcount, netindex, nets.Count() - 1, lasty, y);
                            this.RelinkBookAtEnd(olddabookatnet2, ref dabookaty, netindex, nets.Count() - 1, lasty, y);
                            lasty = y + 1;
                        }
                        y++;
                    }
                }

                // When no cut was made, or the network is not a sequence, the original network
                // object is kept as it is instead of being copied.
                if (lasty > 0)
                {
                    LadNet tmpnet = new LadNet(lad);
                    tmpnet.Load(net, 0, net.Width - 1, lasty, net.Height - 1);
                    nets.Add(tmpnet);
                    this.RelinkBookAtStart(olddabookatnet, ref dabookatnetcount, netindex, nets.Count() - 1, lasty, net.Height - 1);
                    this.RelinkBookAtEnd(olddabookatnet2, ref dabookaty, netindex, nets.Count() - 1, lasty, net.Height - 1);
                }
                else
                {

                    nets.Add(net);
                    this.RelinkBookAtStart(olddabookatnet, ref dabookatnetcount, netindex, nets.Count() - 1, 0, net.Height - 1);
                    this.RelinkBookAtEnd(olddabookatnet2, ref dabookaty, netindex, nets.Count() - 1, 0, net.Height - 1);
                }
            }
            // A final call with the old network count closes SFC units whose range ends at the
            // last network.
            this.RelinkSfcToNetwork(sfcunitlist, ref sfcnetcount, ref sfcy, lad.Count, nets.Count());


            // IDs are reassigned to match list positions, because splitting shifts every later
            // network.
            lad.Nets.Clear();
            foreach (LadNet net in nets)
            {
                net.ID = lad.Nets.Count();
                lad.Nets.Add(net);
                LadUnit.ValInfoRegist(net.GetAll());
            }
        }

        /// <summary>
        /// ラダー図を整形します。
        /// </summary>
        public void Normalize()
        {
            // The program type is set to Sequence before any unit is moved.
            this.lad.ProgType = Enum_ProgramType.Sequence;

            // Acceptance flags are captured before any Remove or Set call so they can be written
            // back unchanged afterwards.
            List<bool> acceptedlist = new List<bool>();
            for (int netindex = 0; netindex < this.lad.Count; netindex++)
            {
                ILadNet net = this.lad[netindex];
                acceptedlist.Add(net.IsAccepted);
            }

            for (int netindex = 0; netindex < this.lad.Count; netindex++)
            {
                ILadNet net = this.lad[netindex];
                // 出力幅が1以上の出力ユニットの場合、待避  
                foreach (ILadUnit unit in net.GetAll().ToList())
                {
                    // Only units with the Outputor or Outputor2 shape are moved; the list is
                    // copied with ToList before the loop because the network is changed while it
                    // is being walked.
                    if (unit.Type.Shape.E == Enum_ILadUnitShape.Outputor ||
                        unit.Type.Shape.E == Enum_ILadUnitShape.Outputor2)
                    {
                        int unitx = unit.X;
                        int unity = unit.Y;

                        // mask is the number of cells left of the target column that must be free:
                        // the operand count plus one, except for OUT and OUTI, which use 1.
                        int mask = unit.Count + 1;
                        switch (unit.Type.E)
                        {
                            case Enum_ILadUnitType.OUT:
                            case Enum_ILadUnitType.OUTI:
                                mask = 1;
                                break;
                        }

                        // The unit first slides left past cells that are empty, NOP or the unit
                        // itself, with GetV finding nothing to the left on this row or the row
                        // above.
                        for (; unitx > 0;)
                        {
                            ILadUnit uuu = net.GetU(unitx - 1, unity);
                            ILadUnit vvv0 = net.GetV(unitx - 1, unity);
                            ILadUnit vvv1 = net.GetV(unitx - 1, unity - 1);
                            if ((uuu == null || uuu == unit || uuu.Type.E == Enum_ILadUnitType.NOP) && vvv0 == null && vvv1 == null)
                            {
                                unitx--;
                                continue;
                            }
                            break;
                        }

                        Func<ILadUnit, bool> getxy = (_test) => _test != unit && _test.Type.E != Enum_ILadUnitType.NOP;

                        // The target column is then at least capacitywidth - 1, and is raised
                        // until (unitx - 1) is a multiple of capacitywidth - 2. With a capacity of
                        // 12 this allows columns 11, 21, 31 and so on.
                        for (; ; )
                        {
                            if (unitx < this.capacitywidth - 1)
                            {
                                unitx = this.capacitywidth - 1;
                                continue;
                            }

                            if ((unitx - 1) % (this.capacitywidth - 2) != 0)
                            {
                                for (; (unitx - 1) % (this.capacitywidth - 2) != 0; unitx++) { }
                                continue;
                            }

                            // If another non-NOP unit occupies any of the mask - 1 cells left of
                            // the target, or the row above holds an LDDEMPTY there, the target
                            // jumps one more step of capacitywidth - 2 columns.
                            if (net.GetR(unitx - mask + 1, unitx - 1, unity, unity).FirstOrDefault((hit) => getxy(hit)) != null)
                            {
                                unitx += this.capacitywidth - 2;
                                continue;
                            }

                            if (net.GetR(unitx - mask + 1, unitx - 1, unity - 1, unity - 1).FirstOrDefault((hit) => hit.Type.E == Enum_ILadUnitType.LDDEMPTY) != null)
                            {
                                unitx += this.capacitywidth - 2;
                                continue;
                            }

                            break;
                        }
                        // The right edge of the unit is placed on the computed column, so a unit
                        // of width 3 aimed at column 11 starts at column 9.
                        unitx -= unit.Width - 1;
                        net.Remove(unit);

                        // When the unit moves left, whatever GetU finds between the new and the
                        // old start column is removed first.
                        for (int tmpx = unitx; tmpx < unit.X; tmpx++)
                        {
                            ILadUnit hline = net.GetU(tmpx, unity);
                            if (hline != null)
                            {
                                net.Remove(hline);
                            }
                        }

                        // When the unit moves right, the gap it leaves is filled by SetH from its
                        // old column up to just before the new one.
                        if (unit.X < unitx)
                        {
                            net.SetH(unity, unit.X, unitx - 1);
                        }
                        unit.X = unitx;
                        net.Set(unit);
                    }
                }
            }

            // 受理状態を元に戻す  
            for (int netindex = 0; netindex < this.lad.Count; netindex++)
            {
                ILadNet net = this.lad[netindex];
                net.IsAccepted = acceptedlist[netindex];
            }

            Lad lad = this.lad as Lad;
            // SFCにネットワークが含まれてるかもしれないから、待避  
            List<LadNet> EmptyList = lad.Nets.ToList();
            // Networks with no units and no comment are dropped and detached by setting Parent to
            // null; IDs are renumbered, and the SFC units are relinked from old IDs to new counts
            // as the list is rebuilt.
            IList<ISfcUnit> sfcunitlist = this.lad.Sfc?.GetSortedUnitList();
            int sfcnetcount = 0;
            int sfcy = 0;
            lad.Nets.Clear();
            foreach (LadNet net in EmptyList)
            {
                this.RelinkSfcToNetwork(sfcunitlist, ref sfcnetcount, ref sfcy, net.ID, lad.Count);
                if (net.GetAll().Count() == 0 && string.IsNullOrEmpty(net.Comment))
                {
                    net.Parent = null;
                    continue;
                }
                net.ID = lad.Count;
                lad.Nets.Add(net);
            }
            this.RelinkSfcToNetwork(sfcunitlist, ref sfcnetcount, ref sfcy, EmptyList.Count, lad.Count);

            #region 隣接SFCが空になったとき

            // The list is rebuilt in SFC order: each SFC unit gets its networks moved to
            // consecutive positions, and an SFC left with no network gets one new empty network.
            // Networks outside every SFC unit's range are not added back.
            if (sfcunitlist != null && sfcunitlist.Count() > 0)
            {
                EmptyList = lad.Nets.ToList();
                lad.Nets.Clear();
                foreach (ISfcUnit sfc in sfcunitlist)
                {
                    int oldnetstart = sfc.NetStart;
                    sfc.NetStart = lad.Count;
                    if (sfc.NetCount == 0)
                    {
                        LadNet net = new LadNet(lad);
                        net.ID = lad.Count;
                        lad.Nets.Add(net);
                        sfc.NetCount = 1;
                    }
                    else
                    {
                        for (int netindex = oldnetstart; netindex < oldnetstart + sfc.NetCount; netindex++)
                        {
                            LadNet net = EmptyList[netindex];
                            net.ID = lad.Count;
                            lad.Nets.Add(net);
                        }
                    }
                }
            }

            #endregion

            else if (this.lad.Count == 0)
            {
                this.lad.NormalizeFromOtherCorpoStyle();
            }
        }

        /// <summary>
        /// ネットワーク配置変更にSFCを追随させます。
        /// </summary>
        /// <param name="sfcunits">SFCのリスト。</param>
        /// <param name="sui">処理中のSFC位置。</param>
        /// <param name="ns">更新後の開始網位置。</param>
        /// <param name="n0">元の網位置。</param>
        /// <param name="n1">更新後の網位置。</param>
        protected void RelinkSfcToNetwork(IList<ISfcUnit> sfcunits, ref int sui, ref int ns, int n0, int n1)
        {
            // sui and ns persist across calls, so the SFC list is consumed in order while the
            // caller walks the old networks; without SFC units nothing happens.
            if (sfcunits == null)
            {
                return;
            }

            for (; sui < sfcunits.Count(); sui++)
            {
                ISfcUnit sfcunit = sfcunits[sui];
                // Reaching an SFC unit's old start records the new index at which it begins.
                if (n0 == sfcunit.NetStart)
                {
                    ns = n1;
                }
                // Only when the old index reaches the unit's old end are its new start and count
                // written. For example, a unit at NetStart 2 with NetCount 3, seen at n0=2 with
                // n1=1 and later at n0=5 with n1=4, ends with NetStart 1 and NetCount 3. The loop
                // then checks the next unit against the same index.
                if (n0 != sfcunit.NetStart + sfcunit.NetCount)
                {
                    break;
                }
                sfcunit.NetStart = ns;
                sfcunit.NetCount = (n1 - ns);
            }
        }

        /// <summary>
        /// 変更網をまたぐブックアットの始端場所を連結します。
        /// </summary>
        /// <param name="bookats">ブックアットのリスト。</param>
        /// <param name="i">遷移先カウンター。</param>
        /// <param name="n0">旧始端。</param>
        /// <param name="n1">新始端。</param>
        /// <param name="y0">旧始端行。</param>
        /// <param name="y1">旧終端行。</param>
        protected void RelinkBookAtStart(IList<IDAMachinePageBookAt2Lad> bookats, ref int i, int n0, int n1, int y0, int y1)
        {
            // Entries are taken in N0/Y0 order until one lies in a later old network, or beyond
            // row y1 of the current one.
            while (i < bookats.Count())
            {
                IDAMachinePageBookAt2Lad ba = bookats[i];
                if (n0 < ba.N0 || (n0 == ba.N0 && y1 < ba.Y0))
                {
                    break;
                }
                // An entry from an earlier old network moves to row 0, otherwise its row is
                // rebased by y0. For example, N0=3 and Y0=4, with network 3 split into rows 0 to 1
                // (new 5) and rows 2 to 4 (new 6), is skipped on the first piece and becomes N0=6,
                // Y0=2 on the second.
                ba.Y0 = n0 > ba.N0 ? 0 : ba.Y0 - y0;
                ba.N0 = n1;
                i++;
            }
        }

        /// <summary>
        /// 変更網をまたぐブックアットの終端場所を連結します。
        /// </summary>
        /// <param name="bookats">ブックアットのリスト。</param>
        /// <param name="i">遷移先カウンター。</param>
        /// <param name="n0">旧終端。</param>
        /// <param name="n1">新終端。</param>
        /// <param name="y0">旧開始行。</param>
        /// <param name="y1">旧終端行。</param>
        protected void RelinkBookAtEnd(IList<IDAMachinePageBookAt2Lad> bookats, ref int i, int n0, int n1, int y0, int y1)
        {
            // Mirrors RelinkBookAtStart for the N1/Y1 pair, walking the copy sorted by those
            // fields with its own cursor.
            while (i < bookats.Count())
            {
                IDAMachinePageBookAt2Lad ba = bookats[i];
                if (n0 < ba.N1 || (n0 == ba.N1 && y1 < ba.Y1))
                {
                    break;
                }
                ba.Y1 = n0 > ba.N1 ? 0 : ba.Y1 - y0;
                ba.N1 = n1;
                i++;
            }
        }

        /// <summary>
        /// 指定の位置のラダーユーティリティを取得します。存在しない場合はnull。
        /// </summary>
        /// <param name="x">横位置。</param>
        /// <param name="y">縦位置。</param>
        /// <returns>ラダーユーティリティ。</returns>
        public GXW3LadItem GetItem(int x, int y)
        {
            try
            {
                // Out-of-range coordinates return null before the cache is touched, so callers can
                // probe neighbours without bounds checks.
                if (x < 0)
                {
                    return null;
                }
                if (y < 0)
                {
                    return null;
                }
                if (x >= this.Width)
                {
                    return null;
                }
                if (y >= this.Height)
                {
                    return null;
                }
                // The last row always belongs to the end line, and this path leaves the cache
                // where it was.
                if (y == this.Height - 1)
                {
                    return this.endline?[x];
                }

                if (this.cachenetindex < 0)
                {
                    return null;
                }
                if (this.cachenetindex >= this.nets.Count())
                {
                    return null;
                }

                GXW3LadNet net = this.nets[this.cachenetindex];

                // 前のネットワークへ戻る  
                while (this.cachenetindex > 0)
                {
                    // cacherowcount is the grid row at which the cached network starts, so the
                    // walk back stops at the first network that starts at or above y.
                    if (this.cacherowcount <= y)
                    {
                        break;
                    }

                    net = this.nets[--this.cachenetindex];
                    this.cacherowcount -= net.Rows.Count();
                }

                // 次のネットワークへ進む  
                while (this.cachenetindex + 1 < this.nets.Count() &&
                       this.cacherowcount + net.Rows.Count() <= y)
                {
                    // For example, with networks of 3, 2 and 4 rows, the cache at network 0 and
                    // y=6, the walk stops at network 2 starting at row 5, and row 1 of that
                    // network is read. Nearby lookups afterwards take few steps.
                    this.cacherowcount += net.Rows.Count();
                    net = this.nets[++this.cachenetindex];
                }

                if (y < this.cacherowcount)
                {
                    return null;
                }
                if (y >= this.cacherowcount + net.Rows.Count())
                {
                    return null;
                }

                GXW3LadRow tmprow = net.Rows[y - this.cacherowcount];
                // Rows can be shorter than Width, so columns past a row's end give null.
                if (x >= tmprow.Count)
                {
                    return null;
                }
                return tmprow[x];
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// ユニットの範囲を取得します。
        /// </summary>
        /// <param name="x">指定の横位置。</param>
        /// <param name="y">指定の縦位置。</param>
        /// <param name="unit">指定の横位置にあたるユニット。</param>
        /// <returns>ユニットの範囲。</returns>
        public IntRect GetUnitRange(int x, int y, out ILadUnit unit)
        {
            // The unit under the cursor is also returned through the out parameter; an empty cell
            // gives a one-cell range.
            GXW3LadItem item = this.GetItem(x, y);
            unit = item?.Unit;

            if (unit == null)
            {
                return new IntRect(x, y, 1, 1);
            }

            int tmpx0 = x;
            int tmpx1 = x;

            // The span extends left and right while neighbours hold the same unit object, compared
            // by reference through the interface type. For example, a unit drawn in columns 4 to 6
            // and queried at x=5 gives a range starting at column 4 with width 3 on row y.
            for (; tmpx0 > 0; tmpx0--)
            {
                if (this.GetItem(tmpx0 - 1, y)?.Unit != unit)
                {
                    break;
                }
            }

            while (tmpx1 + 1 < this.Width)
            {
                if (this.GetItem(tmpx1 + 1, y)?.Unit != unit)
                {
                    break;
                }
                tmpx1++;
            }

            return new IntRect(tmpx0, y, tmpx1 - tmpx0 + 1, 1);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            // Raising the event with no subscribers is a no-op because of the null-conditional
            // call.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}

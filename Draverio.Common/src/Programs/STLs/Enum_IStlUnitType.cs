/*
 * Two enums name STL items: Enum_IStlUnitType lists the instruction kinds a unit can take, and
 * Enum_StlLogicType lists the logic roles an instruction plays, such as load, and, or, output and
 * the stack operations. IStlUnitType elsewhere in this document pairs one of each through its E
 * and Logic properties. Members without an explicit value take the previous member's value plus
 * one, so declaration order fixes each number.
 */
namespace Draverio.Common.Programs.STLs
{
    public enum Enum_IStlUnitType
    {
        /// <summary>
        /// NULL is 0, which is also the default value of any field of this type, so a unit type
        /// that was never set reads as NULL.
        /// </summary>
        NULL,

        /// <summary>
        /// Values follow declaration order from NULL = 0, so LD is 1, AND is 2 and OR is 3;
        /// inserting a member anywhere shifts every later member up by one and changes any number
        /// already stored or compared.
        /// </summary>
        LD, AND, OR, LDI, ANDI, ORI, LDIM, ANDIM, ORIM, LDIIM, ANDIIM, ORIIM,
        LDP, ANDP, ORP, LDF, ANDF, ORF, LDMEP, MEP, ORMEP, LDMEF, MEF, ORMEF, LDINV, INV, ORINV,
        OUT, OUTIM, SET, SETIM, RST, RSTIM, ALT, ALTP,
        LDWEQ, AWEQ, ORWEQ, LDDEQ, ADEQ, ORDEQ, LDFEQ, AFEQ, ORFEQ,
        LDWNE, AWNE, ORWNE, LDDNE, ADNE, ORDNE, LDFNE, AFNE, ORFNE,
        LDWLE, AWLE, ORWLE, LDDLE, ADLE, ORDLE, LDFLE, AFLE, ORFLE,
        LDWGE, AWGE, ORWGE, LDDGE, ADGE, ORDGE, LDFGE, AFGE, ORFGE,
        LDWL, AWL, ORWL, LDDL, ADL, ORDL, LDFL, AFL, ORFL,
        LDWG, AWG, ORWG, LDDG, ADG, ORDG, LDFG, AFG, ORFG,
        ACALL, ORCALL, ACALLM, ORCALLM,
        WTOD, DTOW, DTOF, BIN, BCD, ROUND, TRUNC,
        INVW, INVD, ANDW, ANDD, ORW, ORD, XORW, XORD,
        MOVD, MOV, MOVF, MVBLK, MVDBLK,
        ADDF, SUBF, MULF, DIVF, SQRT, SIN, COS, TAN, LN, EXP,
        ADD, ADDD, SUB, SUBD, MUL, MULW, MULD, DIV, DIVW, DIVD, INC, INCD, DEC, DECD,
        TON, TOF, TONR, WDT, CTU, CTD, CTUD,
        FOR, NEXT, JMP, LBL, CALL, CALLM, STL, STLE, ST,
        SHL, SHLD, SHR, SHRD, ROL, ROLD, ROR, RORD, SHLB, SHRB,
        ATCH, DTCH, EI, DI, TRD, TWR, MBUS, SEND, REV,
        DPLSF, DPWM, DPLSY, DPLSRD, EPLSR, DPLSA, PLSNEXT, PLSSTOP, DZRND, PTO, DDRVI, DDRVA,
        TBL, POLYLINEF, POLYLINEI, LINEF, LINEI, ARCF, ARCI, BLOCK, HMIBLOCK, PAUSE, ZRNR, JOG, FOLLOW, HCNT, EHCNT, CAM,
        LOG, POW, FACT, CMP, CMPD, CMPF, ZCP, ZCPD, ZCPF, NEG, NEGD, XCH, XCHD, XCHF, SMOV, FMOV, FMOVD, PID, HSCS,
        TRDS, TWRS, TSEC, RSEC, TCMP, TZCP, WKCMP, WKZCP, CKCMP, CKZCP, HMIPLINE, ECAM,
        ABS, ABSD, ABSF, BREAK, RET, IST, PLS, PLF, MC, MCR, WTOF, FTOW, DECO, ENCO, GRY, GRYD, GBIN, GBIND,
        SFRD, SFWR, SFRDD, SFWRD, SFRDF, SFWRF, SER, SERD, SERF, SUM, SUMD, SUMF, MIN, MIND, MINF, MAX, MAXD, MAXF, AVE, AVED, AVEF, SUMB,
        RCL, RCLD, RCR, RCRD, SHLBLK, SHRBLK, CKADD, CKSUB, CKSEC, HOUR, SQR, NEGF, BCDD, BIND,
        LIMIT, LIMITD, LIMITF, BAND, BANDD, BANDF, ZONE, ZONED, ZONEF, SCL, SCLD, SCLF, SCL2, SCL2D, SCL2F,
        ISTNEXT, CAMA, CAMR, TKY, TKYD, HKY, HKYD, REF,
        BKADD, BKSUB, DBKADD, DBKSUB, BKE, BKNE, BKGE, BKLE, BKG, BKL, DBKE, DBKNE, DBKGE, DBKLE, DBKG, DBKL,
        ANS, ANR, ZPUSH, ZPOP, WTOB, BTOW, UNI, DIS, SWAP, SORT2, DSORT2,
        ASIN, ACOS, ATAN, RAD, DEG,
        /// <summary>
        /// _LEFT and _RIGHT are separate members from LEFT and RIGHT further down and carry
        /// different numeric values.
        /// </summary>
        STR, STRD, VAL, VALD, STRADD, STRLEN, _LEFT, _RIGHT, MIDR, MIDW, INSTR, STRMOV,
        TTMR, STMR, RAMP, RAMPR, DUTY, CRC16, CRC8, ASCI16, ASCI8, HEX16, HEX8, PRUN, PRUND, SRND, RND,
        EXPR, EXPRD, EXPRF, EXPRB, LDPB, LDFB, WON, WOF, WUE, WDE, LDCALL, LDCALLM, PWMS, EPID,
        S_I, S_DI, S_R, I_S, DI_S, R_S, EDRVI, EDRVA, DESTIP, MBUSTCP, TECAM_DATASET, TECAM, SPD, DVIT, EHSCS, MODW, MODD,
        TRAN, COLR, INPR, REGR, INRR, COLW, REGW, MCLW, MREGW, FROM, TO, UPDATE, LDPI, LDFI, SFT,
        INVB, BADD, BSUB, BMUL, BDIV, DBADD, DBSUB, DBMUL, DBDIV, SWAPD, XNRW, XNRD, BKAND, BKOR, BKXOR, BKXNR,
        BSFL, BSFR, DSFL, DSFR, BRST, BSET, DTEST, TEST, SEG, STRCAT,
        S7_SR, S7_RS, S7_NOP, S7_READ_RTC, S7_SET_RTC, S7_READ_RTCX, S7_SET_RTCX, S7_XMT, S7_RCV,
        S7_GET_ADDR, S7_SET_ADDR, S7_GIP_ADDR, S7_SIP_ADDR, S7_GET, S7_PUT, S7_TCON, S7_TSEND, S7_TRECV, S7_TDCON,
        S7_CTU, S7_CTD, S7_CTUD, S7_HDEF, S7_HSC, S7_PLS, S7_FOR, S7_STOP, S7_PID, S7_GET_ERROR, S7_SHRB,
        S7_SSTR_CPY, S7_STR_FIND, S7_CHR_FIND, S7_FIFO, S7_LIFO, S7_AD_T_TBL, S7_TBL_FIND, S7_BGN_ITIME, S7_CAL_ITIME,
        S7_B_I, S7_I_B, S7_ENCO, S7_DECO, S7_SEG, S7_INC_B, S7_DEC_B, S7_INV_B, S7_WAND_B, S7_WOR_B, S7_WXOR_B,
        S7_MOV_B, S7_MOV_BIR, S7_MOV_BIW, S7_BLKMOV_B, S7_SHL_B, S7_SHR_B, S7_ROL_B, S7_ROR_B, S7_STR_EQ, S7_STR_NE,
        MC_AXIS, MC_POWER, MC_RESET, MC_STOP, MC_SETPOSITION, MC_MOVERELATIVE, MC_MOVEABSOLUTE, MC_HALT,
        MC_MOVEADDITIVE, MC_MOVESUPERIMPOSED, MC_HALTSUPERIMPOSED, MC_OVERRIDE,
        MC_READACTUALPOSITOIN, MC_READACTUALVELOCITY, MC_READSTATUS, MC_READACTUALTORQUE,
        MC_READPARAMETER, MC_READBOOLPARAMETER, MC_WRITEPARAMETER, MC_WRITEBOOLPARAMETER,
        MC_MOVECONTINOUSABSOLUTE, MC_MOVECONTINOUSRELATIVE, MC_JOG, MC_MOVEVELOCITY, MC_HOME, MC_PAUSE,
        STB, SDO_READ, SDO_WRITE, SEND_CAN, REV_CAN, SDO_MODBUS, SDO_MODBUS_VIRTUAL_ITEM, TCP_CONNECT, TCP_SEND, TCP_RECV,
        SORT, DSORT, S_MOVE, ATH, HTA, LEN, CONCAT, LEFT, RIGHT, MID, DELETE, INSERT, REPLACE, FIND, FINDR, CALLST,
        ANDB, ORB, MPS, MRD, MPP, POP, A, A2, ANDPB, ORPB, ANDFB, ORFB, ANDPI, ORPI, ANDFI, ORFI,
        // Instructions the 030 statement list names and this list lacked
        LDD, LDDI, AND_, ANI, ORDI, LDE, ANE, ORE, LDSA, ANSA, ORSA, LDSAD, ANSAD, ORSAD,
        LDBT, ANDBT, ORBT, LDBTI, ANDBTI, ORBTI, RER, RERD, XOR,
        CJ, PLSF, PLSR, PLSA, PLSY, PWM, DRVI, DRVA, ZRN, HD, HC,
        SET_MSTACK_REAL, RESET_MSTACK_REAL,
        STATE_EDU1, STATE_EDU1R, STATE_EDU2R, STATE_EDU12R, STATE_STR, WRITE_RF, WRITE_SF,
        // 038 STL compiler
        save_m,
        save_m_p,
        move_m_u16,
        move_s16_u16,
        t74hc,
        tps,
        tpf,

        /// <summary>
        /// EndOfEnum is last, so its value equals the number of members declared before it; a new
        /// member placed below it would break that.
        /// </summary>
        EndOfEnum,
    }

    /// <summary>
    /// Null through STLAN take the values 0 to 13 in declaration order.
    /// </summary>
    public enum Enum_StlLogicType
    {
        Null,
        Load,
        /// <summary>
        /// And and its alias AND share one value, so they compare equal and a switch may hold only
        /// one of them as a case label.
        /// </summary>
        And,
        Or,
        Back,
        AndBack,
        OrBack,
        Output,
        MPush,
        MLoad,
        MPop,
        Stack,
        STLA,
        /// <summary>
        /// The alias lines after STLAN reuse existing values (AND = 2, OR = 3, NONE = 0, Push = 8);
        /// ALD is set explicitly to STLAN + 1 = 14 because, left implicit, it would follow Push and
        /// take 9, the value of MLoad.
        /// </summary>
        STLAN,
        // Names 025 (CodeSys POU model) uses
        AND = And, OR = Or, NONE = Null, Push = MPush,
        // Roles the 030 statement list, its checker and the logic converter name
        ALD = STLAN + 1, RESTART, Ladder, Last, MAYLOGICSTACK, STATE, READ_R,
        /// <summary>
        /// The run continues from ALD = 14, so READ_R is 20, AlterFlag is 21, JumpFlag is 24 and
        /// NOT is 25.
        /// </summary>
        AlterFlag, AutionFlag, ExOrFlag, JumpFlag,
        // 038 STL compiler
        NOT,
    }
}

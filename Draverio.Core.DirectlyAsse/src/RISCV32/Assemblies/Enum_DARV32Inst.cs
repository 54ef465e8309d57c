namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies
{
    /// <summary>
    /// Instruction list; the numbers in the trailing comments are the enum values, so insert new
    /// entries only at the end, or any stored values will decode as the wrong instruction.
    /// </summary>
    public enum Enum_DARV32Inst
    {
        /// <summary>
        /// 未知指令
        /// </summary>
        UNDEFINED , // 0

        /// <summary>
        /// 文本标签
        /// </summary>
        LABEL , // 1

        /// <summary>
        /// 常量数据
        /// </summary>
        CONST_ZONE , // 2

        // 空指令
        NOP , // 3

        // 数据赋值及数学，有1、2、3型指令
        MOV , // 4

        // 数据赋值为某常量地址
        MOV_CONST_ADDRESS , // 5

        // 数据赋值为某字符串地址
        MOV_STRING_ADDRESS , // 6

        // 数据赋值及数学，有1、2、3型指令
        ADD , // 7

        // 数据赋值及数学，有1、2、3型指令
        FADDD , // 8

        // 数据赋值及数学，有1、2、3型指令
        SUB , // 9

        // 数据赋值及数学，有1、2、3型指令
        FSUBD , // 10

        // 数据赋值及数学，有1、2、3型指令
        MUL , // 11

        // 数据赋值及数学，有1、2、3型指令
        FMULD , // 12

        // 数据赋值及数学，有1、2、3型指令
        DIV , // 13

        // 数据赋值及数学，有1、2、3型指令
        FDIVD , // 14

        // 数据赋值及数学，有1、2、3型指令
        DIVU , // 15

        // 数据赋值及数学，有1、2、3型指令
        REM , // 16

        // 数据赋值及数学，有1、2、3型指令
        AND , // 17

        // 数据赋值及数学，有1、2、3型指令
        OR , // 18

        // 数据赋值及数学，有1、2、3型指令
        XOR , // 19

        // 数据赋值及数学，有1、2、3型指令
        SLL , // 20

        // 数据赋值及数学，有1、2、3型指令
        SRL , // 21

        // 数据赋值及数学，有1、2、3型指令
        SRA , // 22

        // 数据赋值及数学，有1、2、3型指令
        SLT , // 23

        // 数据赋值及数学，有1、2、3型指令
        SLTU , // 24

        // 数据赋值及数学，有2、6型指令
        LUI , // 25

        // 数据赋值及数学，有2、6型指令
        AUIPC , // 26

        // 复杂赋值及数学，有1、5型指令
        LB , // 27

        // 复杂赋值及数学，有1、5型指令
        LH , // 28

        // 复杂赋值及数学，有1、5型指令
        LW , // 29

        // 复杂赋值及数学，有1、5型指令
        LBU , // 30

        // 复杂赋值及数学，有1、5型指令
        LHU , // 31

        // 复杂赋值及数学，有1、5型指令
        FLW , // 32

        // 复杂赋值及数学，有1、5型指令
        FLD , // 33

        // 复杂赋值及数学，有1、5型指令
        SB , // 34

        // 复杂赋值及数学，有1、5型指令
        SH , // 35

        // 复杂赋值及数学，有1、5型指令
        SW , // 36

        // 复杂赋值及数学，有1、5型指令
        FSW , // 37

        // 复杂赋值及数学，有1、5型指令
        FSD , // 38

        // 布尔值获得，有1、2、3型指令
        EQ , // 39

        // 布尔值获得，有1、2、3型指令
        FEQD ,

        // 布尔值获得，有1、2、3型指令
        LT ,

        // 布尔值获得，有1、2、3型指令
        FLTD ,

        // 布尔值获得，有1、2、3型指令
        LE ,

        // 布尔值获得，有1、2、3型指令
        FLED , // 44

        // 特殊数学指令
        FMADD , // 45

        // 特殊数学指令
        FMADDD , // 46

        // 特殊数学指令
        FMSUB , // 47

        // 特殊数学指令
        FMSUBD , // 48

        // 特殊数学指令
        FNMADD , // 49

        // 特殊数学指令
        FNMADDD , // 50

        // 特殊数学指令
        FNMSUB , // 51

        // 特殊数学指令
        FNMSUBD , // 52

        // 将浮点数开根号，有2型指令
        FSQRT , // 53

        // 将浮点数开根号，有2型指令
        FSQRTD , // 54

        // 有1、2、3型指令
        FSGNJ , // 55

        // 有1、2、3型指令
        FSGNJD , // 56

        // 有1、2、3型指令
        FSGNJN , // 57

        // 有1、2、3型指令
        FSGNJND , // 58

        // 有1、2、3型指令
        FSGNJX , // 59

        // 有1、2、3型指令
        FSGNJXD , // 60

        // 有2型指令
        FCVT , // 61

        // 有2型指令
        FCVTD , // 62

        // 有2型指令
        FCVTU , // 63

        // 有2型指令
        FCVTUD , // 64

        // 有1、2、3型指令
        FMIN , // 65

        // 有1、2、3型指令
        FMIND , // 66

        // 有1、2、3型指令
        FMAX , // 67

        // 有1、2、3型指令
        FMAXD , // 68

        // 有2型指令
        FCLASS , // 69

        // 有2型指令
        FCLASSD , // 70

        /// <summary>
        /// 大小比较跳转
        /// </summary>
        BEQ , // 71

        /// <summary>
        /// 大小比较跳转
        /// </summary>
        BNE , // 72

        /// <summary>
        /// 大小比较跳转
        /// </summary>
        BLT , // 73

        /// <summary>
        /// 大小比较跳转
        /// </summary>
        BGE , // 74

        /// <summary>
        /// 大小比较跳转
        /// </summary>
        BLTU , // 75

        /// <summary>
        /// 大小比较跳转
        /// </summary>
        BGEU , // 76

        /// <summary>
        /// 大小比较跳转
        /// </summary>
        BBC , // 77

        /// <summary>
        /// 大小比较跳转
        /// </summary>
        BBS , // 78

        /// <summary>
        /// 大小比较跳转
        /// </summary>
        BEQC , // 79

        /// <summary>
        /// 大小比较跳转
        /// </summary>
        BNEC , // 80

        // 跳转
        J , // 81

        // 跳转
        JR , // 82

        // 跳转
        JAL , // 83

        // 跳转
        JALR , // 84

        // 系统指令，有1型指令
        ECALL , // 85

        // 系统指令，有1型指令
        EBREAK , // 86

        // 系统指令，读取系统状态，有2型指令
        CSRRW , // 87

        // 系统指令，读取系统状态，有2型指令
        CSRRS , // 88

        // 系统指令，读取系统状态，有2型指令
        CSRRC , // 89

        // 系统指令，读取系统状态，有2型指令
        CSRRWI , // 90

        // 系统指令，读取系统状态，有2型指令
        CSRRSI , // 91

        // 系统指令，读取系统状态，有2型指令
        CSRRCI , // 92

        /// <summary>
        /// 特殊返回
        /// </summary>
        RET , // 93

        /// <summary>
        /// 有1、2、3型指令，寄存器取反
        /// </summary>
        BFOZ , // 94

        /// <summary>
        /// 有1、2、3型指令，寄存器取负
        /// </summary>
        BFOS , // 95

        /// <summary>
        /// 符号误差计算
        /// </summary>
        FFZMISM , // 96

        /// <summary>
        /// 符号误差计算
        /// </summary>
        FFB , // 97

        /// <summary>
        /// 加载真实地址
        /// </summary>
        LEA , // 98

        /// <summary>
        /// 　无符号下限饱和取值
        /// </summary>
        UMAX16 , // 99

        /// <summary>
        /// 加载复杂地址，含有偏移量和左移
        /// </summary>
        MADDR32 , // 100
    }
}

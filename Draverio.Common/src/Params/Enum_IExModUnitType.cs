/*
 * Identifies module unit types by explicit values grouped by family, not declared in numeric
 * order: FGs_E4PT sits at 254 before the 74-142 block. Every value is distinct, so Enum.ToString
 * and Enum.Parse map one name to each value.
 */
namespace Draverio.Common.Params
{
    public enum Enum_IExModUnitType
    {
        /// <summary>
        /// FGs models run 0-14 without gaps; the remaining FGs model sits at 254.
        /// </summary>
        FGs_E4AI = 0,
        FGs_E8R = 1,
        FGs_E8T = 2,
        FGs_E8X = 3,
        FGs_E8X8T = 4,
        FGs_E16R = 5,
        FGs_E16T = 6,
        FGs_E2AO = 7,
        FGs_E4AI2AO = 8,
        FGs_E4TC = 9,
        FGs_E8X8R = 10,
        FGs_E16X = 11,
        FGs_E16X16T = 12,
        FGs_E16X16R = 13,
        FGs_E8AI = 14,

        /// <summary>
        /// FGr models start at 20, so 15-19 have no name.
        /// </summary>
        FGr_E8X8R = 20,
        FGr_E8X8T = 21,
        FGr_E16X = 22,
        FGr_E16T = 23,
        FGr_E12R = 24,
        FGr_E8R = 25,
        FGr_E8T = 26,
        FGr_E8X = 27,
        /// <summary>
        /// unused0 and unused5 are 28 and 33, five apart like their suffixes; 29-32 and 34-35 have
        /// no name.
        /// </summary>
        unused0 = 28,
        unused5 = 33,
        FGr_E4AI2AO = 36,
        FGr_E4AI = 37,
        FGr_E2AO = 38,
        FGr_E4TC = 39,
        FGr_E8AI = 40,

        /// <summary>
        /// S models occupy 41-60 in order, then S_E8PT1000 jumps to 73, just below the 74 block.
        /// </summary>
        S_8X8T_C = 41,
        S_8X8T = 42,
        S_16T_C = 43,
        S_16T = 44,
        S_E16X_C = 45,
        S_E16X = 46,
        S_E4PT4T = 47,
        S_E4AI2AO = 48,
        S_E4TC4T = 49,
        S_E8X8T = 50,
        S_E4AI4T = 51,
        S_E16T = 52,
        S_E12R = 53,
        S_E8X8R = 54,
        S_E8X8T_C = 55,
        S_E4PT10004T = 56,
        S_E4AO = 57,
        S_E16R = 58,
        S_E8AI = 59,
        S_E8PT = 60,
        S_E8PT1000 = 73,


        /// <summary>
        /// F models take 167-170, between the 74-142 block and the 0xB1 (177) codes.
        /// </summary>
        F_2AI1AO = 167,
        F_2AO = 168,
        F_4R = 169,
        F_4NTC = 170,



        FGs_E4PT = 254,

        /// <summary>
        /// Values 74 to 142: the link, lamp, button and PC families, their plug-in forms, and the other
        /// module kinds the parameter pages name; each fits the one byte the project data stores.
        /// </summary>
        Button = 74, Button_I = 75, Button_L = 76, Button_H = 77, Lamp = 78, Lamp_F = 79,
        Lamp_H = 80, Lamp_P = 81, Lamp_S = 82, Lamp_TASK = 83, SoundOutput = 84, SegmentDisplay4 = 85,
        /// <summary>
        /// Plug-in forms at 90-103 repeat the kinds of 74-88 in order, minus LightAlarm2Output;
        /// adding 16 works only up to LightAlarmOutput (86 to 102), since MasterLink 88 maps to
        /// 103.
        /// </summary>
        LightAlarmOutput = 86, LightAlarm2Output = 87, MasterLink = 88, Coax_Com = 89, Button_PLUGIN = 90, Button_I_PLUGIN = 91,
        Button_L_PLUGIN = 92, Button_H_PLUGIN = 93, Lamp_PLUGIN = 94, Lamp_F_PLUGIN = 95, Lamp_H_PLUGIN = 96, Lamp_P_PLUGIN = 97,
        Lamp_S_PLUGIN = 98, Lamp_TASK_PLUGIN = 99, SoundOutput_PLUGIN = 100, SegmentDisplay4_PLUGIN = 101, LightAlarmOutput_PLUGIN = 102, MasterLink_PLUGIN = 103,
        PC_Button = 104, PC_Lamp = 105, PC_SoundOutput = 106, PC_Lamp_TASK = 107, PC_Lamp_S = 108, PC_SegmentDisplay4 = 109,
        PC_MasterLink = 110, PC_Nothing = 111, XWire = 112, PC_DInF = 113, PC_NetTime = 114, PC_NetWise = 115,
        PC_NetIW = 116, PC_DelapiniHypochlorite = 117, PC_Task = 118, PC_IW = 119, PC_Seg = 120, PC_Wise = 121,
        PC_Time = 122, PC_Iopamidol = 123, PC_Nitroglycerin = 124, PC_NetTime_PLUGIN = 125, PC_NetWise_PLUGIN = 126, PC_NetIW_PLUGIN = 127,
        PlugIn_FAI = 128, PlugIn_F8T = 129, PlugIn_F4X4T = 130, A20L = 131, E16R = 132, F2Y_X_PT_P = 133,
        F2Y_X_PT_N = 134, F1N_X_PT_P = 135, F1N_X_PT_N = 136, F1N_8 = 137, FNN_6T2R = 138, AO8A_5A_2 = 139,
        FE0X = 140, Custom = 141, Unknown = 142,

        /// <summary>
        /// None is 255, the largest one-byte value; the 0x1A1 codes (417 on) exceed it.
        /// </summary>
        None = 255,
        /// <summary>
        /// Function modules reported by their type code (0xB1 to 0xBF): the value is the code.
        /// </summary>
        普通传输单元 = 0xB1, ModBus主站_ModBus_TCP主站 = 0xB2, 通讯型专用连接单元 = 0xB3,
        通用8通道K型热电偶输入模块 = 0xB4, 通用16路模拟量输入模块 = 0xB5, 通用16路PNPNPN输出 = 0xB6,
        通用16路继电器输出 = 0xB7, 模拟量单元 = 0xB8, 功能单元 = 0xB9, Profibus主站 = 0xBA,
        RFID单元 = 0xBB, DeviceNet主站 = 0xBC, CANOPEN单元 = 0xBD, 条码阅读器单元 = 0xBE, EIP = 0xBF,
        /// <summary>
        /// Plug-in modules reported by their type code (0xA1 to 0xAA): the value is 0x100 plus the code.
        /// </summary>
        Camera = 0x1A1, Reagent = 0x1A2, Temperature = 0x1A3, AD = 0x1A4, IOModule = 0x1A5,
        DA = 0x1A6, ModBus = 0x1A7, TemperatueCamera = 0x1A8, RHTConducting = 0x1A9, RHTTemperature = 0x1AA
    }
}

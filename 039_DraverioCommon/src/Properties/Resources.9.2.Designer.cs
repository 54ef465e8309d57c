namespace Draverio.Common.Properties {
    public partial class Resources {
        
        public static string MC_CAD_Msg121 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg121", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg122 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg122", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg123 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg123", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg124 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg124", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg125 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg125", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg126 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg126", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg127 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg127", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg128 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg128", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg129 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg129", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg13 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg13", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg130 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg130", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg131 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg131", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg132 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg132", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg133 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg133", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg134 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg134", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg135 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg135", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg136 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg136", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg137 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg137", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg138 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg138", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg139 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg139", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg14 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg14", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg140 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg140", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg141 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg141", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg142 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg142", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg143 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg143", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg144 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg144", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg145 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg145", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg146 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg146", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg147 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg147", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg148 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg148", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg15 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg15", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg16 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg16", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg17 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg17", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg18 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg18", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg19 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg19", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg2 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg2", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg20 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg20", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg200 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg200", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg201 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg201", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg202 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg202", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg21 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg21", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg22 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg22", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg23 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg23", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg24 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg24", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg25 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg25", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg26 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg26", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg27 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg27", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg28 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg28", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg29 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg29", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg3 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg3", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg30 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg30", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg31 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg31", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg32 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg32", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg33 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg33", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg34 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg34", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg35 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg35", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg36 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg36", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg37 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg37", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg38 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg38", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg39 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg39", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg4 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg4", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg40 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg40", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg41 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg41", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg42 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg42", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg43 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg43", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg44 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg44", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg45 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg45", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg46 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg46", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg47 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg47", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg48 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg48", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg49 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg49", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg5 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg5", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg50 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg50", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg51 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg51", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg52 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg52", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg53 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg53", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg54 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg54", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg55 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg55", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg56 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg56", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg57 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg57", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg58 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg58", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg59 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg59", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg6 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg6", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg60 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg60", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg61 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg61", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg62 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg62", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg63 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg63", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg64 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg64", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg65 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg65", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg66 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg66", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg67 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg67", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg68 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg68", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg69 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg69", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg7 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg7", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg70 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg70", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg71 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg71", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg72 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg72", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg73 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg73", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg74 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg74", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg75 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg75", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg76 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg76", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg77 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg77", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg78 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg78", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg79 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg79", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg8 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg8", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg80 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg80", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg81 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg81", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg82 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg82", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg83 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg83", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg84 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg84", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg85 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg85", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg86 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg86", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg87 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg87", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg88 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg88", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg89 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg89", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg9 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg9", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg90 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg90", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg91 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg91", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg92 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg92", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg93 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg93", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg94 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg94", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg95 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg95", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg96 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg96", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg97 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg97", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg98 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg98", resourceCulture);
            }
        }
        
        public static string MC_CAD_Msg99 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg99", resourceCulture);
            }
        }
        
        public static string MC_CAD_Panel {
            get {
                return ResourceManager.GetString("MC_CAD_Panel", resourceCulture);
            }
        }
        
        public static string MC_CAD_READ_DRAWING_ERROR {
            get {
                return ResourceManager.GetString("MC_CAD_READ_DRAWING_ERROR", resourceCulture);
            }
        }
        
        public static string MC_CAD_Text {
            get {
                return ResourceManager.GetString("MC_CAD_Text", resourceCulture);
            }
        }
        
        public static string MC_CAD_Tolerance_Angle {
            get {
                return ResourceManager.GetString("MC_CAD_Tolerance_Angle", resourceCulture);
            }
        }
        
        public static string MC_CAD_Tolerance_Bold {
            get {
                return ResourceManager.GetString("MC_CAD_Tolerance_Bold", resourceCulture);
            }
        }
        
        public static string MC_CAD_Tolerance_Color {
            get {
                return ResourceManager.GetString("MC_CAD_Tolerance_Color", resourceCulture);
            }
        }
        
        public static string MC_CAD_Tolerance_Noise {
            get {
                return ResourceManager.GetString("MC_CAD_Tolerance_Noise", resourceCulture);
            }
        }
        
        public static string MC_CAD_Tolerance_Pixel {
            get {
                return ResourceManager.GetString("MC_CAD_Tolerance_Pixel", resourceCulture);
            }
        }
        
        public static string MC_CAD_Width {
            get {
                return ResourceManager.GetString("MC_CAD_Width", resourceCulture);
            }
        }
        
        public static string MC_Calculate {
            get {
                return ResourceManager.GetString("MC_Calculate", resourceCulture);
            }
        }
        
        public static string MC_CALL_Inst {
            get {
                return ResourceManager.GetString("MC_CALL_Inst", resourceCulture);
            }
        }
        
        public static string MC_CALLM_Inst {
            get {
                return ResourceManager.GetString("MC_CALLM_Inst", resourceCulture);
            }
        }
        
        public static string MC_CAM_DATA_ERROR {
            get {
                return ResourceManager.GetString("MC_CAM_DATA_ERROR", resourceCulture);
            }
        }
        
        public static string MC_CAM_MaxValue {
            get {
                return ResourceManager.GetString("MC_CAM_MaxValue", resourceCulture);
            }
        }
        
        public static string MC_CAM_NumberStored {
            get {
                return ResourceManager.GetString("MC_CAM_NumberStored", resourceCulture);
            }
        }
        
        public static string MC_Can_Not_Add_Element {
            get {
                return ResourceManager.GetString("MC_Can_Not_Add_Element", resourceCulture);
            }
        }
        
        public static string MC_Can_Not_Stop {
            get {
                return ResourceManager.GetString("MC_Can_Not_Stop", resourceCulture);
            }
        }
        
        public static string MC_Cancel {
            get {
                return ResourceManager.GetString("MC_Cancel", resourceCulture);
            }
        }
        
        public static string MC_Cancel_All_Force {
            get {
                return ResourceManager.GetString("MC_Cancel_All_Force", resourceCulture);
            }
        }
        
        public static string MC_Cancel_Force {
            get {
                return ResourceManager.GetString("MC_Cancel_Force", resourceCulture);
            }
        }
        
        public static string MC_Cancel_Handle {
            get {
                return ResourceManager.GetString("MC_Cancel_Handle", resourceCulture);
            }
        }
        
        public static string MC_CanPort {
            get {
                return ResourceManager.GetString("MC_CanPort", resourceCulture);
            }
        }
        
        public static string MC_Capacity {
            get {
                return ResourceManager.GetString("MC_Capacity", resourceCulture);
            }
        }
        
        public static string MC_Center {
            get {
                return ResourceManager.GetString("MC_Center", resourceCulture);
            }
        }
        
        public static string MC_Center_Diameter {
            get {
                return ResourceManager.GetString("MC_Center_Diameter", resourceCulture);
            }
        }
        
        public static string MC_Center_Point {
            get {
                return ResourceManager.GetString("MC_Center_Point", resourceCulture);
            }
        }
        
        public static string MC_Center_Radius {
            get {
                return ResourceManager.GetString("MC_Center_Radius", resourceCulture);
            }
        }
        
        public static string MC_Center_Start_Angle {
            get {
                return ResourceManager.GetString("MC_Center_Start_Angle", resourceCulture);
            }
        }
        
        public static string MC_Center_Start_End {
            get {
                return ResourceManager.GetString("MC_Center_Start_End", resourceCulture);
            }
        }
        
        public static string MC_Center_Start_Length {
            get {
                return ResourceManager.GetString("MC_Center_Start_Length", resourceCulture);
            }
        }
        
        public static string MC_Center_X {
            get {
                return ResourceManager.GetString("MC_Center_X", resourceCulture);
            }
        }
        
        public static string MC_Center_Y {
            get {
                return ResourceManager.GetString("MC_Center_Y", resourceCulture);
            }
        }
        
        public static string MC_Change_File_Extension {
            get {
                return ResourceManager.GetString("MC_Change_File_Extension", resourceCulture);
            }
        }
        
        public static string MC_Change_Mode {
            get {
                return ResourceManager.GetString("MC_Change_Mode", resourceCulture);
            }
        }
        
        public static string MC_Channel {
            get {
                return ResourceManager.GetString("MC_Channel", resourceCulture);
            }
        }
        
        public static string MC_Check_Code {
            get {
                return ResourceManager.GetString("MC_Check_Code", resourceCulture);
            }
        }
        
        public static string MC_Check_Coil_Output {
            get {
                return ResourceManager.GetString("MC_Check_Coil_Output", resourceCulture);
            }
        }
        
        public static string MC_Check_Counter {
            get {
                return ResourceManager.GetString("MC_Check_Counter", resourceCulture);
            }
        }
        
        public static string MC_Check_Setting_Header {
            get {
                return ResourceManager.GetString("MC_Check_Setting_Header", resourceCulture);
            }
        }
        
        public static string MC_Check_Timer {
            get {
                return ResourceManager.GetString("MC_Check_Timer", resourceCulture);
            }
        }
        
        public static string MC_Checking_Params {
            get {
                return ResourceManager.GetString("MC_Checking_Params", resourceCulture);
            }
        }
        
        public static string MC_Chinese {
            get {
                return ResourceManager.GetString("MC_Chinese", resourceCulture);
            }
        }
        
        public static string MC_Chord_Length {
            get {
                return ResourceManager.GetString("MC_Chord_Length", resourceCulture);
            }
        }
        
        public static string MC_Cicle {
            get {
                return ResourceManager.GetString("MC_Cicle", resourceCulture);
            }
        }
        
        public static string MC_Cicle_Fit {
            get {
                return ResourceManager.GetString("MC_Cicle_Fit", resourceCulture);
            }
        }
        
        public static string MC_Circular_Array {
            get {
                return ResourceManager.GetString("MC_Circular_Array", resourceCulture);
            }
        }
        
        public static string MC_Circular_Reference_Error {
            get {
                return ResourceManager.GetString("MC_Circular_Reference_Error", resourceCulture);
            }
        }
        
        public static string MC_Circumscribed_Cicle {
            get {
                return ResourceManager.GetString("MC_Circumscribed_Cicle", resourceCulture);
            }
        }
        
        public static string MC_Clear {
            get {
                return ResourceManager.GetString("MC_Clear", resourceCulture);
            }
        }
        
        public static string MC_Clear_Data {
            get {
                return ResourceManager.GetString("MC_Clear_Data", resourceCulture);
            }
        }
        
        public static string MC_Clear_Selected {
            get {
                return ResourceManager.GetString("MC_Clear_Selected", resourceCulture);
            }
        }
        
        public static string MC_Clear_Sort {
            get {
                return ResourceManager.GetString("MC_Clear_Sort", resourceCulture);
            }
        }
        
        public static string MC_Clear_Sort_Message {
            get {
                return ResourceManager.GetString("MC_Clear_Sort_Message", resourceCulture);
            }
        }
        
        public static string MC_ClickToUpdate {
            get {
                return ResourceManager.GetString("MC_ClickToUpdate", resourceCulture);
            }
        }
        
        public static string MC_Close {
            get {
                return ResourceManager.GetString("MC_Close", resourceCulture);
            }
        }
        
        public static string MC_Close_Alias {
            get {
                return ResourceManager.GetString("MC_Close_Alias", resourceCulture);
            }
        }
        
        public static string MC_Close_Current_Task {
            get {
                return ResourceManager.GetString("MC_Close_Current_Task", resourceCulture);
            }
        }
        
        public static string MC_Close_Dialog {
            get {
                return ResourceManager.GetString("MC_Close_Dialog", resourceCulture);
            }
        }
        
        public static string MC_Close_Proj {
            get {
                return ResourceManager.GetString("MC_Close_Proj", resourceCulture);
            }
        }
        
        public static string MC_Closure {
            get {
                return ResourceManager.GetString("MC_Closure", resourceCulture);
            }
        }
        
        public static string MC_Cmd_Pulse {
            get {
                return ResourceManager.GetString("MC_Cmd_Pulse", resourceCulture);
            }
        }
        
        public static string MC_Cmd_Reverse {
            get {
                return ResourceManager.GetString("MC_Cmd_Reverse", resourceCulture);
            }
        }
        
        public static string MC_CML_Inst {
            get {
                return ResourceManager.GetString("MC_CML_Inst", resourceCulture);
            }
        }
        
        public static string MC_CMLD_Inst {
            get {
                return ResourceManager.GetString("MC_CMLD_Inst", resourceCulture);
            }
        }
        
        public static string MC_CMP_Inst {
            get {
                return ResourceManager.GetString("MC_CMP_Inst", resourceCulture);
            }
        }
        
        public static string MC_CMPD_Inst {
            get {
                return ResourceManager.GetString("MC_CMPD_Inst", resourceCulture);
            }
        }
        
        public static string MC_CMPF_Inst {
            get {
                return ResourceManager.GetString("MC_CMPF_Inst", resourceCulture);
            }
        }
        
        public static string MC_CNC_Oscilloscope {
            get {
                return ResourceManager.GetString("MC_CNC_Oscilloscope", resourceCulture);
            }
        }
        
        public static string MC_CNC_Parameter_Setting {
            get {
                return ResourceManager.GetString("MC_CNC_Parameter_Setting", resourceCulture);
            }
        }
        
        public static string MC_CNC_Project {
            get {
                return ResourceManager.GetString("MC_CNC_Project", resourceCulture);
            }
        }
        
        public static string MC_Code_Unreachable {
            get {
                return ResourceManager.GetString("MC_Code_Unreachable", resourceCulture);
            }
        }
        
        public static string MC_CoE_Online {
            get {
                return ResourceManager.GetString("MC_CoE_Online", resourceCulture);
            }
        }
        
        public static string MC_Collapsed {
            get {
                return ResourceManager.GetString("MC_Collapsed", resourceCulture);
            }
        }
        
        public static string MC_Collapsed_All {
            get {
                return ResourceManager.GetString("MC_Collapsed_All", resourceCulture);
            }
        }
        
        public static string MC_Color {
            get {
                return ResourceManager.GetString("MC_Color", resourceCulture);
            }
        }
        
        public static string MC_Column {
            get {
                return ResourceManager.GetString("MC_Column", resourceCulture);
            }
        }
        
        public static string MC_Column_Out_Of_Range {
            get {
                return ResourceManager.GetString("MC_Column_Out_Of_Range", resourceCulture);
            }
        }
        
        public static string MC_Columns {
            get {
                return ResourceManager.GetString("MC_Columns", resourceCulture);
            }
        }
        
        public static string MC_Columns_Of_Ladder_Setting {
            get {
                return ResourceManager.GetString("MC_Columns_Of_Ladder_Setting", resourceCulture);
            }
        }
        
        public static string MC_COM_DOWNLOAD_TIMEOUT_ERROR {
            get {
                return ResourceManager.GetString("MC_COM_DOWNLOAD_TIMEOUT_ERROR", resourceCulture);
            }
        }
        
        public static string MC_Combination {
            get {
                return ResourceManager.GetString("MC_Combination", resourceCulture);
            }
        }
        
        public static string MC_Combine {
            get {
                return ResourceManager.GetString("MC_Combine", resourceCulture);
            }
        }
        
        public static string MC_ComboBox_NewFuncBlock {
            get {
                return ResourceManager.GetString("MC_ComboBox_NewFuncBlock", resourceCulture);
            }
        }
        
        public static string MC_ComboBox_None {
            get {
                return ResourceManager.GetString("MC_ComboBox_None", resourceCulture);
            }
        }
        
        public static string MC_Command_Coordinate {
            get {
                return ResourceManager.GetString("MC_Command_Coordinate", resourceCulture);
            }
        }
        
        public static string MC_Command_Not_Execute {
            get {
                return ResourceManager.GetString("MC_Command_Not_Execute", resourceCulture);
            }
        }
        
        public static string MC_Comment {
            get {
                return ResourceManager.GetString("MC_Comment", resourceCulture);
            }
        }
        
        public static string MC_Comment_Mode {
            get {
                return ResourceManager.GetString("MC_Comment_Mode", resourceCulture);
            }
        }
        
        public static string MC_CommProtocol {
            get {
                return ResourceManager.GetString("MC_CommProtocol", resourceCulture);
            }
        }
        
        public static string MC_Commuication_Tool {
            get {
                return ResourceManager.GetString("MC_Commuication_Tool", resourceCulture);
            }
        }
        
        public static string MC_Communication {
            get {
                return ResourceManager.GetString("MC_Communication", resourceCulture);
            }
        }
        
        public static string MC_Communication_Config {
            get {
                return ResourceManager.GetString("MC_Communication_Config", resourceCulture);
            }
        }
        
        public static string MC_Communication_Download_Data {
            get {
                return ResourceManager.GetString("MC_Communication_Download_Data", resourceCulture);
            }
        }
    }
}

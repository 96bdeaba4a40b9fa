namespace ControlLibrary.Properties {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("ControlLibrary.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Bitmap のルックアップのよう型をオーバーライドします。.
        /// </summary>
        public static System.Drawing.Bitmap Close {
            get {
                object obj = ResourceManager.GetObject("Close", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Bitmap のルックアップのよう型をオーバーライドします。.
        /// </summary>
        public static System.Drawing.Bitmap Config {
            get {
                object obj = ResourceManager.GetObject("Config", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Bitmap のルックアップのよう型をオーバーライドします。.
        /// </summary>
        public static System.Drawing.Bitmap Copy {
            get {
                object obj = ResourceManager.GetObject("Copy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string CP_M_Position {
            get {
                return ResourceManager.GetString("CP_M_Position", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Bitmap のルックアップのよう型をオーバーライドします。.
        /// </summary>
        public static System.Drawing.Bitmap Delete {
            get {
                object obj = ResourceManager.GetObject("Delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Bitmap のルックアップのよう型をオーバーライドします。.
        /// </summary>
        public static System.Drawing.Bitmap Female16 {
            get {
                object obj = ResourceManager.GetObject("Female16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string HE_E_HeadEmpty {
            get {
                return ResourceManager.GetString("HE_E_HeadEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string HE_M_AllSel {
            get {
                return ResourceManager.GetString("HE_M_AllSel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string HE_M_Title {
            get {
                return ResourceManager.GetString("HE_M_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string HE_T_Disp {
            get {
                return ResourceManager.GetString("HE_T_Disp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string HE_T_Down {
            get {
                return ResourceManager.GetString("HE_T_Down", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string HE_T_Up {
            get {
                return ResourceManager.GetString("HE_T_Up", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Bitmap のルックアップのよう型をオーバーライドします。.
        /// </summary>
        public static System.Drawing.Bitmap Help {
            get {
                object obj = ResourceManager.GetObject("Help", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Icon のルックアップのよう型をオーバーライドします。.
        /// </summary>
        public static System.Drawing.Icon Image {
            get {
                object obj = ResourceManager.GetObject("Image", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string M_AllSel {
            get {
                return ResourceManager.GetString("M_AllSel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string M_Close {
            get {
                return ResourceManager.GetString("M_Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string M_Config {
            get {
                return ResourceManager.GetString("M_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string M_Copy {
            get {
                return ResourceManager.GetString("M_Copy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string M_HisDel {
            get {
                return ResourceManager.GetString("M_HisDel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string M_Maxm {
            get {
                return ResourceManager.GetString("M_Maxm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string M_Mini {
            get {
                return ResourceManager.GetString("M_Mini", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string M_Move {
            get {
                return ResourceManager.GetString("M_Move", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string M_Open {
            get {
                return ResourceManager.GetString("M_Open", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string M_Print {
            get {
                return ResourceManager.GetString("M_Print", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string M_ReOrg {
            get {
                return ResourceManager.GetString("M_ReOrg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string M_Resent {
            get {
                return ResourceManager.GetString("M_Resent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string M_Resize {
            get {
                return ResourceManager.GetString("M_Resize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string M_SaverSet {
            get {
                return ResourceManager.GetString("M_SaverSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string M_Stop {
            get {
                return ResourceManager.GetString("M_Stop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string M_Update {
            get {
                return ResourceManager.GetString("M_Update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string M_Version {
            get {
                return ResourceManager.GetString("M_Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Bitmap のルックアップのよう型をオーバーライドします。.
        /// </summary>
        public static System.Drawing.Bitmap Male16 {
            get {
                object obj = ResourceManager.GetObject("Male16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Bitmap のルックアップのよう型をオーバーライドします。.
        /// </summary>
        public static System.Drawing.Bitmap Maximum {
            get {
                object obj = ResourceManager.GetObject("Maximum", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Bitmap のルックアップのよう型をオーバーライドします。.
        /// </summary>
        public static System.Drawing.Bitmap Minimum {
            get {
                object obj = ResourceManager.GetObject("Minimum", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Bitmap のルックアップのよう型をオーバーライドします。.
        /// </summary>
        public static System.Drawing.Bitmap Move {
            get {
                object obj = ResourceManager.GetObject("Move", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string MR_E_NotF {
            get {
                return ResourceManager.GetString("MR_E_NotF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string MR_M_Del {
            get {
                return ResourceManager.GetString("MR_M_Del", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string MR_W_Accs {
            get {
                return ResourceManager.GetString("MR_W_Accs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string MR_W_HDel {
            get {
                return ResourceManager.GetString("MR_W_HDel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string MR_W_NoHis {
            get {
                return ResourceManager.GetString("MR_W_NoHis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Icon のルックアップのよう型をオーバーライドします。.
        /// </summary>
        public static System.Drawing.Icon Openfile {
            get {
                object obj = ResourceManager.GetObject("Openfile", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Bitmap のルックアップのよう型をオーバーライドします。.
        /// </summary>
        public static System.Drawing.Bitmap Paste {
            get {
                object obj = ResourceManager.GetObject("Paste", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string PV_C_Disable {
            get {
                return ResourceManager.GetString("PV_C_Disable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string PV_C_Secure {
            get {
                return ResourceManager.GetString("PV_C_Secure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string PV_E_Path {
            get {
                return ResourceManager.GetString("PV_E_Path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string PV_L_Minute {
            get {
                return ResourceManager.GetString("PV_L_Minute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string PV_L_Wait {
            get {
                return ResourceManager.GetString("PV_L_Wait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string PV_Title {
            get {
                return ResourceManager.GetString("PV_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string PV_W_TimeOver {
            get {
                return ResourceManager.GetString("PV_W_TimeOver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Bitmap のルックアップのよう型をオーバーライドします。.
        /// </summary>
        public static System.Drawing.Bitmap Restore {
            get {
                object obj = ResourceManager.GetObject("Restore", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Bitmap のルックアップのよう型をオーバーライドします。.
        /// </summary>
        public static System.Drawing.Bitmap Saver {
            get {
                object obj = ResourceManager.GetObject("Saver", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string SC_M_File {
            get {
                return ResourceManager.GetString("SC_M_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string SC_M_Select {
            get {
                return ResourceManager.GetString("SC_M_Select", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Bitmap のルックアップのよう型をオーバーライドします。.
        /// </summary>
        public static System.Drawing.Bitmap Shortcut {
            get {
                object obj = ResourceManager.GetObject("Shortcut", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Bitmap のルックアップのよう型をオーバーライドします。.
        /// </summary>
        public static System.Drawing.Bitmap Size {
            get {
                object obj = ResourceManager.GetObject("Size", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string SO_E_Net {
            get {
                return ResourceManager.GetString("SO_E_Net", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string TH_M_Camera {
            get {
                return ResourceManager.GetString("TH_M_Camera", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string TH_M_Del {
            get {
                return ResourceManager.GetString("TH_M_Del", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string TH_M_Favo {
            get {
                return ResourceManager.GetString("TH_M_Favo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string TH_M_Other {
            get {
                return ResourceManager.GetString("TH_M_Other", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string TH_M_Wait {
            get {
                return ResourceManager.GetString("TH_M_Wait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Bitmap のルックアップのよう型をオーバーライドします。.
        /// </summary>
        public static System.Drawing.Bitmap Trash {
            get {
                object obj = ResourceManager.GetObject("Trash", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string VM_Active {
            get {
                return ResourceManager.GetString("VM_Active", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string VM_ActiveTip {
            get {
                return ResourceManager.GetString("VM_ActiveTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string VM_Close {
            get {
                return ResourceManager.GetString("VM_Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string VM_Custom {
            get {
                return ResourceManager.GetString("VM_Custom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string VM_CustomTip {
            get {
                return ResourceManager.GetString("VM_CustomTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string VM_Duplex {
            get {
                return ResourceManager.GetString("VM_Duplex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string VM_MicOffTip {
            get {
                return ResourceManager.GetString("VM_MicOffTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string VM_MicTip {
            get {
                return ResourceManager.GetString("VM_MicTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string VM_MultiTip {
            get {
                return ResourceManager.GetString("VM_MultiTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string VM_Title {
            get {
                return ResourceManager.GetString("VM_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string VM_Update {
            get {
                return ResourceManager.GetString("VM_Update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string VM_Voice {
            get {
                return ResourceManager.GetString("VM_Voice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string VM_VoiceTip {
            get {
                return ResourceManager.GetString("VM_VoiceTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string VR_Check {
            get {
                return ResourceManager.GetString("VR_Check", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string VR_Here {
            get {
                return ResourceManager.GetString("VR_Here", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string VR_Msg1 {
            get {
                return ResourceManager.GetString("VR_Msg1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string VR_Msg2 {
            get {
                return ResourceManager.GetString("VR_Msg2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string VR_Msg3 {
            get {
                return ResourceManager.GetString("VR_Msg3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string VR_Msg4 {
            get {
                return ResourceManager.GetString("VR_Msg4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string VR_New {
            get {
                return ResourceManager.GetString("VR_New", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string VR_NewCheck {
            get {
                return ResourceManager.GetString("VR_NewCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string VR_Old {
            get {
                return ResourceManager.GetString("VR_Old", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string VR_Title {
            get {
                return ResourceManager.GetString("VR_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string W_ResEmpty {
            get {
                return ResourceManager.GetString("W_ResEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string WE_E_Dowload {
            get {
                return ResourceManager.GetString("WE_E_Dowload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string WE_E_WebView2Setup {
            get {
                return ResourceManager.GetString("WE_E_WebView2Setup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string WE_M_Setup {
            get {
                return ResourceManager.GetString("WE_M_Setup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次のような型の厳密に型指定されたリソースをルックアップします System.String のローカライズされた文字列を検索します。.
        /// </summary>
        public static string WE_M_SetupWebView2 {
            get {
                return ResourceManager.GetString("WE_M_SetupWebView2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Bitmap のルックアップのよう型をオーバーライドします。.
        /// </summary>
        public static System.Drawing.Bitmap Xml {
            get {
                object obj = ResourceManager.GetObject("Xml", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}

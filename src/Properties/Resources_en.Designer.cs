#pragma warning disable 1591

namespace SL9821.Properties {
    
    
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが
    // ResGen または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションを指定して
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources_en {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public Resources_en() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager のインスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SL9821.Properties.Resources_en", typeof(Resources_en).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースに対し、
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Auto fit に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strAutoFit {
            get {
                return ResourceManager.GetString("strAutoFit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Buffering に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strBuffering {
            get {
                return ResourceManager.GetString("strBuffering", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CD Info に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strCDInfo {
            get {
                return ResourceManager.GetString("strCDInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CPU clock に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strCPUClock {
            get {
                return ResourceManager.GetString("strCPUClock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Create に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strCreate {
            get {
                return ResourceManager.GetString("strCreate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Create HDD に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strCreateHdd {
            get {
                return ResourceManager.GetString("strCreateHdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Drive に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strDrive {
            get {
                return ResourceManager.GetString("strDrive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Error に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strErrApp {
            get {
                return ResourceManager.GetString("strErrApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Failed to create an image file. It may be running from the read-only file system. に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strErrHddCreate {
            get {
                return ResourceManager.GetString("strErrHddCreate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Failed to create directory. It may be running from the read-only file system. に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strErrHddDir {
            get {
                return ResourceManager.GetString("strErrHddDir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Failed to format HDD image. It will be ready after HUMAN.SYS started on PC-98. に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strErrHddFormat {
            get {
                return ResourceManager.GetString("strErrHddFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Invald image file. に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strErrHddInvalid {
            get {
                return ResourceManager.GetString("strErrHddInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Unknown error. に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strErrHddOther {
            get {
                return ResourceManager.GetString("strErrHddOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Unknown share error. に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strErrHddShare {
            get {
                return ResourceManager.GetString("strErrHddShare", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Failed to write image file. に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strErrHddWrite {
            get {
                return ResourceManager.GetString("strErrHddWrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Failed to initialize virtual machine. に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strErrInit {
            get {
                return ResourceManager.GetString("strErrInit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Failed to open BIOS. に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strErrInitBios {
            get {
                return ResourceManager.GetString("strErrInitBios", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Failed to map memory. に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strErrInitMem {
            get {
                return ResourceManager.GetString("strErrInitMem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Failed to load resources. に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strErrInitResource {
            get {
                return ResourceManager.GetString("strErrInitResource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Failed to initialize DirectSound. に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strErrInitSound {
            get {
                return ResourceManager.GetString("strErrInitSound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   No menu defined. に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strErrNoMenu {
            get {
                return ResourceManager.GetString("strErrNoMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Memory Size に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strExtMemSize {
            get {
                return ResourceManager.GetString("strExtMemSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FDD1 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strFdd1 {
            get {
                return ResourceManager.GetString("strFdd1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FDD2 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strFdd2 {
            get {
                return ResourceManager.GetString("strFdd2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Filename に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strFilename {
            get {
                return ResourceManager.GetString("strFilename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Fit to 400 lines に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strFit400 {
            get {
                return ResourceManager.GetString("strFit400", resourceCulture);
            }
        }
        
        /// <summary>
        ///   HDD 1 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strHddFile1 {
            get {
                return ResourceManager.GetString("strHddFile1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   HDD 2 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strHddFile2 {
            get {
                return ResourceManager.GetString("strHddFile2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Image に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strImage {
            get {
                return ResourceManager.GetString("strImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Keyboard に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strKeyAssign {
            get {
                return ResourceManager.GetString("strKeyAssign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MIDI intno. に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strMidiint {
            get {
                return ResourceManager.GetString("strMidiint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MIDI port に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strMidiport {
            get {
                return ResourceManager.GetString("strMidiport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   M.P. に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strMounePass {
            get {
                return ResourceManager.GetString("strMounePass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Mount に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strMount {
            get {
                return ResourceManager.GetString("strMount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Mouse event に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strMouseEvent {
            get {
                return ResourceManager.GetString("strMouseEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Mouse hook に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strMouseHook {
            get {
                return ResourceManager.GetString("strMouseHook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   No assign に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strNoAssign {
            get {
                return ResourceManager.GetString("strNoAssign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   You need to mount image files for virtual HDD drives after starting. に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strNoHddMsg {
            get {
                return ResourceManager.GetString("strNoHddMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Create HDD image に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strNortifyHddCreate {
            get {
                return ResourceManager.GetString("strNortifyHddCreate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Do you want to create a new image file? に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strNortifyHddCreateMsg {
            get {
                return ResourceManager.GetString("strNortifyHddCreateMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   New FDD image に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strNortifyNewFdd {
            get {
                return ResourceManager.GetString("strNortifyNewFdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Do you want to create a new empty FDD image? に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strNortifyNewFddMsg {
            get {
                return ResourceManager.GetString("strNortifyNewFddMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Exit に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strNotifyExit {
            get {
                return ResourceManager.GetString("strNotifyExit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Do you want to exit? に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strNotifyExitMsg {
            get {
                return ResourceManager.GetString("strNotifyExitMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Reset に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strReset {
            get {
                return ResourceManager.GetString("strReset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   RS232C に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strRSCom {
            get {
                return ResourceManager.GetString("strRSCom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   No Use に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strRSnouse {
            get {
                return ResourceManager.GetString("strRSnouse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   TERM に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strRSTerm {
            get {
                return ResourceManager.GetString("strRSTerm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sampling rate に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strSamplingrate {
            get {
                return ResourceManager.GetString("strSamplingrate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Scaling に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strScaling {
            get {
                return ResourceManager.GetString("strScaling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Size (Sec.) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strSize {
            get {
                return ResourceManager.GetString("strSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cooperative に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strUseCoop {
            get {
                return ResourceManager.GetString("strUseCoop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Fixed Baud Rate に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strUseFixBaud {
            get {
                return ResourceManager.GetString("strUseFixBaud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Use Joystick に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strUseJoystick {
            get {
                return ResourceManager.GetString("strUseJoystick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Use MIDI に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strUseMidi {
            get {
                return ResourceManager.GetString("strUseMidi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Enhanced Memory に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strUseOver16m {
            get {
                return ResourceManager.GetString("strUseOver16m", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pentium Arch に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strUseP5Arch {
            get {
                return ResourceManager.GetString("strUseP5Arch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sound Volume に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string strVolume {
            get {
                return ResourceManager.GetString("strVolume", resourceCulture);
            }
        }
    }
}

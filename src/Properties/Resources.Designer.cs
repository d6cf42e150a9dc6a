namespace SL9821.Properties {
    
    
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SL9821.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型付けされたこのリソース クラスを使用して、すべての検索リソースに対し、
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
        
        public static string strAutoFit {
            get {
                return ResourceManager.GetString("strAutoFit", resourceCulture);
            }
        }
        
        public static string strBuffering {
            get {
                return ResourceManager.GetString("strBuffering", resourceCulture);
            }
        }
        
        public static string strCDInfo {
            get {
                return ResourceManager.GetString("strCDInfo", resourceCulture);
            }
        }
        
        public static string strCPUClock {
            get {
                return ResourceManager.GetString("strCPUClock", resourceCulture);
            }
        }
        
        public static string strCPUType {
            get {
                return ResourceManager.GetString("strCPUType", resourceCulture);
            }
        }
        
        public static string strCreate {
            get {
                return ResourceManager.GetString("strCreate", resourceCulture);
            }
        }
        
        public static string strCreateHdd {
            get {
                return ResourceManager.GetString("strCreateHdd", resourceCulture);
            }
        }
        
        public static string strDrive {
            get {
                return ResourceManager.GetString("strDrive", resourceCulture);
            }
        }
        
        public static string strErrApp {
            get {
                return ResourceManager.GetString("strErrApp", resourceCulture);
            }
        }
        
        public static string strErrHddCreate {
            get {
                return ResourceManager.GetString("strErrHddCreate", resourceCulture);
            }
        }
        
        public static string strErrHddDir {
            get {
                return ResourceManager.GetString("strErrHddDir", resourceCulture);
            }
        }
        
        public static string strErrHddFormat {
            get {
                return ResourceManager.GetString("strErrHddFormat", resourceCulture);
            }
        }
        
        public static string strErrHddInvalid {
            get {
                return ResourceManager.GetString("strErrHddInvalid", resourceCulture);
            }
        }
        
        public static string strErrHddOther {
            get {
                return ResourceManager.GetString("strErrHddOther", resourceCulture);
            }
        }
        
        public static string strErrHddShare {
            get {
                return ResourceManager.GetString("strErrHddShare", resourceCulture);
            }
        }
        
        public static string strErrHddWrite {
            get {
                return ResourceManager.GetString("strErrHddWrite", resourceCulture);
            }
        }
        
        public static string strErrInit {
            get {
                return ResourceManager.GetString("strErrInit", resourceCulture);
            }
        }
        
        public static string strErrInitBios {
            get {
                return ResourceManager.GetString("strErrInitBios", resourceCulture);
            }
        }
        
        public static string strErrInitMem {
            get {
                return ResourceManager.GetString("strErrInitMem", resourceCulture);
            }
        }
        
        public static string strErrInitResource {
            get {
                return ResourceManager.GetString("strErrInitResource", resourceCulture);
            }
        }
        
        public static string strErrInitSound {
            get {
                return ResourceManager.GetString("strErrInitSound", resourceCulture);
            }
        }
        
        public static string strErrNoMenu {
            get {
                return ResourceManager.GetString("strErrNoMenu", resourceCulture);
            }
        }
        
        public static string strExtMemSize {
            get {
                return ResourceManager.GetString("strExtMemSize", resourceCulture);
            }
        }
        
        public static string strFdd1 {
            get {
                return ResourceManager.GetString("strFdd1", resourceCulture);
            }
        }
        
        public static string strFdd2 {
            get {
                return ResourceManager.GetString("strFdd2", resourceCulture);
            }
        }
        
        public static string strFilename {
            get {
                return ResourceManager.GetString("strFilename", resourceCulture);
            }
        }
        
        public static string strFit400 {
            get {
                return ResourceManager.GetString("strFit400", resourceCulture);
            }
        }
        
        public static string strHddFile1 {
            get {
                return ResourceManager.GetString("strHddFile1", resourceCulture);
            }
        }
        
        public static string strHddFile2 {
            get {
                return ResourceManager.GetString("strHddFile2", resourceCulture);
            }
        }
        
        public static string strImage {
            get {
                return ResourceManager.GetString("strImage", resourceCulture);
            }
        }
        
        public static string strKeyAssign {
            get {
                return ResourceManager.GetString("strKeyAssign", resourceCulture);
            }
        }
        
        public static string strMidiint {
            get {
                return ResourceManager.GetString("strMidiint", resourceCulture);
            }
        }
        
        public static string strMidiport {
            get {
                return ResourceManager.GetString("strMidiport", resourceCulture);
            }
        }
        
        public static string strMounePass {
            get {
                return ResourceManager.GetString("strMounePass", resourceCulture);
            }
        }
        
        public static string strMount {
            get {
                return ResourceManager.GetString("strMount", resourceCulture);
            }
        }
        
        public static string strMouseEvent {
            get {
                return ResourceManager.GetString("strMouseEvent", resourceCulture);
            }
        }
        
        public static string strMouseHook {
            get {
                return ResourceManager.GetString("strMouseHook", resourceCulture);
            }
        }
        
        public static string strNoAssign {
            get {
                return ResourceManager.GetString("strNoAssign", resourceCulture);
            }
        }
        
        public static string strNoHddMsg {
            get {
                return ResourceManager.GetString("strNoHddMsg", resourceCulture);
            }
        }
        
        public static string strNortifyHddCreate {
            get {
                return ResourceManager.GetString("strNortifyHddCreate", resourceCulture);
            }
        }
        
        public static string strNortifyHddCreateMsg {
            get {
                return ResourceManager.GetString("strNortifyHddCreateMsg", resourceCulture);
            }
        }
        
        public static string strNortifyNewFdd {
            get {
                return ResourceManager.GetString("strNortifyNewFdd", resourceCulture);
            }
        }
        
        public static string strNortifyNewFddMsg {
            get {
                return ResourceManager.GetString("strNortifyNewFddMsg", resourceCulture);
            }
        }
        
        public static string strNotifyExit {
            get {
                return ResourceManager.GetString("strNotifyExit", resourceCulture);
            }
        }
        
        public static string strNotifyExitMsg {
            get {
                return ResourceManager.GetString("strNotifyExitMsg", resourceCulture);
            }
        }
        
        public static string strReset {
            get {
                return ResourceManager.GetString("strReset", resourceCulture);
            }
        }
        
        public static string strRSCom {
            get {
                return ResourceManager.GetString("strRSCom", resourceCulture);
            }
        }
        
        public static string strRSnouse {
            get {
                return ResourceManager.GetString("strRSnouse", resourceCulture);
            }
        }
        
        public static string strRSTerm {
            get {
                return ResourceManager.GetString("strRSTerm", resourceCulture);
            }
        }
        
        public static string strSamplingrate {
            get {
                return ResourceManager.GetString("strSamplingrate", resourceCulture);
            }
        }
        
        public static string strScaling {
            get {
                return ResourceManager.GetString("strScaling", resourceCulture);
            }
        }
        
        public static string strSize {
            get {
                return ResourceManager.GetString("strSize", resourceCulture);
            }
        }
        
        public static string strUseCoop {
            get {
                return ResourceManager.GetString("strUseCoop", resourceCulture);
            }
        }
        
        public static string strUseFixBaud {
            get {
                return ResourceManager.GetString("strUseFixBaud", resourceCulture);
            }
        }
        
        public static string strUseJoystick {
            get {
                return ResourceManager.GetString("strUseJoystick", resourceCulture);
            }
        }
        
        public static string strUseMidi {
            get {
                return ResourceManager.GetString("strUseMidi", resourceCulture);
            }
        }
        
        public static string strUseOver16m {
            get {
                return ResourceManager.GetString("strUseOver16m", resourceCulture);
            }
        }
        
        public static string strUseP5Arch {
            get {
                return ResourceManager.GetString("strUseP5Arch", resourceCulture);
            }
        }
        
        public static string strVolume {
            get {
                return ResourceManager.GetString("strVolume", resourceCulture);
            }
        }
    }
}

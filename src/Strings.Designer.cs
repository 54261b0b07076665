namespace XNA_TANK {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("XNA_TANK.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの現在のスレッドの CurrentUICulture
        ///   プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   BGM について に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string AboutBGM {
            get {
                return ResourceManager.GetString("AboutBGM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   インゲーム画面 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string IngameScreen {
            get {
                return ResourceManager.GetString("IngameScreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   マップ選択画面 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MapSelectScreen {
            get {
                return ResourceManager.GetString("MapSelectScreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メニュー操作 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string MenuControl {
            get {
                return ResourceManager.GetString("MenuControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   オプション画面 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string OptionScreen {
            get {
                return ResourceManager.GetString("OptionScreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   参加プレイヤー画面 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string PlayerEntryScreen {
            get {
                return ResourceManager.GetString("PlayerEntryScreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   目次 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string TableOfContents {
            get {
                return ResourceManager.GetString("TableOfContents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   タンク操作 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string TankControl {
            get {
                return ResourceManager.GetString("TankControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   タイトル画面 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string TitleScreen {
            get {
                return ResourceManager.GetString("TitleScreen", resourceCulture);
            }
        }
    }
}

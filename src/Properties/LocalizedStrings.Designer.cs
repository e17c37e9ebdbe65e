namespace MuxCalc.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、strongly-typed リソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class LocalizedStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizedStrings() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MuxCalc.Properties.LocalizedStrings", typeof(LocalizedStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string descriptionForKeys {
            get {
                return ResourceManager.GetString("descriptionForKeys", resourceCulture);
            }
        }
        
        public static string menuItemForAbout {
            get {
                return ResourceManager.GetString("menuItemForAbout", resourceCulture);
            }
        }
        
        public static string menuItemForAdd {
            get {
                return ResourceManager.GetString("menuItemForAdd", resourceCulture);
            }
        }
        
        public static string menuItemForClearAll {
            get {
                return ResourceManager.GetString("menuItemForClearAll", resourceCulture);
            }
        }
        
        public static string menuItemForCopy {
            get {
                return ResourceManager.GetString("menuItemForCopy", resourceCulture);
            }
        }
        
        public static string menuItemForDelete {
            get {
                return ResourceManager.GetString("menuItemForDelete", resourceCulture);
            }
        }
        
        public static string menuItemForInvert {
            get {
                return ResourceManager.GetString("menuItemForInvert", resourceCulture);
            }
        }
        
        public static string menuItemForPaste {
            get {
                return ResourceManager.GetString("menuItemForPaste", resourceCulture);
            }
        }
        
        public static string menuItemForReset {
            get {
                return ResourceManager.GetString("menuItemForReset", resourceCulture);
            }
        }
        
        public static string messageForCannotDeleteCell {
            get {
                return ResourceManager.GetString("messageForCannotDeleteCell", resourceCulture);
            }
        }
        
        public static string messageForCannotInsertCell {
            get {
                return ResourceManager.GetString("messageForCannotInsertCell", resourceCulture);
            }
        }
        
        public static string messageForSelectResetMode {
            get {
                return ResourceManager.GetString("messageForSelectResetMode", resourceCulture);
            }
        }
        
        public static string titleForCannotDeleteCell {
            get {
                return ResourceManager.GetString("titleForCannotDeleteCell", resourceCulture);
            }
        }
        
        public static string titleForCannotInsertCell {
            get {
                return ResourceManager.GetString("titleForCannotInsertCell", resourceCulture);
            }
        }
        
        public static string titleForSelectResetMode {
            get {
                return ResourceManager.GetString("titleForSelectResetMode", resourceCulture);
            }
        }
    }
}

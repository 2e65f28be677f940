namespace BTXMLKonverter.WIN.Properties {
    /// <summary>
    ///   A lokalizált karakterláncok stb. kikeresését megvalósító erősen típusosított erőforrás-osztály.
    /// </summary>
    // Az osztály a ResGen vagy a Visual Studio, például a /str parancs használata által automatikusan
    // az StronglyTypedResourceBuilder osztály segítségével jött létre.
    // Az osztály módosításához adja hozzá újra a .ResX fájlt a /str kapcsolóval együtt
    // a ResGen egy újbóli futtatásához, vagy hozzon létre újra projektfájlt a Visual Studióban.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Visszaadja a ResourceManager példányt, amit ez az osztály használ.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BTXMLKonverter.WIN.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Az aktuális szál CurrentUICulture tulajdonságát felülírja minden
        ///   erőforrás-kikeresés elvégzése ezzel az erősen típusosított erőforrás-osztállyal.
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
    }
}

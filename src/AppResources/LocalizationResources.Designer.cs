namespace BTXMLKonverter.WIN.AppResources {
    /// <summary>
    ///   A olyan (erősen típusos) resource-osztály, amely események kereséséhez, stb. használható.
    /// </summary>
    // Ezt az osztályt a ResGen vagy a Visual Studio hozta létre.
    // A tagok hozzáadásához vagy eltávolításához szerkessze a .ResX fájlt, majd futtassa újból a ResGen
    // a -str kapcsolóval, vagy hozzon létre újra egy VS-projektet.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class LocalizationResources {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizationResources() {
        }
        
        /// <summary>
        ///   Része az ebben az osztályban használt gyorsítótárazott ResourceManager példánynak.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BTXMLKonverter.WIN.AppResources.LocalizationResources", typeof(LocalizationResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Párosítja ezt az erősen típusos resource-osztályt a jelenlegi szál aktuális CurrentUICulture
        ///   tulajdonságával az összes resource-kereséshez, amelyhez ez az erősen típusos osztály van használva.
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
        
        public static string AppTitle {
            get {
                return ResourceManager.GetString("AppTitle", resourceCulture);
            }
        }
        
        public static string C_852 {
            get {
                return ResourceManager.GetString("C_852", resourceCulture);
            }
        }
        
        public static string C_ANSI {
            get {
                return ResourceManager.GetString("C_ANSI", resourceCulture);
            }
        }
        
        public static string C_AppTitle1 {
            get {
                return ResourceManager.GetString("C_AppTitle1", resourceCulture);
            }
        }
        
        public static string C_AppTitle2 {
            get {
                return ResourceManager.GetString("C_AppTitle2", resourceCulture);
            }
        }
        
        public static string C_Automata {
            get {
                return ResourceManager.GetString("C_Automata", resourceCulture);
            }
        }
        
        public static string C_Cel {
            get {
                return ResourceManager.GetString("C_Cel", resourceCulture);
            }
        }
        
        public static string C_CelNemIrhato {
            get {
                return ResourceManager.GetString("C_CelNemIrhato", resourceCulture);
            }
        }
        
        public static string C_CIB {
            get {
                return ResourceManager.GetString("C_CIB", resourceCulture);
            }
        }
        
        public static string C_Ralvalix {
            get {
                return ResourceManager.GetString("C_Ralvalix", resourceCulture);
            }
        }
        
        public static string C_Datum {
            get {
                return ResourceManager.GetString("C_Datum", resourceCulture);
            }
        }
        
        public static string C_Egyeb {
            get {
                return ResourceManager.GetString("C_Egyeb", resourceCulture);
            }
        }
        
        public static string C_Feluliras {
            get {
                return ResourceManager.GetString("C_Feluliras", resourceCulture);
            }
        }
        
        public static string C_Figyelmeztetes {
            get {
                return ResourceManager.GetString("C_Figyelmeztetes", resourceCulture);
            }
        }
        
        public static string C_Filter {
            get {
                return ResourceManager.GetString("C_Filter", resourceCulture);
            }
        }
        
        public static string C_Forras {
            get {
                return ResourceManager.GetString("C_Forras", resourceCulture);
            }
        }
        
        public static string C_ForrasFajlHiba {
            get {
                return ResourceManager.GetString("C_ForrasFajlHiba", resourceCulture);
            }
        }
        
        public static string C_ForrasNemOlvashato {
            get {
                return ResourceManager.GetString("C_ForrasNemOlvashato", resourceCulture);
            }
        }
        
        public static string C_ForrasNemTorolheto {
            get {
                return ResourceManager.GetString("C_ForrasNemTorolheto", resourceCulture);
            }
        }
        
        public static string C_ForrasTorles {
            get {
                return ResourceManager.GetString("C_ForrasTorles", resourceCulture);
            }
        }
        
        public static string C_Helpdesk {
            get {
                return ResourceManager.GetString("C_Helpdesk", resourceCulture);
            }
        }
        
        public static string C_HelpdeskContact {
            get {
                return ResourceManager.GetString("C_HelpdeskContact", resourceCulture);
            }
        }
        
        public static string C_Hiba {
            get {
                return ResourceManager.GetString("C_Hiba", resourceCulture);
            }
        }
        
        public static string C_IEB {
            get {
                return ResourceManager.GetString("C_IEB", resourceCulture);
            }
        }
        
        public static string C_Kivalaszt {
            get {
                return ResourceManager.GetString("C_Kivalaszt", resourceCulture);
            }
        }
        
        public static string C_KodolasHiba {
            get {
                return ResourceManager.GetString("C_KodolasHiba", resourceCulture);
            }
        }
        
        public static string C_Konvertalas {
            get {
                return ResourceManager.GetString("C_Konvertalas", resourceCulture);
            }
        }
        
        public static string C_MT100 {
            get {
                return ResourceManager.GetString("C_MT100", resourceCulture);
            }
        }
        
        public static string C_Muvelet {
            get {
                return ResourceManager.GetString("C_Muvelet", resourceCulture);
            }
        }
        
        public static string C_Nev {
            get {
                return ResourceManager.GetString("C_Nev", resourceCulture);
            }
        }
        
        public static string C_Nevjegy {
            get {
                return ResourceManager.GetString("C_Nevjegy", resourceCulture);
            }
        }
        
        public static string C_Nyelv {
            get {
                return ResourceManager.GetString("C_Nyelv", resourceCulture);
            }
        }
        
        public static string C_Nyelvvaltas {
            get {
                return ResourceManager.GetString("C_Nyelvvaltas", resourceCulture);
            }
        }
        
        public static string C_OK {
            get {
                return ResourceManager.GetString("C_OK", resourceCulture);
            }
        }
        
        public static string C_ParancssorHasznalat1 {
            get {
                return ResourceManager.GetString("C_ParancssorHasznalat1", resourceCulture);
            }
        }
        
        public static string C_ParancssorHasznalat2 {
            get {
                return ResourceManager.GetString("C_ParancssorHasznalat2", resourceCulture);
            }
        }
        
        public static string C_SikeresKonvertalas {
            get {
                return ResourceManager.GetString("C_SikeresKonvertalas", resourceCulture);
            }
        }
        
        public static string C_Sorrendezes {
            get {
                return ResourceManager.GetString("C_Sorrendezes", resourceCulture);
            }
        }
        
        public static string C_Sugo {
            get {
                return ResourceManager.GetString("C_Sugo", resourceCulture);
            }
        }
        
        public static string C_TipusHiba {
            get {
                return ResourceManager.GetString("C_TipusHiba", resourceCulture);
            }
        }
        
        public static string C_Verzio {
            get {
                return ResourceManager.GetString("C_Verzio", resourceCulture);
            }
        }
        
        public static string F_CIB {
            get {
                return ResourceManager.GetString("F_CIB", resourceCulture);
            }
        }
        
        public static string F_IEB {
            get {
                return ResourceManager.GetString("F_IEB", resourceCulture);
            }
        }
        
        public static string F_Minden {
            get {
                return ResourceManager.GetString("F_Minden", resourceCulture);
            }
        }
        
        public static string F_MT100 {
            get {
                return ResourceManager.GetString("F_MT100", resourceCulture);
            }
        }
        
        public static string F_Sajat {
            get {
                return ResourceManager.GetString("F_Sajat", resourceCulture);
            }
        }
        
        public static string F_xml {
            get {
                return ResourceManager.GetString("F_xml", resourceCulture);
            }
        }
        
        public static string LangKod {
            get {
                return ResourceManager.GetString("LangKod", resourceCulture);
            }
        }
        
        public static string Langs {
            get {
                return ResourceManager.GetString("Langs", resourceCulture);
            }
        }
        
        public static string W_Kodolas {
            get {
                return ResourceManager.GetString("W_Kodolas", resourceCulture);
            }
        }
        
        public static string W_Main {
            get {
                return ResourceManager.GetString("W_Main", resourceCulture);
            }
        }
        
        public static string W_Tipus {
            get {
                return ResourceManager.GetString("W_Tipus", resourceCulture);
            }
        }
    }
}

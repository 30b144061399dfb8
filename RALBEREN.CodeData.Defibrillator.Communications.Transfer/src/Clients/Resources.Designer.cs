namespace RALBEREN.CodeData.Defibrillator.Communications.Transfer.Clients {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("RALBEREN.CodeData.Defibrillator.Communications.Transfer.Clients.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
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
        ///   Looks up a localized string similar to admin.
        /// </summary>
        internal static string defaultUsername {
            get {
                return ResourceManager.GetString("defaultUsername", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to admin.
        /// </summary>
        internal static string defaultPassword {
            get {
                return ResourceManager.GetString("defaultPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to application/xml.
        /// </summary>
        internal static string applicationXml {
            get {
                return ResourceManager.GetString("applicationXml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to application/octet-stream.
        /// </summary>
        internal static string applicationOctetStream {
            get {
                return ResourceManager.GetString("applicationOctetStream", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to collection.
        /// </summary>
        internal static string collection {
            get {
                return ResourceManager.GetString("collection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to items.
        /// </summary>
        internal static string items {
            get {
                return ResourceManager.GetString("items", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}.ralberen.
        /// </summary>
        internal static string ralberen {
            get {
                return ResourceManager.GetString("ralberen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}.zav.
        /// </summary>
        internal static string zav {
            get {
                return ResourceManager.GetString("zav", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X_{0:yyyyMMddHHmmss}.xml.
        /// </summary>
        internal static string xslash {
            get {
                return ResourceManager.GetString("xslash", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to /api/cases.
        /// </summary>
        internal static string apiCases {
            get {
                return ResourceManager.GetString("apiCases", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to /{0}.
        /// </summary>
        internal static string apiAuidLine1 {
            get {
                return ResourceManager.GetString("apiAuidLine1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to /xrx/cgi/{0}/{1}.
        /// </summary>
        internal static string xrxCGI {
            get {
                return ResourceManager.GetString("xrxCGI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to command.
        /// </summary>
        internal static string xrxCommand {
            get {
                return ResourceManager.GetString("xrxCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to get_xpm.
        /// </summary>
        internal static string get_xpm {
            get {
                return ResourceManager.GetString("get_xpm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to object=oid.
        /// </summary>
        internal static string objectOid {
            get {
                return ResourceManager.GetString("objectOid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to :.
        /// </summary>
        internal static string colon {
            get {
                return ResourceManager.GetString("colon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to http.
        /// </summary>
        internal static string httpScheme {
            get {
                return ResourceManager.GetString("httpScheme", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Basic.
        /// </summary>
        internal static string basic {
            get {
                return ResourceManager.GetString("basic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}:{1}.
        /// </summary>
        internal static string usernamePassword {
            get {
                return ResourceManager.GetString("usernamePassword", resourceCulture);
            }
        }
    }
}

namespace KTNetworkWatchdog.Properties
{
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("KTNetworkWatchdog.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Drawing.Bitmap welrinia {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("welrinia")));
            }
        }
        
        internal static global::System.Drawing.Bitmap DetailForm {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("DetailForm")));
            }
        }
        
        internal static global::System.Drawing.Bitmap Close {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Close")));
            }
        }
        
        internal static global::System.Drawing.Bitmap Refresh {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Refresh")));
            }
        }
        
        internal static global::System.Drawing.Bitmap TinyFormBack_1 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TinyFormBack_1")));
            }
        }
    }
}

/*
 * Gives typed access to this assembly's embedded resources. A single ResourceManager is created on
 * first use and reused, and the two bitmap getters look up named entries through it using the
 * Culture override.
 */
namespace BeldeDor.Win.ConvertDataDb.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        /// <summary>
        /// Null until ResourceManager is first read.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null by default, and in that case lookups use the current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The base name must match the compiled resources name; otherwise GetObject throws
                // MissingManifestResourceException.
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BeldeDor.Win.ConvertDataDb.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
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
        /// Returns null if there is no "data16" entry, and a non-bitmap entry makes the cast throw
        /// InvalidCastException.
        /// </summary>
        internal static System.Drawing.Bitmap GetFirstBitmap() {
            object obj = ResourceManager.GetObject("data16", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
        
        /// <summary>
        /// Same lookup as GetFirstBitmap, for the "data32" entry.
        /// </summary>
        internal static System.Drawing.Bitmap GetSecondBitmap() {
            object obj = ResourceManager.GetObject("data32", resourceCulture);
            return ((System.Drawing.Bitmap)(obj));
        }
    }
}

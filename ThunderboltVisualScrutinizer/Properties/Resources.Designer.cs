namespace ThunderboltVisualScrutinizer.Properties {
    
    
    /// <summary>
    /// The toolbar images; each is a blank placeholder.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ThunderboltVisualScrutinizer.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap PopOut_16x {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PopOut_16x", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap SortByType_16x {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("SortByType_16x", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap SortAscending_16x {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("SortAscending_16x", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap SortDescending_16x {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("SortDescending_16x", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap Cancel_16x {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Cancel_16x", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap ColorWheel_16x {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ColorWheel_16x", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap ColorWheel_16x_32 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ColorWheel_16x_32", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap ExpandAll_16x {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ExpandAll_16x", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap CollapseAll_16x {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("CollapseAll_16x", resourceCulture)));
            }
        }
    }
}

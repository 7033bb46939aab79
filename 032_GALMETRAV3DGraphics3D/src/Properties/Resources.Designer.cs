namespace GALMETRA.V3D.Graphics3D.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GALMETRA.V3D.Graphics3D.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string AnimationStartSmallerThenFinish
        {
            get
            {
                return ResourceManager.GetString("AnimationStartSmallerThenFinish", resourceCulture);
            }
        }

        internal static global::System.Drawing.Icon AppIcon
        {
            get
            {
                object obj = ResourceManager.GetObject("AppIcon", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap axes
        {
            get
            {
                object obj = ResourceManager.GetObject("axes", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string ErrorTitle
        {
            get
            {
                return ResourceManager.GetString("ErrorTitle", resourceCulture);
            }
        }

        internal static string FinishTimeBetweenMinMax
        {
            get
            {
                return ResourceManager.GetString("FinishTimeBetweenMinMax", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap folder
        {
            get
            {
                object obj = ResourceManager.GetObject("folder", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap hand_grab2
        {
            get
            {
                object obj = ResourceManager.GetObject("hand_grab2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap house
        {
            get
            {
                object obj = ResourceManager.GetObject("house", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string ImageTooBig
        {
            get
            {
                return ResourceManager.GetString("ImageTooBig", resourceCulture);
            }
        }

        internal static string Label_Exaggeration
        {
            get
            {
                return ResourceManager.GetString("Label_Exaggeration", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap nav_refresh_green
        {
            get
            {
                object obj = ResourceManager.GetObject("nav_refresh_green", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string OutOfMemoryWhileDrawing
        {
            get
            {
                return ResourceManager.GetString("OutOfMemoryWhileDrawing", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap Pick_Mode
        {
            get
            {
                object obj = ResourceManager.GetObject("Pick_Mode", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string QualityHigh
        {
            get
            {
                return ResourceManager.GetString("QualityHigh", resourceCulture);
            }
        }

        internal static string QualityMedium
        {
            get
            {
                return ResourceManager.GetString("QualityMedium", resourceCulture);
            }
        }

        internal static string QualityStandard
        {
            get
            {
                return ResourceManager.GetString("QualityStandard", resourceCulture);
            }
        }

        internal static string StartTimeBetweenMinMax
        {
            get
            {
                return ResourceManager.GetString("StartTimeBetweenMinMax", resourceCulture);
            }
        }

        internal static string ToolTip_Pan
        {
            get
            {
                return ResourceManager.GetString("ToolTip_Pan", resourceCulture);
            }
        }

        internal static string ToolTip_PickMode
        {
            get
            {
                return ResourceManager.GetString("ToolTip_PickMode", resourceCulture);
            }
        }

        internal static string ToolTip_ResetView
        {
            get
            {
                return ResourceManager.GetString("ToolTip_ResetView", resourceCulture);
            }
        }

        internal static string ToolTip_Rotate
        {
            get
            {
                return ResourceManager.GetString("ToolTip_Rotate", resourceCulture);
            }
        }

        internal static string toolTip_ShowAxes
        {
            get
            {
                return ResourceManager.GetString("toolTip_ShowAxes", resourceCulture);
            }
        }

        internal static string ToolTip_ViewMode
        {
            get
            {
                return ResourceManager.GetString("ToolTip_ViewMode", resourceCulture);
            }
        }

        internal static string ToolTip_ZoomIn
        {
            get
            {
                return ResourceManager.GetString("ToolTip_ZoomIn", resourceCulture);
            }
        }

        internal static string ToolTip_ZoomOut
        {
            get
            {
                return ResourceManager.GetString("ToolTip_ZoomOut", resourceCulture);
            }
        }

        internal static string UnexpectedErrorWhileDrawing
        {
            get
            {
                return ResourceManager.GetString("UnexpectedErrorWhileDrawing", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap View_Mode
        {
            get
            {
                object obj = ResourceManager.GetObject("View_Mode", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap zoom_in
        {
            get
            {
                object obj = ResourceManager.GetObject("zoom_in", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap zoom_out
        {
            get
            {
                object obj = ResourceManager.GetObject("zoom_out", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}

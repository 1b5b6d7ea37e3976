namespace norlatia.GenericIO
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;
    using System.Runtime.CompilerServices;

    [CompilerGenerated, DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Resource
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal Resource()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager manager = new System.Resources.ResourceManager("norlatia.GenericIO.Resource", typeof(Resource).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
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

        internal static string MODE_BIT_16
        {
            get
            {
                return ResourceManager.GetString("MODE_BIT_16", resourceCulture);
            }
        }

        internal static string MODE_BIT_32
        {
            get
            {
                return ResourceManager.GetString("MODE_BIT_32", resourceCulture);
            }
        }

        internal static string MODE_BIT_8
        {
            get
            {
                return ResourceManager.GetString("MODE_BIT_8", resourceCulture);
            }
        }

        internal static string MODE_FLOAT
        {
            get
            {
                return ResourceManager.GetString("MODE_FLOAT", resourceCulture);
            }
        }

        internal static string MODE_SPECIAL
        {
            get
            {
                return ResourceManager.GetString("MODE_SPECIAL", resourceCulture);
            }
        }
    }
}

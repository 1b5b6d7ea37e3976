/*
 * Strongly typed access to a string resource table: each static property fetches the string stored
 * under its own name from this assembly's embedded resources. It does so through a ResourceManager
 * created on first use. The optional Culture overrides the UI culture for every lookup; left null,
 * ResourceManager uses the current thread's UI culture. All members are static, so no instance is
 * needed.
 */
namespace norlatia.Misc
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;
    using System.Runtime.CompilerServices;

    [CompilerGenerated, DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Unused
    {
        /// <summary>
        /// Created on first access to ResourceManager and then reused for all lookups.
        /// </summary>
        private static System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Null until Culture is set; passed to every GetString call.
        /// </summary>
        private static System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// The constructor holds no state; all access goes through the static members.
        /// </summary>
        internal Unused()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // No lock is taken, so concurrent first calls may each create a manager, and the
                // later assignment wins.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must match the embedded resource's name in this assembly, or
                    // lookups fail with MissingManifestResourceException.
                    System.Resources.ResourceManager manager = new System.Resources.ResourceManager("norlatia.Misc.Unused", typeof(Unused).Assembly);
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
            // Setting it affects all later lookups on every thread, since the field is static.
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// GetString returns null when the table has no entry of this name for the culture or its
        /// fallbacks.
        /// </summary>
        internal static string CATA_NO_MODULAR
        {
            get
            {
                return ResourceManager.GetString("CATA_NO_MODULAR", resourceCulture);
            }
        }

        internal static string CATA_READONLYDEVICE
        {
            get
            {
                return ResourceManager.GetString("CATA_READONLYDEVICE", resourceCulture);
            }
        }

        /// <summary>
        /// The key string is separate from the property name; renaming one without the other makes
        /// this return null.
        /// </summary>
        internal static string ERMSG_Mod_Illegal_ID
        {
            get
            {
                return ResourceManager.GetString("ERMSG_Mod_Illegal_ID", resourceCulture);
            }
        }

        internal static string ERMSG_Mod_Illegal_Pos
        {
            get
            {
                return ResourceManager.GetString("ERMSG_Mod_Illegal_Pos", resourceCulture);
            }
        }

        /// <summary>
        /// The key is spelled as it stands, and the resource entry must carry the same spelling.
        /// </summary>
        internal static string ERMSG_MOD_STR_NO_DEFALUT_IMAGE
        {
            get
            {
                return ResourceManager.GetString("ERMSG_MOD_STR_NO_DEFALUT_IMAGE", resourceCulture);
            }
        }

        /// <summary>
        /// The text is returned as stored; no formatting is applied here.
        /// </summary>
        internal static string ERMSG_MSG_BOX_FORMAT
        {
            get
            {
                return ResourceManager.GetString("ERMSG_MSG_BOX_FORMAT", resourceCulture);
            }
        }

        internal static string ERMSG_MsgInput
        {
            get
            {
                return ResourceManager.GetString("ERMSG_MsgInput", resourceCulture);
            }
        }

        internal static string ERMSG_MsgRange1
        {
            get
            {
                return ResourceManager.GetString("ERMSG_MsgRange1", resourceCulture);
            }
        }

        internal static string ERMSG_MsgRange2
        {
            get
            {
                return ResourceManager.GetString("ERMSG_MsgRange2", resourceCulture);
            }
        }

        internal static string ERMSG_MT_DLG_HB_SETTING
        {
            get
            {
                return ResourceManager.GetString("ERMSG_MT_DLG_HB_SETTING", resourceCulture);
            }
        }

        internal static string ERMSG_MT_DLG_SYNC_CHANGE
        {
            get
            {
                return ResourceManager.GetString("ERMSG_MT_DLG_SYNC_CHANGE", resourceCulture);
            }
        }

        /// <summary>
        /// Each call repeats the lookup; only the ResourceManager itself is cached in this class.
        /// </summary>
        internal static string ERMSG_NET_CFG_COMPILE_ERROR
        {
            get
            {
                return ResourceManager.GetString("ERMSG_NET_CFG_COMPILE_ERROR", resourceCulture);
            }
        }

        internal static string ERMSG_NET_CFG_COMPILE_WARNING
        {
            get
            {
                return ResourceManager.GetString("ERMSG_NET_CFG_COMPILE_WARNING", resourceCulture);
            }
        }

        internal static string ERMSG_NET_CFG_NO_DCF
        {
            get
            {
                return ResourceManager.GetString("ERMSG_NET_CFG_NO_DCF", resourceCulture);
            }
        }

        internal static string ERMSG_NET_EDS_INCONSISTENT
        {
            get
            {
                return ResourceManager.GetString("ERMSG_NET_EDS_INCONSISTENT", resourceCulture);
            }
        }

        internal static string ERMSG_NET_EDS_LOADERROR
        {
            get
            {
                return ResourceManager.GetString("ERMSG_NET_EDS_LOADERROR", resourceCulture);
            }
        }

        internal static string ERMSG_NET_EDS_NOT_REG
        {
            get
            {
                return ResourceManager.GetString("ERMSG_NET_EDS_NOT_REG", resourceCulture);
            }
        }

        /// <summary>
        /// Results depend on the culture at call time, so values read before Culture changes are
        /// not refreshed.
        /// </summary>
        internal static string ERMSG_OBJLIST_PROGRESS
        {
            get
            {
                return ResourceManager.GetString("ERMSG_OBJLIST_PROGRESS", resourceCulture);
            }
        }

        internal static string ERMSG_PROGBAR_CALCULATE
        {
            get
            {
                return ResourceManager.GetString("ERMSG_PROGBAR_CALCULATE", resourceCulture);
            }
        }

        internal static string ERMSG_PROGBAR_GENERATE
        {
            get
            {
                return ResourceManager.GetString("ERMSG_PROGBAR_GENERATE", resourceCulture);
            }
        }

        internal static string ERMSG_PROGBAR_GENERIC
        {
            get
            {
                return ResourceManager.GetString("ERMSG_PROGBAR_GENERIC", resourceCulture);
            }
        }

        /// <summary>
        /// Adding a string means adding an entry to the resource table and a getter of the same
        /// shape with the matching key.
        /// </summary>
        internal static string ERMSG_SL_DLG_ERR_SEL_PDO
        {
            get
            {
                return ResourceManager.GetString("ERMSG_SL_DLG_ERR_SEL_PDO", resourceCulture);
            }
        }
    }
}

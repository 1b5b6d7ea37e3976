namespace Belrilor.BrickInterop
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources {

        private static global::System.Resources.ResourceManager mManager;

        private Resources() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(mManager, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Belrilor.BrickInterop.BrickInterop", global::System.Reflection.Assembly.GetExecutingAssembly());
                    mManager = temp;
                }
                return mManager;
            }
        }
    }
}

namespace CNCImageCarve.Properties
{
    /// <summary>
    /// Typed access to Resources.resx: the window icon (a blank placeholder) and the licence
    /// public key (an empty placeholder).
    /// </summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("CNCImageCarve.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Icon Icon1
        {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("Icon1"); }
        }

        internal static string publicKey
        {
            get { return ResourceManager.GetString("publicKey"); }
        }
    }
}

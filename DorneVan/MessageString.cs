namespace DorneVan
{
    using System.Resources;

    /// <summary>
    /// Strongly typed access to MessageString.resx: messages by key (Error1012, Warning2014,
    /// Info3033, CLI5001, FixHint1012) and the named strings.
    /// </summary>
    internal class MessageString
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("DorneVan.MessageString", typeof(MessageString).Assembly);
                }
                return resourceMan;
            }
        }
    }
}

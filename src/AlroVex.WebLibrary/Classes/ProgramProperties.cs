/*
 * Keeps the program's settings, so far only the WHOIS server name, in one shared instance that
 * reads them from the current user's registry when it is built and writes them back when
 * SaveProperties is called.
 */
using Microsoft.Win32;

namespace AlroVex.WebLibrary.Classes
{
    class ProgramProperties
    {
        ProgramProperties()
        {
            LoadProperties();
        }

        /// <summary>
        /// Initialising this static field runs the private constructor, so the registry is read the
        /// first time the class is used.
        /// </summary>
        public static ProgramProperties WebDeveloperProperties = new ProgramProperties();

        public string WhoIsServer { get; set; }

        public void LoadProperties()
        {
            // CreateSubKey opens the key or creates it when missing, so a first load leaves the
            // key in place and the missing value falls back to the default name.
            using (RegistryKey WebDeveloperToolsKey = Registry.CurrentUser.CreateSubKey(
                                      @"Software\SelsaVia Software Labs\WebDeveloperTools\Properties"))
                WhoIsServer = (string)WebDeveloperToolsKey.GetValue("WhoIsServer", "whois.internic.net");
        }

        public void SaveProperties()
        {
            // SetValue throws ArgumentNullException when WhoIsServer is null, so it must hold a
            // string before saving.
            using (RegistryKey WebDeveloperToolsKey = Registry.CurrentUser.CreateSubKey(
                                      @"Software\SelsaVia Software Labs\WebDeveloperTools\Properties"))
                WebDeveloperToolsKey.SetValue("WhoIsServer", WhoIsServer);
        }
    }
}

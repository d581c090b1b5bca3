/*
 * Round-trips WhoIsServer through SaveProperties and LoadProperties against the real current-user
 * registry key, then restores the prior value.
 */
using AlroVex.WebLibrary.Classes;
using Microsoft.Win32;
using Xunit;

public class WebLibraryTests
{
    [Fact]
    public void SavedWhoIsServerIsReadBack()
    {
        const string path = @"Software\SelsaVia Software Labs\WebDeveloperTools\Properties";
        // Null means no value existed, so cleanup deletes it instead of writing one back.
        object previous = Registry.CurrentUser.OpenSubKey(path)?.GetValue("WhoIsServer");
        ProgramProperties properties = ProgramProperties.WebDeveloperProperties;
        try
        {
            properties.WhoIsServer = "whois.test.invalid";
            properties.SaveProperties();
            // Cleared so the assertion proves LoadProperties read the value back.
            properties.WhoIsServer = null;
            properties.LoadProperties();
            Assert.Equal("whois.test.invalid", properties.WhoIsServer);
        }
        finally
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(path);
            if (previous == null)
                key.DeleteValue("WhoIsServer", false);
            else
                key.SetValue("WhoIsServer", previous);
            // Resyncs the properties object with the restored registry value.
            properties.LoadProperties();
        }
    }
}

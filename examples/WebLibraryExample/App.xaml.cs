using System.Windows;

namespace WebLibraryExample
{
    /// <summary>
    /// The host application, which declares the ribbon commands in its resources
    /// </summary>
    public partial class App : Application
    {
    }
}

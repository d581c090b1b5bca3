// Stand-in for the ribbon command type of the old WPF ribbon controls library
// (RibbonControlsLibrary), which no package registry serves. Only what the code uses is here.
using System.Windows.Input;

namespace Microsoft.Windows.Controls.Ribbon
{
    /// <summary>
    /// A routed command that the application declares in its resources for its ribbon
    /// </summary>
    public class RibbonCommand : RoutedUICommand
    {
    }
}

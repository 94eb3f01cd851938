using System.Windows;

namespace ADP1047_Project
{
    /// <summary>
    /// Starts MainWindow; closing it ends the program, whatever other windows are still open.
    /// </summary>
    public partial class App : Application
    {
    }
}

using System.Windows.Controls;

namespace ADP1047_Project;

/// <summary>
/// Bundles two WPF grids to pass as one object.
/// </summary>
public class CustomGrids
{
    public Grid Grid1 { get; set; }
    public Grid Grid2 { get; set; }

    /// <summary>
    /// Stores both references unchanged; null is accepted.
    /// </summary>
    public CustomGrids(Grid grid1, Grid grid2)
    {
        Grid1 = grid1;
        Grid2 = grid2;
    }
}

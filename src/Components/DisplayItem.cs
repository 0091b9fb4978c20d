namespace GarsaVan.Components
{
    /// <summary>
    /// A display rectangle of the Game Player window; only the type of the one being dragged is
    /// used so far.
    /// </summary>
    public class DisplayItem
    {
    }
}

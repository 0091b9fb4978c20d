namespace GarsaVan.Service
{
    /// <summary>
    /// Contract for the AI 2D-to-3D service; it has no members yet.
    /// </summary>
    public interface IAIService
    {
    }
}

namespace SolteVex
{
    /// <summary>
    /// A document open in the designer, as IDocumentView (in VS_WFrm_SourceDesignSetup.cs)
    /// loads itself from it.
    /// </summary>
    public class Document
    {
    }
}

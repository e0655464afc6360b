namespace SolteVex
{
    /// <summary>
    /// The text of a code document, as the code-behind language interface passes it
    /// (ICodeBehindDocumentLanguage in VS_WFrm_SourceDesignSetup.cs).
    /// </summary>
    public class TextBuffer
    {
    }
}

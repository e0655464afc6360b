namespace SolteVex
{
    /// <summary>
    /// The stored preferences of one designer part, as IPreferencesService (in
    /// VS_WFrm_SourceDesignSetup.cs) hands it out.
    /// </summary>
    public class PreferencesStore
    {
    }
}

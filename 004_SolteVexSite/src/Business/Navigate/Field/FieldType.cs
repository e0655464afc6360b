namespace SolteVex.Site.Business.Navigate.Field
{
    /// <summary>
    /// The column sets that FieldFactory.GetColumns(type) gives: 0 the form's columns (every
    /// configured field; ContentManager picks its search columns, the single-line, rich-text and
    /// date fields, from them).
    /// </summary>
    public enum FieldType
    {
        SearcherField = 0
    }
}

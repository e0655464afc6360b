namespace SolteVex
{
    /// <summary>
    /// A place in a text buffer: line and column, both from 0.
    /// </summary>
    public class TextBufferLocation
    {
        public TextBufferLocation(int lineIndex, int columnIndex)
        {
            LineIndex = lineIndex;
            ColumnIndex = columnIndex;
        }

        public int LineIndex { get; private set; }

        public int ColumnIndex { get; private set; }
    }
}

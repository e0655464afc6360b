using System;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// A document language whose documents are plain text (code, css, script).
    /// </summary>
    public abstract class TextDocumentLanguage : DocumentLanguage
    {
        protected TextDocumentLanguage(string name) : base(name) { }

        /// <summary>
        /// The text that a drop or paste of the data object inserts.
        /// </summary>
        protected virtual string GetTextFromDataObject(IDataObject dataObject, IServiceProvider serviceProvider)
        {
            if (dataObject == null)
            {
                return null;
            }
            if (dataObject.GetDataPresent(DataFormats.UnicodeText))
            {
                return (string)dataObject.GetData(DataFormats.UnicodeText);
            }
            if (dataObject.GetDataPresent(DataFormats.Text))
            {
                return (string)dataObject.GetData(DataFormats.Text);
            }
            return null;
        }

        protected virtual void ShowHelp(IServiceProvider serviceProvider, TextBufferLocation location)
        {
        }

        protected virtual bool SupportsDataObject(IServiceProvider serviceProvider, IDataObject dataObject)
        {
            return dataObject != null && (dataObject.GetDataPresent(DataFormats.UnicodeText) || dataObject.GetDataPresent(DataFormats.Text));
        }
    }
}

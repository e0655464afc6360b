/*
 * Ties a text document language to a CodeDomProvider. The provider must be supplied at
 * construction and is then exposed read-only through the CodeDomProvider property. Text extraction
 * from data objects is passed to the base class, help display does nothing, and every data object
 * is reported as supported.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel.Design;
using Shove;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// Provides a base class for all language services associated with IDE objects 
    /// that require code editing capabilities.
    /// </summary>
    public abstract class CodeDocumentLanguage : TextDocumentLanguage
    {
        private CodeDomProvider _codeDomProvider;

        #region Construction

        protected CodeDocumentLanguage(string name, CodeDomProvider codeDomProvider)
            : base(name)
        {
            if (codeDomProvider == null)
            {
                // A missing provider fails here, and the field is set nowhere else, so
                // CodeDomProvider never returns null on a constructed instance.
                throw new ArgumentNullException("codeDomProvider");
            }
            _codeDomProvider = codeDomProvider;
        }

        #endregion Construction


        #region TextDocumentLanguage Overrides

        protected override string GetTextFromDataObject(IDataObject dataObject, IServiceProvider serviceProvider)
        {
            return base.GetTextFromDataObject(dataObject, serviceProvider);
        }


        protected override void ShowHelp(IServiceProvider serviceProvider, TextBufferLocation location)
        {
        }

        protected override bool SupportsDataObject(IServiceProvider serviceProvider, IDataObject dataObject)
        {
            // Returns true without looking at the data object or the service provider.
            return true;
        }

        #endregion TextDocumentLanguage Overrides



        public CodeDomProvider CodeDomProvider
        {
            get { return _codeDomProvider; }
        }
    }
}

using System.Windows.Forms;
using System.ComponentModel;

namespace SolteVex
{
    /// <summary>
    /// Item
    /// </summary>
    public class ZalreZo : ListViewItem
    {
        #region Construct
        /// <summary>
        /// component
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion

        /// <summary>
        /// Initialize
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ZalreZo()
        {
            
        }

        /// <summary>
        /// tag content
        /// </summary>
        private object _tagg;

             /// <summary>
        /// Tagg
        /// </summary>
        public object Tagg
        {
            // Extra payload kept separately from the inherited ListViewItem.Tag, so both can be
            // used at once.
            set { _tagg = value; }
            get { return _tagg; }
        }

        /// <summary>
        /// Prefix of Tag
        /// </summary>
        private string _tagPrefix;

        /// <summary>
        /// Prefix of Tag.
        /// </summary>
        public string TagPrefix
        {
            // Plain stored value with no validation; null is allowed and is returned as is.
            set { this._tagPrefix = value; }
            get { return _tagPrefix; }
        }

        /// <summary>
        /// namespace
        /// </summary>
        private string _nameSpace;

        /// <summary>
        /// NameSpace
        /// </summary>
        public string NameSpace
        {
            set { this._nameSpace = value; }
            get { return _nameSpace; }
        }

        /// <summary>
        /// description
        /// </summary>
        private string _description;

        /// <summary>
        /// Description
        /// </summary>
        public string Description
        {
            set { this._description = value; }
            get { return _description; }
        }

        /// <summary>
        /// big image
        /// </summary>
        private string _bigImage;

        /// <summary>
        /// bigimg
        /// </summary>
        public string BigImage
        {
            set { this._bigImage = value; }
            get { return _bigImage; }
        }
    }
}

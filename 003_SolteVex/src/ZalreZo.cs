/*
 * Extends ListViewItem with four string properties (tag prefix, namespace, description, big image)
 * and an extra object slot, Tagg, separate from the inherited Tag. All are plain stored values
 * with no behaviour attached. The constructor sets nothing, so every one starts as null until a
 * caller assigns it.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace SolteVex
{
    public class ZalreZo : ListViewItem
    {
        private string _tagPrefix;
        private string _nameSpace;
        private string _description;
        private string _bigImage;

        private object _tagg = null;

        public object Tagg
        {
            get { return _tagg; }
            set { _tagg = value; }
        }


        private System.ComponentModel.IContainer components = null;

        public ZalreZo()
        { }

        public string TagPrefix
        {
            get { return _tagPrefix; }
            set { _tagPrefix = value; }
        }

        public string NameSpace
        {
            get { return _nameSpace; }
            set { _nameSpace = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string BigImage
        {
            get { return _bigImage; }
            set { _bigImage = value; }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}

/*
 * Defines the items of a toolbox tree. A plain item holds a name, an image index and a parent
 * link, and a category item adds an open flag and a child collection. Neither class sets Parent
 * itself, so linking children to their category is left to the code that fills Items.
 */
using System.ComponentModel;

namespace SolteVex
{
    #region 工具条项
    public class ToolBoxItem
    {
        private string _name = "";
        private int _imageIndex = -1;
        private ToolBoxItem _parent;

        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }

        public int ImageIndex
        {
            set { _imageIndex = value; }
            get { return _imageIndex; }
        }

        /// <summary>
        /// Hidden from the property grid, so the designer does not show the link back to the owning
        /// item.
        /// </summary>
        [Browsable(false)]
        public ToolBoxItem Parent
        {
            set { _parent = value; }
            get { return _parent; }
        }
    }
    #endregion

    #region 类别列表项

    public class ToolBoxCategory : ToolBoxItem
    {
        private ToolBoxItemCollection _items;
        private bool _isOpen;

        /// <summary>
        /// The designer serializes the collection's contents instead of assigning a new value to
        /// the property.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ToolBoxItemCollection Items
        {
            set { _items = value; }
            get { return _items; }
        }

        public bool IsOpen
        {
            set { _isOpen = value; }
            get { return _isOpen; }
        }

        /// <summary>
        /// Starts with an empty collection, so Items is not null unless it is set to null.
        /// </summary>
        public ToolBoxCategory()
        {
            _items = new ToolBoxItemCollection();
        }
    }
    #endregion
}

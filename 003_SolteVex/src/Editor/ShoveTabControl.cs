using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// The designer's tab strip; with close buttons on the tabs the owner draws them (DrawItem).
    /// </summary>
    public class ShoveTabControl : TabControl
    {
        private bool _isTabCloseButton;

        public ShoveTabControl() { }

        public bool IsTabCloseButton
        {
            get { return _isTabCloseButton; }
            set
            {
                _isTabCloseButton = value;
                DrawMode = value ? TabDrawMode.OwnerDrawFixed : TabDrawMode.Normal;
            }
        }

        public bool IsShowBackGroundImage { get; set; }
    }
}

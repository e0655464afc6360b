/*
 * Holds one navigation entry, a display name and a URL, as designer-editable properties grouped
 * under "栏目" in the property grid. Both values start as empty strings, so an unset item returns ""
 * rather than null.
 */
using System.Web.UI.WebControls;
using System.Web.UI;
using System.ComponentModel;

using SolteVex.Site.Cache;
using SolteVex.Site;

namespace SolteVex.Web.UI.WebControls
{
    /// <summary>
    /// 栏目项
    /// </summary>
    public class NavigateItem
    {
        private string _navName = "";
        private string _navUrl = "";

        [Category("栏目")]
        [Description("栏目名称")]
        [DisplayName("栏目名称")]
        public string NavName
        {
            get
            {
                return _navName;
            }
            set
            {
                _navName = value;
            }
        }

        /// <summary>
        /// In the designer, the URL is chosen with the image-URL picker dialog.
        /// </summary>
        [Category("栏目")]
        [DisplayName("栏目地址")]
        [Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("栏目地址")]
        public string NavUrl
        {
            get
            {
                return _navUrl;
            }
            set
            {
                _navUrl = value;
            }
        }
    }
}

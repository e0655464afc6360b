/*
 * Holds the image URL for a counter button, with designer attributes that give the property grid
 * an image URL editor for it.
 */
namespace SolteVex.Web.UI.WebControls
{
	public class CounterItem
	{
        /// <summary>
        /// 计数按钮图片地址
        /// </summary>		
		private string _imageUrl;
		[System.ComponentModel.Category("图片"),
		System.ComponentModel.Description("图片地址"),
		System.ComponentModel.Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)),
		System.ComponentModel.DisplayName("图片地址")]
		public string ImageUrl
		{
			get
			{
				return this._imageUrl;
			}
			set
			{
				this._imageUrl = value;
			}
		}

	}
}

/*
 * Builds the markup for a scrolling image strip with an optional large-image area and writes it
 * into the page's nameTag_MultiImageShow element. Run reads 28 settings by position from the
 * AttributeList of the nameTag_IsPostBack control. When the request carries the bind column
 * (default Id), it loads that product and lists the files named in its comma-separated
 * RelatedImages property. The strip is horizontal when the position setting is 上 or 下 and vertical
 * otherwise, and that H or V suffix is appended to the ids and CSS classes it emits. The settings
 * are also written as attributes of a hidden paragraph, and suffixed class names are set on the
 * image and wrapper panels.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using DataHelper;
using Shove;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using ProductCollection = SolteVex.Site.Business.Navigate.Public.ProductCollection;
using SolteVex.Site.Service;
using SolteVex.Web.UI.WebControls;

namespace SolteVex.Site.Control
{
	/// <summary>
	/// 滑动图片初始化
	/// </summary>
	public class EIMS_C_10_Init : IControlRun
	{
		//页面
		private Page _Page = null;
		/// <summary>
		/// Returns a new initializer bound to the page; the constructor is protected, so callers
		/// outside derived classes go through here.
		/// </summary>
		public static IControlRun Create(Page page, int version, string nameTag)
		{
			return new EIMS_C_10_Init(page, version, nameTag);
		}
		
		//控件命名
		private string _NameTag = string.Empty;
		/// <summary>
		/// Keeps the page and the name prefix; every control id looked up or emitted is this prefix
		/// plus a fixed suffix.
		/// </summary>
		protected EIMS_C_10_Init(Page page, int version, string nameTag)
		{
			this._Page = page;
			this._NameTag = nameTag;
		}
		
		public void Run()
		{
			// Stays -1 unless the request carries the bind column; -1 means no product is loaded
			// and the strip is left empty.
			int id = -1;
			//分类
			if (this._Page.Request["TypeId"] != null) { int typeId = int.Parse(this._Page.Request["TypeId"].ToString()); }
			//颜色分类
			if (this._Page.Request["ColorId"] != null) { int colorId =int.Parse(this._Page.Request["ColorId"].ToString()); ;}
			// Settings arrive as a positional list, so items 0 to 27 must be in exactly the order
			// read below; a missing control fails the cast, and a shorter list throws on indexing.
			CyteNex_IsPostBack isPostBack = (CyteNex_IsPostBack)this._Page.Form.FindControl(this._NameTag + "_IsPostBack");
			System.Collections.ArrayList list = isPostBack.AttributeList;
			
			AttributeItem SHowLeft = (AttributeItem)list[0];
			string sShowLeft = SHowLeft.Value.ToString().Trim();
			AttributeItem SWidth = (AttributeItem)list[1];
			string sWidth = SWidth.Value.ToString();
			AttributeItem SHeight = (AttributeItem)list[2];
			string sHeight = SHeight.Value.ToString();
			AttributeItem AutoRoll = (AttributeItem)list[3];
			string sAutoRoll = AutoRoll.Value.ToString();
			AttributeItem RollSpeed = (AttributeItem)list[4];
			string sRollSpeed = RollSpeed.Value.ToString();
			AttributeItem RunRepeat = (AttributeItem)list[5];
			string sRunRepeat = RunRepeat.Value.ToString();
			AttributeItem RellPosition = (AttributeItem)list[6];
			string sRellPosition = RellPosition.Value.ToString();
			AttributeItem LeftPosition = (AttributeItem)list[7];
			string sLeftPosition = LeftPosition.Value.ToString();
			AttributeItem TopPosition = (AttributeItem)list[8];
			string sTopPosition = TopPosition.Value.ToString();
			AttributeItem ImgeSpace = (AttributeItem)list[9];
			string sImgeSpace = ImgeSpace.Value.ToString();
			AttributeItem IsShowHandLens = (AttributeItem)list[10];
			string sIsShowHandLens = IsShowHandLens.Value.ToString();
			AttributeItem AutoScrolling = (AttributeItem)list[11];
			string sAutoScrolling = AutoScrolling.Value.ToString().Trim();
			AttributeItem IsKeepStyleMouseOver = (AttributeItem)list[12];
			string sIsKeepStyleMouseOver = IsKeepStyleMouseOver.Value.ToString();
			AttributeItem ImageRemark = (AttributeItem)list[13];
			string sImageRemark = ImageRemark.Value.ToString();
			AttributeItem ChangeImageWay = (AttributeItem)list[14];
			string sChangeImageWay = ChangeImageWay.Value.ToString();
			AttributeItem PageOpenStyle = (AttributeItem)list[15];
			string sPageOpenStyle = PageOpenStyle.Value.ToString();
			AttributeItem sBigImageCol = (AttributeItem)list[16];
			string BigImageCol = sBigImageCol.Value.ToString();
			AttributeItem ChangeWithMove = (AttributeItem)list[17];
			string sChangeWithMove = ChangeWithMove.Value.ToString();
			AttributeItem CBigImageAn = (AttributeItem)list[18];
			string sCBigImageAn = CBigImageAn.Value.ToString();
			AttributeItem bBigBtn = (AttributeItem)list[19];
			// Only the exact lowercase string true turns these two flags on; True or 1 leave them
			// false.
			bool sBigBtn = bBigBtn.Value.ToString()=="true"?true:false;
			AttributeItem bbBigBtn = (AttributeItem)list[20];
			bool sBbigBtn = bbBigBtn.Value.ToString() == "true" ? true : false;
			AttributeItem BigBtnShowWay = (AttributeItem)list[21];
			string sBigBtnShowWay = BigBtnShowWay.Value.ToString();
			AttributeItem Rows = (AttributeItem)list[22];
			// Rows falls back to 1 when the value is not an integer, for example an empty string.
			int iRows = 1;
			try
			{
				iRows = int.Parse(Rows.Value.ToString());
			}
			catch
			{
				iRows = 1;
			}
			AttributeItem isdirection = (AttributeItem)list[23];
			string sIsdirection = isdirection.Value.ToString();
			AttributeItem BindCol = (AttributeItem)list[24];
			// An empty bind column name falls back to Id, so by default the query key Id selects
			// the product; a non-numeric value makes int.Parse throw.
			string sBindCol = (string.IsNullOrEmpty(BindCol.Value.ToString())) ? "Id" : BindCol.Value.ToString();
			if (this._Page.Request[sBindCol] != null) { id= int.Parse(this._Page.Request[sBindCol].ToString()); }
			AttributeItem EBigBtnShowWay = (AttributeItem)list[25];
			string sEBigBtnShowWay = EBigBtnShowWay.Value.ToString();
			AttributeItem EAutoScrollAn = (AttributeItem)list[26];
			string sEAutoScrollAn = EAutoScrollAn.Value.ToString();
			AttributeItem AutoRollTime = (AttributeItem)list[27];
			int sAutoRollTime = Shove._Convert.StrToInt(AutoRollTime.Value.ToString(), 3);

			List<IDataContent> bindOptions = null;
			// id stays -1 unless the request carries the bind column, so the product lookup is
			// skipped when the bind column is absent or passes -1.
			if (id != -1)
			{
				// With a product bound, the hidden settings always carry BigImageCol as false,
				// whatever item 16 held.
				BigImageCol = "false";
				bindOptions = ((ContentCollection)ProductCollection.Create()).ChildrensByObject("id=" + id + " and SmallImageUrl<>''", sBigBtnShowWay, 0, 1);
			}


			System.Text.StringBuilder img = new StringBuilder();
			HtmlGenericControl ImgPanel = (HtmlGenericControl)this._Page.FindControl(this._NameTag + "_MultiImageShow");
			// 上 or 下 (above or below) gives a horizontal strip H, anything else a vertical V; the
			// arrow images follow the same choice.
			string sShowWay = (sRellPosition == "上" || sRellPosition == "下") ?  "H" : "V";
			string sScrollImage = sShowWay=="H"? "EIMS_CI_10_leftarrow.jpg" : "EIMS_CI_10_uparrow.jpg";
			string sScrollImage2 = sShowWay == "H" ? "EIMS_CI_10_rightarrow.jpg" : "EIMS_CI_10_downarrow.jpg";
			string PicsPath = "Private/ProductImg/Other/";
			HtmlGenericControl BigImgs = null;
			// BigImgs stays null when the page has no such control.
			if (this._Page.FindControl(_NameTag + "_BigImgs") != null)
			{
				BigImgs = this._Page.FindControl(_NameTag + "_BigImgs") as HtmlGenericControl;
			}
			// When item 19 is on, the big-image container is prepended to the existing content of
			// the page's own BigImgs element instead of being built into the strip markup.
			if (sBigBtn)
			{
				BigImgs.InnerHtml = "<div id=\"" + this._NameTag + "_BigImgs"+sShowWay+"\" class=\"" + this._NameTag + "_BigImgs"+sShowWay+"\"><div id=\"" + _NameTag + "_BigImageDiv\" class=\"" + this._NameTag + "_BigImageDiv"+sShowWay+"\"></div>" + BigImgs.InnerHtml;
			}
			else if (sRellPosition == "左" || sRellPosition == "上")
			{
				// Otherwise, for 左 or 上 (left, above), the page's BigImgs element is hidden and a
				// big-image block is generated before the strip, so it renders first.
				if (BigImgs != null) { BigImgs.Visible = false; }
				// Item 20 adds four arrow images around the big-image div; both up/down and
				// left/right variants are emitted whatever sShowWay is.
				if (sBbigBtn)
				{
					img.Append("<div id=\"" + this._NameTag + "_BigImgs"+sShowWay+"\" class=\"" + this._NameTag + "_BigImgs"+sShowWay+"\">" +
						"<img id=\"" + this._NameTag + "_BigLeftV\" class=\"" + this._NameTag + "_BigLeftV\" src=\"Images/Control/EIMS_CI_10_upBig.jpg\">" +
						"<img id=\"" + this._NameTag + "_BigLeftH\" class=\"" + this._NameTag + "_BigLeftH\" src=\"Images/Control/EIMS_CI_10_leftBig.jpg\">" +
						"<div id=\"" + _NameTag + "_BigImageDiv\" class=\"" + this._NameTag + "_BigImageDiv"+sShowWay+"\"></div>" +
						"<img id=\"" + this._NameTag + "_BigRighV\" class=\"" + this._NameTag + "_BigRighV\" src=\"Images/Control/EIMS_CI_10_downBig.jpg\">" +
						"<img id=\"" + this._NameTag + "_BigRighH\" class=\"" + this._NameTag + "_BigRighH\" src=\"Images/Control/EIMS_CI_10_rightBig.jpg\"></div>\n");
				}
				else
				{
					img.Append("<div id=\"" + this._NameTag + "_BigImgs" + sShowWay + "\" class=\"" + this._NameTag + "_BigImgs" + sShowWay + "\"><div id=\"" + _NameTag + "_BigImageDiv\" class=\"" + this._NameTag + "_BigImageDiv" + sShowWay + "\"></div></div>");
				}
			}

			//设置滚动元素
			img.Append("\n<div id=\"" + this._NameTag + "_ImageBox"+sShowWay+"\">\n");
			// The image list is framed by left and right scroll-button images, all inside the
			// _ImageBox div.
			img.Append("\n<img id=\"" + this._NameTag + "_ScrollButtonsLeft\" class=\"" + this._NameTag + "_LeftButtons" + sShowWay + "\" src=\"Images/Control/" + sScrollImage + "\">\n");
			img.Append("\n<div id=\"" + this._NameTag + "_ImageList\" class=\"" + this._NameTag + "_ImageList" + sShowWay + "\">\n");


			if (bindOptions != null && bindOptions.Count > 0)
			{
				if (id != -1)
				{
					// Each comma-separated entry of RelatedImages becomes one image under
					// Private/ProductImg/Other/, and every filled panel gets the product id as
					// BindId.
					string sImgses = ((DataHelper.IData)bindOptions[0]).GetPropertyToString("RelatedImages");
					string[] arrImgs = sImgses.Split(',');

					// Panels per row is the image count divided by Rows, rounded up: 5 images over
					// 2 rows gives 3.
					int iPages = iRows > 0 && arrImgs.Length > 0 ? ((arrImgs.Length % iRows == 0) ? (arrImgs.Length / iRows) : ((arrImgs.Length) / iRows + 1)) : 0;

					int pitchonid = 0;
					// Rows fill in order, so with 5 images and 2 rows the first row holds panels 1
					// to 3 and the second panels 4 and 5; panel numbers start at 1 and image ids
					// at 0.
					for (int i = 0; i < iRows; i++)
					{
						img.Append("<div class=\"" + this._NameTag + "_ShowPanel" + sShowWay + "\" style=\"left:0\">\n");
						int j = 0;
						for (; j < iPages; j++)
						{
							img.Append("<div id=\"" + _NameTag + "_Panel_" + (pitchonid + 1) + "\" BindId=" + id.ToString() + " style=\"left:0\">\n" +
								"<img id=\"" + _NameTag + "_IMG" + pitchonid + "\" src=\"" + PicsPath + arrImgs[pitchonid].ToString() + "\" style=\"cursor:pointer\">\n" +
								"</div>\n");
							pitchonid++;
							// Once the last image is placed, i is set to iRows so the outer loop
							// ends after this row is closed.
							if (pitchonid >= arrImgs.Length)
							{
								i = iRows; break;
							}
						}
						// A single row gets no padding; otherwise the loop below adds empty panels
						// after the last filled slot until the row has iPages slots, so in the
						// example the second row also gets an empty panel 6.
						if(iRows==1){j=iPages;}
						for (j++; j < iPages;j++)
						{
							img.Append("<div id=\"" + _NameTag + "_Panel_" + (pitchonid + 1) + "\" style=\"left:0\">\n\n</div>\n"
							);
							pitchonid++;
						}
						img.Append("</div>\n");
					}
				}
				else
				{
					PicsPath = "Private/ProductImg/Small/";
					int pitchonid = 0;
					List<IDataContent> options = bindOptions.FindAll(d => { return !(string.IsNullOrEmpty(((IData)d).GetPropertyToString("SmallImageUrl"))); });
					int countOptions = options.Count;
					int iPages = iRows > 0 && options.Count > 0 ? ((countOptions % iRows == 0) ? (countOptions / iRows) : ((countOptions) / iRows + 1)) : 0;


					for (int i = 0; i < iRows; i++)
					{
						img.Append("<div class=\"" + this._NameTag + "_ShowPanel" + sShowWay + "\" style=\"left:0\">\n");
						int j = 0;
						for (; j < iPages; j++)
						{
							img.Append("<div id=\"" + _NameTag + "_Panel_" + (pitchonid + 1) + "\" BindId=" + ((IData)options[pitchonid]).ID.ToString() + " BigImage=\"" + ((IData)options[pitchonid]).GetPropertyToString("BigImageUrl").ToString() + "\" style=\"left:0\">\n" +
								"<img id=\"" + _NameTag + "_IMG" + pitchonid.ToString() + "\" src=\"" + PicsPath + ((IData)options[pitchonid]).GetPropertyToString("SmallImageUrl").ToString() + "\" style=\"cursor:pointer\">\n" +
								"</div>\n");
							pitchonid++;
							if (pitchonid >= countOptions)
							{
								i = iRows; break;
							}
						}
						if(iRows==1){j=iPages;}
						for (j++; j < iPages;j++)
						{
							img.Append("<div id=\"" + _NameTag + "_Panel_" + (pitchonid + 1) + "\" style=\"left:0\">\n\n</div>\n"
							);
							pitchonid++;
						}
						img.Append("</div>\n");
					}
				}
			}

			// Closes _ImageList, adds the right button and closes _ImageBox.
			img.Append("</div>\n");
			img.Append("<img id=\"" + this._NameTag + "_ScrollButtonsRight\" class=\"" + this._NameTag + "_RightButtons" + sShowWay + "\" src=\"Images/Control/" + sScrollImage2 + "\">\n");
			img.Append("</div>\n");

			// With item 19 off and the strip at 右 or 下 (right, below), the big-image block goes
			// after the strip, with the same markup as the left/top case.
			if (sBigBtn == false)
			{
				if (sRellPosition == "右" || sRellPosition == "下")
				{
					if (sBbigBtn)
					{
						img.Append("<div id=\"" + this._NameTag + "_BigImgs"+sShowWay+"\" class=\"" + this._NameTag + "_BigImgs"+sShowWay+"\"><img id=\"" + this._NameTag + "_BigLeftV\" class=\"" + this._NameTag + "_BigLeftV\" src=\"Images/Control/EIMS_CI_10_upBig.jpg\"><img id=\"" + this._NameTag + "_BigLeftH\" class=\"" + this._NameTag + "_BigLeftH\" src=\"Images/Control/EIMS_CI_10_leftBig.jpg\"><div id=\"" + _NameTag + "_BigImageDiv\" class=\"" + this._NameTag + "_BigImageDiv"+sShowWay+"\"></div><img id=\"" + this._NameTag + "_BigRighV\" class=\"" + this._NameTag + "_BigRighV\" src=\"Images/Control/EIMS_CI_10_downBig.jpg\"><img id=\"" + this._NameTag + "_BigRighH\" class=\"" + this._NameTag + "_BigRighH\" src=\"Images/Control/EIMS_CI_10_rightBig.jpg\"></div>\n");
					}
					else
					{
						img.Append("<div id=\"" + this._NameTag + "_BigImgs"+sShowWay+"\" class=\"" + this._NameTag + "_BigImgs"+sShowWay+"\"><div id=\"" + _NameTag + "_BigImageDiv\" class=\"" + this._NameTag + "_BigImageDiv"+sShowWay+"\"></div></div>");
					}
				}
			}

			// Settings reach the rendered page as attributes of this hidden paragraph;
			// BigBtnShowWay here comes from item 25 (item 21 only goes to the product query),
			// AutoScrollAn from item 26, and Rows is the parsed value.
			img.Append("<p id=\"" + _NameTag + "_Paras\" style=\"display:none\" SHeight=" + sHeight + " SWidth=" + sWidth + " AutoRoll=\""
				+ sAutoRoll + "\" RollSpeed=" + sRollSpeed + " RunRepeat=\""
				+ sRunRepeat + "\" RellPosition=\"" + sRellPosition + "\" LeftPosition=\"" + sLeftPosition + "\" TopPosition=\"" + sTopPosition
				+ "\" ImgeSpace=\"" + sImgeSpace + "\" IsShowHandLens=\"" + sIsShowHandLens + "\" ImageRemark=\"" + sImageRemark + "\" ChangeImageWay=\"" + sChangeImageWay +
				"\" IsKeepStyleMouseOver=\"" + sIsKeepStyleMouseOver + "\" AutoScrolling=\"" + sAutoScrolling + "\" PageOpenStyle=\"" + sPageOpenStyle +
				"\" BigImageCol=\"" + BigImageCol + "\" ChangeWithMove=\"" + sChangeWithMove + "\" CBigImageAn=\"" + sCBigImageAn +
 				"\" Rows=\"" + iRows + "\" isDirection=\"" + sIsdirection + "\" BigBtnShowWay=\"" + sEBigBtnShowWay + "\" AutoScrollAn=\"" + sEAutoScrollAn +
				"\" AutoRollTime=\"" + sAutoRollTime + "\"></P>\n");
			// Replaces any existing content of _MultiImageShow and gives it an H- or V-specific
			// class; the wrapper _Panel gets the same suffix below.
			ImgPanel.InnerHtml = img.ToString();
			ImgPanel.Attributes.Add("class", this._NameTag + "_ImageShow" + sShowWay);
			HtmlGenericControl wrapPanel = (HtmlGenericControl)this._Page.FindControl(this._NameTag + "_Panel");

			wrapPanel.Attributes.Add("class", this._NameTag + "_Panel" +sShowWay);

		}
		
	}
}

/*
 * An ASP.NET web control that renders a video player inside a table, with a download label and an
 * optional intro row. It can also send visitors who are not logged in to a login page. Its
 * settings are plain properties backed by fields. OnLoad performs the login check before
 * rendering, and Render builds the whole markup in one StringBuilder and writes it once.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Xml.Serialization;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace SolteVex.Web.UI.WebControls
{
	[DefaultProperty("VideoWidth"),ToolboxData("<{0}:CyteNex_VideoPlay runat=server></{0}:CyteNex_VideoPlay>")]
	public class CyteNex_VideoPlay : System.Web.UI.WebControls.WebControl
	{
		bool _isShowIntro=false;
		bool _isLogined=false;
		/// <summary>
		/// These default sizes go straight to the player markup in Render unless VideoWidth or
		/// VideoHeight is set.
		/// </summary>
		int _videoWidth=600;
		int _videoHeight=400;
		String _introCssClass="";
		String _loginPage="";

		String _lbldown="点击下载";
		String _downCssClass="";

		public CyteNex_VideoPlay()
		{
			if(IsLogined)
			{
				if(this.Page!=null)
					this.Page.Response.Redirect(LoginPage);
			}
		}		

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Short-circuiting means the current user is looked up only when IsLogined is true and
			// the control sits on a page. The redirect goes to LoginPage, which is empty unless
			// set.
			if(IsLogined && this.Page!=null && !SolteVex.Site.Service.User.Current().IsLogin)
				this.Page.Response.Redirect(LoginPage);
		}

		/// <summary>
		/// 控件宽度
		/// </summary>
		[
		Category("控件属性"),
		Description("控件宽度"),
		DisplayName("控件宽度")
		]
		public override Unit Width
		{
			get
			{
				// A Width that is unset or zero falls back to 630 pixels, and Render uses it as
				// the table width.
				if(base.Width==0)
					return 630;
				else
					return base.Width;
			}
			set
			{
				base.Width=value;
			}

		}

		/// <summary>
		/// 视频宽度
		/// </summary>
		[
		DisplayName("视频宽度"),
		Category("控件属性"),
		Description("视频宽度")
		]
		public int VideoWidth
		{
			get{	return _videoWidth;		}
			set{	_videoWidth=value;		}
		}
		
		/// <summary>
		/// 视频高度
		/// </summary>
		[
		DisplayName("视频高度"),
		Category("控件属性"),
		Description("视频高度")
		]
		public int VideoHeight
		{
			get{	return _videoHeight;		}
			set{	_videoHeight=value;		}
		}

		/// <summary>
		/// 是否显示视频说明
		/// </summary>
		[
		Category("控件属性"),
		Description("是否显示视频说明"),
		DisplayName("是否显示视频说明")
		]
		public bool IsShowIntro
		{
			get{	return _isShowIntro;		}
			set{	_isShowIntro=value;			}
		}

		/// <summary>
		/// 视频说明css样式名
		/// </summary>
		[
		Description("视频说明Css样式名"),
		Category("控件属性"),
		DisplayName("视频说明css样式名")
		]
		public string IntroCssClass
		{
			get{	return _introCssClass;		}
			set{	_introCssClass=value;		}
		}

		/// <summary>
		/// 是否需要会员登录
		/// </summary>
		[
		DisplayName("是否需要会员登录"),
		Description("是否需要会员登录才能查看"),
		Category("控件属性")
		]
		public bool IsLogined
		{
			get{	return _isLogined;			}
			set{	_isLogined=value;			}
		}

		/// <summary>
		/// 会员登录页面
		/// </summary>
		[
		Category("控件属性"),
		Description("会员登录页面"),
		DisplayName("会员登录页面"),
		Editor(typeof(PublicFunction.AspxUrlEditor),typeof(UITypeEditor))
		]
		public string LoginPage
		{
			get{	return _loginPage;			}
			set{	_loginPage=value;			}
		}

		/// <summary>
		/// lbldown标签
		/// </summary>
		[
		Description("点击下载标签文字"),
		Category("控件属性"),
		DisplayName("点击下载")
		]
		public string Lbldown
		{
			get{	return _lbldown;		}
			set{	_lbldown=value;			}
		}

		/// <summary>
		/// 点击下载标签文字css样式名
		/// </summary>
		[
		Category("控件属性"),
		Description("点击下载标签文字css样式名"),
		DisplayName("点击下载css样式名")
		]	
		public string DownCssClass
		{
			get{	return _downCssClass;		}
			set{	_downCssClass=value;		}
		}

		/// <summary>
		/// Because base.Render is not called, WebControl's own outer tag and style attributes are
		/// never written; only this table appears.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			System.Text.StringBuilder videoBuilder=new System.Text.StringBuilder();

			videoBuilder.AppendLine("<table border=\"0\" width=\""+Width+"\" cellpadding=\"0\" cellspacing=\"0\">");
			
			// Player markup comes from PublicFunction.GetVideoPlayJs, which receives fixed
			// file-name text and the configured video size.
			videoBuilder.AppendLine("<tr><td>"+PublicFunction.GetVideoPlayJs("Video文件名",VideoWidth,VideoHeight)+"</td></tr>");

			// The label text and class are placed into the markup as given. With the default empty
			// DownCssClass, this writes class="".
			videoBuilder.AppendLine("<tr><td align=\"center\" class=\""+DownCssClass+"\"><a>"+Lbldown+"</a></td></tr>");
			
			// The intro row holds fixed text and appears only when IsShowIntro is true.
			if(IsShowIntro)
				videoBuilder.AppendLine("<tr><td class=\""+IntroCssClass+"\">视频说明</td></tr>");

			videoBuilder.AppendLine("</table>");

			writer.Write(videoBuilder.ToString());
		}
	}
}

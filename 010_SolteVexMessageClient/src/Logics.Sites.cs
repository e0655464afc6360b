/*
 * Site operations sent to the server through the shared message channel msgChl: one switches a
 * site's service flags on or off, one creates a site and hands back its new ID, and one fetches a
 * user's sites and rebuilds the reply as an XML string. Each operation first writes a debug log
 * line. It then takes lockObj, checks the server link with KeepConnectOK, loads a request with its
 * own message code, adds named arguments built by GetPath, and sends it with Do. The return codes
 * are shared: -3 when the link check fails, -1 when sending fails and 0 otherwise, with
 * error_description filled by the step that failed. create_site can also return -4 before it
 * touches the channel.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Data.SQLite;

using Shove._IO;
using static Shove._String;

namespace SolteVex.MessageClient
{
	/// <summary>
	/// 工作流逻辑状态机类
	/// </summary>
	public partial class Logics
	{
		/// <summary>
		/// 设置站点应用服务状态
		/// </summary>
		/// <param name="site_owner_id">站点拥有者超级用户ID</param>
		/// <param name="site_id">站点ID</param>
		/// <param name="member_on">是否开启会员系统</param>
		/// <param name="is_open_order">订单管理</param>
		/// <param name="is_open_comment">是否开启留言管理</param>
		/// <param name="is_open_page_password">是否开启页面访问密码验证</param>
		/// <param name="is_check_content">是否开启内容审核</param>
		/// <param name="is_aspx_to_html">动转静模式</param>
		/// <param name="is_open_discount">是否开启折扣系统</param>
		/// <param name="is_open_orderassistdetail">订单服务</param>
		/// <param name="is_open_shop_card_manager">是否开启储值卡管理</param>
		/// <param name="is_open_integral_set">是否开启积分系统</param>
		/// <param name="is_open_site_notify">是否开启全站公告</param>
		/// <param name="is_open_finance_manager">是否开启财务管理</param>
		/// <param name="is_open_statistical_report">是否开启统计报表</param>
		/// <param name="is_open_statistical_access_content">访客访问内容统计</param>
		/// <param name="is_open_cps">CPS系统</param>
		/// <param name="is_open_salestorage">库存管理</param>
		/// <param name="is_open_usergrouplevel">会员等级系统</param>
		/// <param name="is_open_department">是否开启部门管理功能</param>
		/// <param name="is_open_advisory">是否开启专业咨询</param>
		/// <param name="is_open_cashcoupon">现金优惠券管理</param>
		/// <param name="is_open_giftcoupon">是否开启礼券申请功能</param>
		/// <param name="is_open_instalment">是否开启支付分期功能</param>
		/// <param name="is_open_pgdiscount">是否开启阶梯折扣管理</param>
		/// <param name="is_open_messagenotify">是否开启短信提醒服务</param>
		public int set_site_services( long site_owner_id, long site_id, int member_on, int is_open_order, int is_open_comment, int is_open_page_password, int is_check_content, int is_aspx_to_html, int is_open_discount, int is_open_orderassistdetail,  int is_open_shop_card_manager, int is_open_integral_set, int is_open_site_notify, int is_open_finance_manager, int is_open_statistical_report, int is_open_statistical_access_content, int is_open_cps, int is_open_salestorage, int is_open_usergrouplevel,int is_open_department, int is_open_advisory,int is_open_cashcoupon,int is_open_giftcoupon,int is_open_instalment,int is_open_pgdiscount, int is_open_messagenotify, ref string error_description )
		{

			// Logged on every call, before any other step, so a call that fails later still leaves
			// this entry.
			new Log( "Debug" ).Write( MethodInfo.GetCurrentMethod().Name + " called!" );

			// result is never changed afterwards, so success is always reported as 0; every
			// failure leaves through one of the early returns.
			int result = 0;
	
			// The request is built across many calls on the shared msgChl and then sent, so the
			// whole sequence holds lockObj; if another thread called ReloadRequest or AddReqArg in
			// between, its arguments would be mixed into this request.
			lock ( lockObj )
			{
				// 与服务器通讯连接检查与维护
				if ( !this.KeepConnectOK( out error_description ) )
				{
					// Returning inside a lock block still releases the lock; error_description
					// holds whatever KeepConnectOK reported.
					return -3;
				}

				// 构造消息
				msgChl.ReloadRequest( "326", "0", "1" );	

				//添加参数
				msgChl.AddReqArg( GetPath( "site_owner_id" ), site_owner_id.ToString() );
				msgChl.AddReqArg( GetPath( "site_id" ), site_id.ToString() );
				// The names sent differ from the parameter names (member_on goes out as
				// member_open, and is_open_X mostly as X_open), so renaming a key here changes
				// what the server receives. Each flag is sent as its decimal text with no range
				// check: 1 becomes "1", and any other int, such as -1 or 2, is passed on as it is.
				msgChl.AddReqArg( GetPath( "member_open" ), member_on.ToString() );
				msgChl.AddReqArg( GetPath( "order_open" ), is_open_order.ToString() );
				msgChl.AddReqArg( GetPath( "comment_open" ), is_open_comment.ToString() );
				msgChl.AddReqArg( GetPath( "page_pwd_open" ), is_open_page_password.ToString() );
				msgChl.AddReqArg( GetPath( "check_content" ), is_check_content.ToString() );
				msgChl.AddReqArg( GetPath( "aspx_to_html" ), is_aspx_to_html.ToString() );
				msgChl.AddReqArg( GetPath( "discount_open" ), is_open_discount.ToString() );
				msgChl.AddReqArg( GetPath( "orderassistdetail_open" ), is_open_orderassistdetail.ToString() );
				msgChl.AddReqArg( GetPath( "shop_card_mrg_open" ), is_open_shop_card_manager.ToString() );
				msgChl.AddReqArg( GetPath( "integral_set_open" ), is_open_integral_set.ToString() );
				msgChl.AddReqArg( GetPath( "site_notify_open" ), is_open_site_notify.ToString() );
				msgChl.AddReqArg( GetPath( "finance_mrg_open" ), is_open_finance_manager.ToString() );
				msgChl.AddReqArg( GetPath( "statistical_report_open" ), is_open_statistical_report.ToString() );
				msgChl.AddReqArg( GetPath( "statistical_access_content_open" ), is_open_statistical_access_content.ToString() );
				msgChl.AddReqArg( GetPath( "cps_open" ), is_open_cps.ToString() );
				msgChl.AddReqArg( GetPath( "salestorage_open" ), is_open_salestorage.ToString() );
				msgChl.AddReqArg( GetPath( "usergrouplevel_open" ), is_open_usergrouplevel.ToString() );
				msgChl.AddReqArg( GetPath( "department_open" ), is_open_department.ToString() );
				msgChl.AddReqArg( GetPath( "advisory_open" ), is_open_advisory.ToString() );
				msgChl.AddReqArg( GetPath( "cashcoupon_open" ), is_open_cashcoupon.ToString() );
				msgChl.AddReqArg( GetPath( "giftcoupon_open" ), is_open_giftcoupon.ToString() );
				msgChl.AddReqArg( GetPath( "instalment_open" ), is_open_instalment.ToString() );
				msgChl.AddReqArg( GetPath( "pgdiscount_open" ), is_open_pgdiscount.ToString() );
				msgChl.AddReqArg( GetPath( "message_open" ), is_open_messagenotify.ToString() );

				//发送消息
				if ( !msgChl.Do( out error_description ) )
					return -1;
			}

			// Reached only after Do succeeds; nothing from the reply is read for this operation.
			return result;

		}

		/// <summary>
		/// 创建站点
		/// </summary>
		/// <param name="user_id">创建者账号</param>
		/// <param name="name">站点名称</param>
		/// <param name="site_alias">站点别名</param>
		/// <param name="description">站点描述</param>
		/// <param name="guid">站点GUID</param>
		/// <param name="company_name">公司（或单位）名称</param>
		/// <param name="trade_type_id">行业种类整数值标识</param>
		/// <param name="province_id">省份ID</param>
		/// <param name="city_id">城市ID</param>
		/// <param name="area_id">地区ID</param>
		/// <param name="domain_name">域名</param>
		/// <param name="m_domain_name">手机域名地址</param>
		/// <param name="ftp_ip">FTP IP</param>
		/// <param name="ftp_port">FTP端口号</param>
		/// <param name="ftp_username">FTP登录账号</param>
		/// <param name="ftp_password">FTP登录口令</param>
		/// <param name="ftp_path">FTP路径</param>
		/// <param name="application_id">应用模块ID</param>
		/// <param name="source">站点来源：1-易格站点(easygo)、2-云搜索引擎(cse)</param>
		/// <param name="site_id">新建站点ID</param>
		/// <param name="error_description">(输出)返回结果描述说明</param>
		/// <returns>成功与否</returns>
		public int create_site( long user_id, string name, string site_alias, string description, string guid, string company_name, int trade_type_id, int province_id, int city_id, int area_id, string domain_name, string m_domain_name, string ftp_ip, int ftp_port, string ftp_username, string ftp_password, string ftp_path, long application_id, short source, ref long site_id, ref string error_description )
		{
			// As in set_site_services, the call is logged first, so even a refused source value
			// leaves a debug entry.
			new Log( "Debug" ).Write( MethodInfo.GetCurrentMethod().Name + " called!" );

			#region 参数检查
			// Only source is checked here: the value 1 is refused with -4 before the lock or any
			// connection work, so error_description and site_id are left as the caller passed
			// them. Any other value, such as 2 or 0, is sent on to the server.
			if ( source == 1 )
			{
				return -4;
			}
			#endregion

			// Stays 0; the created site is reported through site_id, not through this value.
			int result = 0;
			// Holds the raw reply text for the new ID until it is parsed.
			string _site_id;
	
			// Holds lockObj from the connection check through reading site_id, so the reply read
			// below belongs to this request and not to another thread's.
			lock ( lockObj )
			{
				// 与服务器通讯连接检查与维护
				if ( !this.KeepConnectOK( out error_description ) )
				{
					return -3;
				}

				// 构造消息
				msgChl.ReloadRequest( "327", "0", "1" );	

				//添加参数
				msgChl.AddReqArg( GetPath( "user_id" ), user_id.ToString() );
				// String arguments are passed as given, with no null or empty check here; whatever
				// AddReqArg does with a null value decides what the server receives.
				msgChl.AddReqArg( GetPath( "name" ), name );
				msgChl.AddReqArg( GetPath( "site_alias" ), site_alias );
				msgChl.AddReqArg( GetPath( "description" ), description );
				msgChl.AddReqArg( GetPath( "guid" ), guid );
				msgChl.AddReqArg( GetPath( "company_name" ), company_name );
				msgChl.AddReqArg( GetPath( "trade_type_id" ), trade_type_id.ToString() );
				msgChl.AddReqArg( GetPath( "province_id" ), province_id.ToString() );
				msgChl.AddReqArg( GetPath( "city_id" ), city_id.ToString() );
				msgChl.AddReqArg( GetPath( "area_id" ), area_id.ToString() );
				msgChl.AddReqArg( GetPath( "domain_name" ), domain_name );
				msgChl.AddReqArg( GetPath( "m_domain_name" ), m_domain_name );
				msgChl.AddReqArg( GetPath( "ftp_ip" ), ftp_ip );
				msgChl.AddReqArg( GetPath( "ftp_port" ), ftp_port.ToString() );
				msgChl.AddReqArg( GetPath( "ftp_username" ), ftp_username );
				msgChl.AddReqArg( GetPath( "ftp_password" ), ftp_password );
				msgChl.AddReqArg( GetPath( "ftp_path" ), ftp_path );
				msgChl.AddReqArg( GetPath( "app_id" ), application_id.ToString() );
				msgChl.AddReqArg( GetPath( "source" ), source.ToString() );

				//发送消息
				if ( !msgChl.Do( out error_description ) )
					return -1;

				// The new ID is read from the message/data/site_id node while the lock is still
				// held, because the reply lives on the shared msgChl and the next caller's
				// exchange could replace it.
				_site_id = msgChl.GetReplyArg( GetPath( "message", "data", "site_id" ) );

				// The bool from TryParse is ignored: if the text is empty, missing or not a
				// number, site_id is set to 0 and the method still returns 0. So a return of 0
				// with a site_id of 0 is how an unreadable ID shows. On the -3 and -1 paths
				// site_id keeps its incoming value.
				long.TryParse( _site_id, out site_id );
			}

			return result;

		}

		/// <summary>
		/// 获取站点列表
		/// </summary>
		/// <param name="user_id">管理帐号ID</param>
		/// <param name="data_version">本地数据最新版本号（时间戳）</param>
		/// <param name="xml_result">(输出)XML格式结果</param>
		/// <param name="error_description">(输出)返回结果描述说明</param>
		public int get_all_sites( long user_id, long data_version, ref string xml_result, ref string error_description )
		{

			new Log( "Debug" ).Write( MethodInfo.GetCurrentMethod().Name + " called!" );

			/* 完成对引擎后端消息通讯与数据交换 <<Start */
			lock ( lockObj )
			{
				// 与服务器通讯连接检查与维护
				if ( !this.KeepConnectOK( out error_description ) )
				{
					// On this early return xml_result is left exactly as it was passed in; the -1
					// return below is also taken before anything is appended.
					return -3;
				}

				// 获取站点全部信息
				msgChl.ReloadRequest( "302", "0", "1" );

				// 添加参数
				msgChl.AddReqArg( GetPath( "user_id" ), user_id.ToString() ); // 管理员帐号ID

				// 获取“本地数据最新版本号”日期时间值
				DateTime _data_ver = GetLocalTime( data_version );

				// data_version is turned into a DateTime by GetLocalTime and sent as text with a
				// 24-hour clock and no zone or fractions, so half past two in the afternoon goes
				// out as 14:30:00 and any sub-second part is dropped.
				msgChl.AddReqArg( GetPath( "data_ver" ), _data_ver.ToString( "yyyy-MM-dd HH:mm:ss" ) ); // 使用标准ISO时间格式进行字符串交换

				//发送消息
				if ( !msgChl.Do( out error_description ) )
					return -1;

				// 形成返回XML
				xml_result += "<get_all_sites>";
				// 读取记录数
				int _rec_count = msgChl.msgReply.GetChildNodeCount( GetPath( "message", "data", "site" ) + "s" );

				// xml_result is appended to rather than assigned, so any text the caller passed in
				// stays in front of the get_all_sites root. The row count comes from the children
				// of the list node, whose path is the site path with "s" added. Each row is
				// addressed by index: for _row 3 the path is that list path, "/", GetPath("site"),
				// "3" and a trailing "/", and each field's GetPath name is appended to it. A count
				// of 0 skips the loop.
				for ( int _row = 0; _row < _rec_count; _row++ )
				{
					// 节点Path
					string _node = GetPath( "message", "data", "site" ) + "s/" + GetPath( "site" ) + _row + "/";

					// Each site becomes one v_sites element. Every reply value goes through
					// XmlText before it is placed between tags; GetReplyArg has already escaped it,
					// so characters such as < or & in a name cannot break the document. m_expire, m_on and m_style are fixed
					// literals rather than reply values, so callers always see the same three
					// values whatever the server holds. data_version goes through GetTimeStamp
					// instead of XmlText, so it is written in timestamp form rather than as the
					// server's text.
					xml_result +=
						"<v_sites>" +
							"<id>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "id" ) ) ) + "</id>" +
							"<name>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "name" ) ) ) + "</name>" +
							"<site_alias>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "site_alias" ) ) ) + "</site_alias>" +
							"<description>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "description" ) ) ) + "</description>" +
							"<guid>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "guid" ) ) ) + "</guid>" +
							"<create_time>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "create_time" ) ) ) + "</create_time>" +
							"<company_name>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "company_name" ) ) ) + "</company_name>" +
							"<trade_type_id>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "trade_type_id" ) ) ) + "</trade_type_id>" +
							"<province_id>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "province_id" ) ) ) + "</province_id>" +
							"<city_id>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "city_id" ) ) ) + "</city_id>" +
							"<area_id>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "area_id" ) ) ) + "</area_id>" +
							"<domain_name>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "domain_name" ) ) ) + "</domain_name>" +
							"<ftp_ip>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "ftp_ip" ) ) ) + "</ftp_ip>" +
							"<ftp_port>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "ftp_port" ) ) ) + "</ftp_port>" +
							"<ftp_username>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "ftp_username" ) ) ) + "</ftp_username>" +
							"<ftp_password>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "ftp_password" ) ) ) + "</ftp_password>" +
							"<ftp_path>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "ftp_path" ) ) ) + "</ftp_path>" +
							"<m_state>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "m_state" ) ) ) + "</m_state>" +
							"<m_domain_name>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "m_domain_name" ) ) ) + "</m_domain_name>" +
							"<m_style_range>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "m_style_range" ) ) ) + "</m_style_range>" +
							"<m_expire>1990-09-17 0:00:00</m_expire>" +
							"<m_on>0</m_on>" +
							"<m_style>-1</m_style>" +
							"<is_deleted>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "is_deleted" ) ) ) + "</is_deleted>" +
							"<creater_id>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "creater_id" ) ) ) + "</creater_id>" +
							"<creater_soft_owner_id>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "creater_soft_owner_id" ) ) ) + "</creater_soft_owner_id>" +
							"<creater_soft_user_id>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "creater_soft_user_id" ) ) ) + "</creater_soft_user_id>" +
							"<creater_site_owner_id>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "creater_site_owner_id" ) ) ) + "</creater_site_owner_id>" +
							"<owner_id>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "owner_id" ) ) ) + "</owner_id>" +
							"<builder_version>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "builder_ver" ) ) ) + "</builder_version>" +
							"<owner_soft_owner_id>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "owner_soft_owner_id" ) ) ) + "</owner_soft_owner_id>" +
							"<owner_soft_user_id>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "owner_soft_user_id" ) ) ) + "</owner_soft_user_id>" +
							"<owner_site_owner_id>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "owner_site_owner_id" ) ) ) + "</owner_site_owner_id>" +
							"<telephone>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "telephone" ) ) ) + "</telephone>" +
							"<fax>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "fax" ) ) ) + "</fax>" +
							"<postcode>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "postcode" ) ) ) + "</postcode>" +
							"<icp_number>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "icp_number" ) ) ) + "</icp_number>" +
							"<manager_name>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "manager_name" ) ) ) + "</manager_name>" +
							"<manager_sex>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "manager_sex" ) ) ) + "</manager_sex>" +
							"<manager_eims_id>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "manager_eims_id" ) ) ) + "</manager_eims_id>" +
							"<manager_mobile>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "manager_mobile" ) ) ) + "</manager_mobile>" +
							"<manager_phone>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "manager_phone" ) ) ) + "</manager_phone>" +
							"<manager_fax>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "manager_fax" ) ) ) + "</manager_fax>" +
							"<manager_home_address>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "manager_home_addr" ) ) ) + "</manager_home_address>" +
							"<manager_post_code>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "manager_post_code" ) ) ) + "</manager_post_code>" +
							"<manager_email>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "manager_email" ) ) ) + "</manager_email>" +
							"<data_version>" + GetTimeStamp( msgChl.GetReplyArg( _node + GetPath( "data_ver" ) ) ) + "</data_version>" +
							"<application_id>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "app_id" ) ) ) + "</application_id>" +
							"<status>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "status" ) ) ) + "</status>" +
							"<is_show_on_desk>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "is_show_on_desk" ) ) ) + "</is_show_on_desk>" +
							"<count_password>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "count_password" ) ) ) + "</count_password>" +
							"<source>" + XmlText( msgChl.GetReplyArg( _node + GetPath( "source" ) ) ) + "</source>" +
						"</v_sites>";
				}

				// The closing tag is added even when no rows were found, so after a successful
				// send the caller gets a matching pair of root tags, and with no sites nothing
				// sits between them.
				xml_result += "</get_all_sites>";
			}
			/* 完成对引擎后端消息通讯与数据交换 >>End */

			return 0;
		}

		/// <summary>
		/// Reply text for embedding as XML element content.
		/// </summary>
		private static string XmlText( string value )
		{
			// GetReplyArg's text comes escaped from mcXmlReader.GetNodeValue (A&B <x> is
			// A&amp;B &lt;x&gt;), so it is placed as it is: escaping it again made the sites'
			// company name A&amp;B in the desktop's t_sites.
			return value;
		}

		
	}
}

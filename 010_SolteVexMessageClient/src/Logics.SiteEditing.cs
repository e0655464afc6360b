/*
 * Sends site-editing commands to a remote service over the shared msgChl channel, with one public
 * method per command. Each method logs its own name. The methods that send a request then take
 * lockObj, check the link with KeepConnectOK, open the request with ReloadRequest, add each
 * argument under the path GetPath returns for a field name, and send it with Do. They return 0 on
 * success, -3 when the connection check fails and -1 when Do fails, and error_description is
 * overwritten by whichever call fails. Every argument travels as a string, so numeric values pass
 * through ToString first.
 */
#region using

using System.Web;
using System.Web.Security;
using System.Xml.XPath;
using System.Data.SqlClient;
using System.Diagnostics;
using Shove;
using Shove._IO;
using static Shove._Convert;
using Shove._Security;
using System.Reflection;


#endregion

namespace SolteVex.MessageClient
{
	public partial class Logics
	{
		/// <summary>
		/// Updates a site in two separate requests: the first carries the profile fields (name,
		/// alias, description, company and region ids), and the second carries the domains and FTP
		/// settings. The lock is released between them, so another caller may send on msgChl in
		/// between. A -1 or -3 from the second step is returned after the first request has already
		/// gone through.
		/// </summary>
		public int edit_site_infomation(long operator_id, long site_id, string name, string site_alias, string description, string company_name, int trade_type_id, int province_id, int city_id, int area_id, string domain_name, string m_domain_name, string ftp_ip, int ftp_port, string ftp_username, string ftp_password, string ftp_path, ref string error_description)
		{
			// The logged name comes from reflection at run time, so renaming the method changes
			// the logged text.
			new Shove._IO.Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");

			const int RETURN_INT = 0;

			lock (lockObj)
			{
				// The connection check sits inside the lock so that it and the request built after
				// it see the same channel state, with no other thread in between.
				if (!KeepConnectOK(out error_description))
				{
					return -3;				// 连接失败
				}

				msgChl.ReloadRequest("310", "0", "1");
				msgChl.AddReqArg(this.GetPath("user_id"), operator_id.ToString());
				msgChl.AddReqArg(this.GetPath("site_id"), site_id.ToString());
				msgChl.AddReqArg(this.GetPath("name"), name);
				msgChl.AddReqArg(this.GetPath("site_alias"), site_alias);
				// The description is sent under the field name desc, not description.
				msgChl.AddReqArg(this.GetPath("desc"), description);
				msgChl.AddReqArg(this.GetPath("company_name"), company_name);
				msgChl.AddReqArg(this.GetPath("trade_type_id"), trade_type_id.ToString());
				msgChl.AddReqArg(this.GetPath("province_id"), province_id.ToString());
				msgChl.AddReqArg(this.GetPath("city_id"), city_id.ToString());
				msgChl.AddReqArg(this.GetPath("area_id"), area_id.ToString());

				// Do sends the request assembled above. ReloadRequest, AddReqArg and Do all stay
				// in one lock so another thread's AddReqArg calls cannot mix into this request.
				if (!msgChl.Do(out error_description))
				{
					return -1;
				}
			}

			lock (lockObj)
			{
				if (!KeepConnectOK(out error_description))
				{
					return -3;				// 连接失败
				}

				msgChl.ReloadRequest("301", "0", "1");
				msgChl.AddReqArg(this.GetPath("user_id"), operator_id.ToString());
				msgChl.AddReqArg(this.GetPath("site_id"), site_id.ToString());
				msgChl.AddReqArg(this.GetPath("domain_name"), domain_name);
				// This second request also sends m_domain_name, which edit_site_ftp_infomation_ftp
				// leaves out.
				msgChl.AddReqArg(this.GetPath("m_domain_name"), m_domain_name);
				msgChl.AddReqArg(this.GetPath("ftp_ip"), ftp_ip);
				// A port of 21 is sent as the text "21"; no range check happens before sending.
				msgChl.AddReqArg(this.GetPath("ftp_port"), ftp_port.ToString());
				msgChl.AddReqArg(this.GetPath("ftp_username"), ftp_username);
				msgChl.AddReqArg(this.GetPath("ftp_password"), ftp_password);
				msgChl.AddReqArg(this.GetPath("ftp_path"), ftp_path);

				if (!msgChl.Do(out error_description))
				{
					return -1;
				}
			}

			return RETURN_INT;
		}

		public int _____edit_site_ftp_infomation(long operator_id, long site_id, string domain_name, string ftp_ip, int ftp_port, string ftp_username, string ftp_password, string ftp_path, ref string error_description)
		{
			new Shove._IO.Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");

			error_description = "该功能暂未开启";
			return -1;
		}

		/// <summary>
		/// 编辑站点的FTP信息
		/// </summary>
		public int edit_site_ftp_infomation_ftp(long operator_id, long site_id, string domain_name, string ftp_ip, int ftp_port, string ftp_username, string ftp_password, string ftp_path, ref string error_description)
		{
			new Shove._IO.Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");

			const int RETURN_INT = 0;

			lock (lockObj)
			{
				if (!KeepConnectOK(out error_description))
				{
					return -3;				// 连接失败
				}

				// Builds the same request as the second step of edit_site_infomation, except that
				// m_domain_name is not sent.
				msgChl.ReloadRequest("301", "0", "1");
				msgChl.AddReqArg(this.GetPath("user_id"), operator_id.ToString());
				msgChl.AddReqArg(this.GetPath("site_id"), site_id.ToString());
				msgChl.AddReqArg(this.GetPath("domain_name"), domain_name);
				msgChl.AddReqArg(this.GetPath("ftp_ip"), ftp_ip);
				msgChl.AddReqArg(this.GetPath("ftp_port"), ftp_port.ToString());
				msgChl.AddReqArg(this.GetPath("ftp_username"), ftp_username);
				msgChl.AddReqArg(this.GetPath("ftp_password"), ftp_password);
				msgChl.AddReqArg(this.GetPath("ftp_path"), ftp_path);

				if (!msgChl.Do(out error_description))
				{
					return -1;
				}
			}

			return RETURN_INT;
		}

		/// <summary>
		/// Removes a site with a single request.
		/// </summary>
		public int delete_site(long operator_id, long site_id, ref string error_description)
		{
			new Shove._IO.Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");

			const int RETURN_INT = 0;

			lock (lockObj)
			{
				if (!KeepConnectOK(out error_description))
				{
					return -3;				// 连接失败
				}

				msgChl.ReloadRequest("309", "0", "1");
				// operator_id is sent under the field name soft_owner_id, not operator_id.
				msgChl.AddReqArg(this.GetPath("soft_owner_id"), operator_id.ToString());
				msgChl.AddReqArg(this.GetPath("site_id"), site_id.ToString());

				if (!msgChl.Do(out error_description))
				{
					return -1;
				}
			}

			return RETURN_INT;
		}

		/// <summary>
		/// 试用手机站
		/// </summary>
		public int try_mobilesite(long site_owner_id, long site_id, string m_domain_name, string m_style_range, short years, ref string error_description)
		{
			new Shove._IO.Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");

			const int RETURN_INT = 0;

			lock (lockObj)
			{
				if (!KeepConnectOK(out error_description))
				{
					return -3;				// 连接失败
				}

				msgChl.ReloadRequest("324", "0", "1");
				msgChl.AddReqArg(this.GetPath("site_owner_id"), site_owner_id.ToString());
				msgChl.AddReqArg(this.GetPath("site_id"), site_id.ToString());
				// m_domain_name goes under the field name m_domain. years, a short, is sent as its
				// decimal text, so 2 becomes "2".
				msgChl.AddReqArg(this.GetPath("m_domain"), m_domain_name);
				msgChl.AddReqArg(this.GetPath("m_style_range"), m_style_range);
				msgChl.AddReqArg(this.GetPath("years"), years.ToString());

				if (!msgChl.Do(out error_description))
				{
					return -1;
				}
			}

			return RETURN_INT;
		}

		/// <summary>
		/// 设置手机站开关状态
		/// </summary>
		public int set_mobilesite_on_off(long site_owner_id, long site_id, short m_on, short m_style, ref string error_description)
		{
			new Shove._IO.Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");

			const int RETURN_INT = 0;

			lock (lockObj)
			{
				if (!KeepConnectOK(out error_description))
				{
					return -3;				// 连接失败
				}

				msgChl.ReloadRequest("325", "0", "1");
				// site_owner_id is sent under soft_owner_id here, whereas try_mobilesite sends the
				// same value under site_owner_id.
				msgChl.AddReqArg(this.GetPath("soft_owner_id"), site_owner_id.ToString());
				msgChl.AddReqArg(this.GetPath("site_id"), site_id.ToString());
				// m_on and m_style are shorts sent as their decimal text, for example 1 becomes
				// "1".
				msgChl.AddReqArg(this.GetPath("m_on"), m_on.ToString());
				msgChl.AddReqArg(this.GetPath("m_style"), m_style.ToString());

				if (!msgChl.Do(out error_description))
				{
					return -1;
				}
			}

			return RETURN_INT;
		}

		/// <summary>
		/// 升级网站的建站工具
		/// </summary>
		public int set_site_builder_version(long site_owner_id, long site_id, string builder_version, ref string error_description)
		{
			new Shove._IO.Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");

			const int RETURN_INT = 0;

			lock (lockObj)
			{
				if (!KeepConnectOK(out error_description))
				{
					return -3;				// 连接失败
				}

				msgChl.ReloadRequest("311", "0", "1");
				// The owner id goes under the field name owner_id in this request.
				msgChl.AddReqArg(this.GetPath("owner_id"), site_owner_id.ToString());
				msgChl.AddReqArg(this.GetPath("site_id"), site_id.ToString());
				// builder_version is passed through exactly as given, with no check of its format
				// before sending.
				msgChl.AddReqArg(this.GetPath("builder_ver"), builder_version);

				if (!msgChl.Do(out error_description))
				{
					return -1;
				}
			}

			return RETURN_INT;
		}
	}
}

/*
 * Resolves one requested page into the set of paths used for its static HTML copy. The request
 * constructor maps the raw URL to aspx or html absolute paths and pulls TypeId, Id and other
 * numeric query values from it. It then fills the navigation id and special name through
 * EimsToHtml.GetPageProperty and reads save directories and file names from the navigation, type
 * and content tables. From these it composes RelativelyEimsHtml. The DataTable constructor instead
 * rebuilds the object from the first stored row. Ids hold m_DefaultLong (-2) when they are not
 * set, and most derived properties branch on that value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Shove;
using Shove.DatabaseFactory;
using System.Web;

namespace SolteVex.Ajax
{
	/// <summary>
	/// EimsToHtml静态页面地址管理类
	/// </summary>
	public class EimsToHtmlAddressManage
	{
		#region 私有方法
		/// <summary>
		/// 校验是否为短格式
		/// </summary>
		private bool CheckIsShort(string checkTempAutoHtm)
		{
			// Lowercasing makes the later "typeid=" and "fid=" searches case-insensitive.
			// Splitting on '&' counts query parameters: "index.aspx?typeid=970" gives 1 part and
			// is short, and so is "index.aspx?typeid=970&fid=10032" with 2 parts.
			// "index.aspx?typeid=970&page=2" returns false.
			checkTempAutoHtm = checkTempAutoHtm.ToLower();
			int checkIndex = checkTempAutoHtm.Split('&').Length;
			// A URL with no query string at all counts as short.
			if (checkTempAutoHtm.EndsWith(".aspx", StringComparison.OrdinalIgnoreCase)) //（你主页).aspx短格式
			{
				return true;
			}
			else if (checkTempAutoHtm.IndexOf("typeid=") > 0)  //(wap.aspx)&TypeId=11&FId=33
			{
				if (checkIndex == 1)
				{
					return true;
				}
				else if (checkIndex == 2) //index.aspx?TypeId=970和index.aspx?TypeId=970&FId=10032
				{
					// With exactly two parts, the second must be an fid parameter to count as
					// short; any other second parameter falls through to false.
					if (checkTempAutoHtm.IndexOf("fid=") > 0)
					{
						return true;
					}
				}
			}
			return false;
		}
		#endregion

		#region 属性
		/// <summary>
		/// 绝对自动生成静态页面路径
		/// </summary>
		public string AbsoluteAutoHtml
		{
			get { return absoluteAutoHtml; }
			private set { absoluteAutoHtml = value; }
		}
		/// <summary>
		/// 相对自动生成静态页面路径
		/// </summary>
		public string RelativelyAutoHtml
		{
			get
			{
				// TrimStart with "../" strips every leading '.' and '/' character, so
				// "/news/a.html" and "../news/a.html" both become "/news/a.html".
				string relativelyAutoHtml = string.Format("/{0}", RelativelyEimsHtml.TrimStart("../".ToCharArray()));
                if (relativelyAutoHtml !="/index.html")
                {
                    // The directory-style rewrite applies only when the type id or the content id
                    // is still -2. A page that has both ids keeps its .html form.
                    if (HtmlTypeId == EimsToHtmlAddressManage.m_DefaultLong || HtmlContentId == EimsToHtmlAddressManage.m_DefaultLong)
                    {
                        relativelyAutoHtml = relativelyAutoHtml.Replace(".html", "");
                        string dir = "";
                        int index = 0;
                        if (!string.IsNullOrEmpty(relativelyAutoHtml))//wap.html  wap-6.html wap-nav-6.html
                        {
                            // SplitString fills dir and index by ref from the extension-less path.
                            // When the path is empty, dir stays "" and index stays 0.
                            EimsToHtml.SplitString(relativelyAutoHtml, ref dir, ref index);
                        }
                        // The index is decremented before it is used. An index of 1 becomes 0 and
                        // yields "dir/0/" for a non-short aspx, while an index of 0 becomes -1 and
                        // falls to the plain "dir/" branch.
                        index -= 1;
                        if (index >= 0)
                        {
                            // Short aspx URLs drop the index segment, so they map to "dir/" even
                            // when an index exists.
                            if (CheckIsShort(this.RelativelyAspx)) //（你主页).aspx短格式
                            {
                                relativelyAutoHtml = string.Format("{0}/", dir, index);
                            }
                            else
                            {
                                relativelyAutoHtml = string.Format("{0}/{1}/", dir, index);
                            }
                        }
                        else
                        {
                            relativelyAutoHtml = string.Format("{0}/", dir, index);
                        }
                        // Collapses the double slash produced when dir already ends with '/' or is
                        // empty.
                        relativelyAutoHtml = relativelyAutoHtml.Replace("//", "/");
                    }
                }
				return relativelyAutoHtml;
			}
		}
		/// <summary>
		/// 原参数传参
		/// </summary>
		public string ParameterSearch
		{
			get { return parameterSearch; }
			set { parameterSearch = value; }
		}
		private EimsToHtml eims = new EimsToHtml();
		/// <summary>
		/// 特殊页面输出名称
		/// </summary>
		private string IsDefaultPage { get { return isDefaultPage; } set { isDefaultPage = value; } }

		/// <summary>
		/// 表Id
		/// </summary>
		public long TableId { get { return tableId; } set { tableId = value; } }
		/// <summary>
		/// 相关导航Id
		/// </summary>
		public long HtmlNavigateId { get { return htmlNavigateId; } private set { htmlNavigateId = value; } }
		/// <summary>
		/// 保存路径
		/// </summary>
		public string NavigatePath { get { return navigatePath; } set { navigatePath = value; } }
		/// <summary>
		/// 导航详细HTML文件名
		/// </summary>
		public string NavigateFileName { get { return navigateFileName; } private set { navigateFileName = value; } }
		/// <summary>
		/// 栏目Id
		/// </summary>
		public long HtmlTypeId { get { return htmlTypeId; } private set { htmlTypeId = value; } }
		/// <summary>
		/// 保存路径
		/// </summary>
		public string TypePath
		{
			get
			{
				// Leading backslashes are trimmed first, then leading slashes, and any remaining
				// backslashes become '/'. "\\news\\sports" reads as "news/sports".
				string a = typePath.TrimStart('\\');
				string b = a.TrimStart('/');
				if (b != "")
				{
					b = b.Replace("\\", "/");
				}
				return b;
			}
			set { typePath = value; }
		}
		/// <summary>
		/// 栏目详细HTML文件名
		/// </summary>
		public string TypeFileName { get { return typeFileName; } private set { typeFileName = value; } }
		/// <summary>
		/// 栏目表名
		/// </summary>
		public string TypeTableName { get { return typeTableName; } private set { typeTableName = value; } }
		/// <summary>
		/// 内容Id
		/// </summary>
		public long HtmlContentId { get { return htmlContentId; } private set { htmlContentId = value; } }
		/// <summary>
		/// 保存路径
		/// </summary>
		public string ContentPath { get { return contentPath; } set { contentPath = value; } }
		/// <summary>
		/// 内容表名
		/// </summary>
		public string ContentTableName { get { return contentTableName; } private set { contentTableName = value; } }
		/// <summary>
		/// 内容详细HTML文件名
		/// </summary>
		public string ContentFileName { get { return contentFileName; } private set { contentFileName = value; } }
		/// <summary>
		/// 动态页变化的页码值
		/// </summary>
		public string ChangePageNumber { get { return changePageNumber; } private set { changePageNumber = value; } }
		/// <summary>
		/// 绝对aspx地址
		/// </summary>
		public string AbsoluteAspx { get { return absoluteAspx; } private set { absoluteAspx = value; } }
		/// <summary>
		/// 相对aspx地址
		/// </summary>
		public string RelativelyAspx
		{
			get
			{
				// Only the getter collapses "//". The stored value keeps what was assigned, and
				// the request constructor uses the getter's form when it builds AbsoluteAspx.
				return relativelyAspx.Replace("//", "/");
			}
			set { relativelyAspx = value; }
		}
		/// <summary>
		/// 绝对HTML地址(静态生成地址)
		/// </summary>
		public string AbsoluteHtml { get { return absoluteHtml; } private set { absoluteHtml = value; } }
		/// <summary>
		/// 相对HTML地址（静态生成地址）
		/// </summary>
		public string RelativelyHtml
		{
			get { return relativelyHtml; }
			set { relativelyHtml = value; }
		}
		/// <summary>
		/// 绝对EimsHTML工具生成地址
		/// </summary>
		public string AbsoluteEimsHtml
		{
			get { return absoluteEimsHtml; }
			private set { absoluteEimsHtml = value; }
		}
		/// <summary>
		/// 绝对EimsHTML.o生成地址
		/// </summary>
		public string AbsoluteEimsHtmlo
		{
			get
			{
				// Appends ".o" to the absolute generated path, giving the path of a companion file
				// next to the generated page.
				return AbsoluteEimsHtml + ".o";
			}
		}
		/// <summary>
		/// 相对EimsHTML工具生成地址
		/// </summary>
		public string RelativelyEimsHtml
		{
			get
			{
				// Forces a leading '/' and reads index0.html and index1.html as index.html, so
				// first-page variants share one file name.
				if (!relativelyEimsHtml.StartsWith("/"))
				{
					return string.Format("/{0}", relativelyEimsHtml).Replace("index0.html", "index.html").Replace("index1.html", "index.html");
				}
				return relativelyEimsHtml.Replace("index0.html", "index.html").Replace("index1.html", "index.html");
			}
			set
			{
                // Every space is removed before the value is stored.
                relativelyEimsHtml = value.Replace(" ", "");                       /*去除空格，避免出问题*/
				// Setting this property also recomputes AbsoluteEimsHtml from AppConfig.SiteRoot
				// and the normalized getter value, so the two stay paired. Writing the public
				// field relativelyEimsHtml directly skips this step.
				AbsoluteEimsHtml = EimsToHtml.UrlCombine(AppConfig.SiteRoot, RelativelyEimsHtml);
			}
		}
		/// <summary>
		/// 已载入次数
		/// </summary>
		public long LoadedCount
		{
			get { return loadedCount; }
			set { loadedCount = value; }
		}
		/// <summary>
		/// 是否检测了参数状态
		/// </summary>
		private bool IsUrlParameter
		{
			get { return isUrlParameter; }
			set { isUrlParameter = value; }
		}
		/// <summary>
		/// 是否以值工具为主
		/// </summary>
		public bool IsAspxToHtml
		{
			get
			{
				// Returns true only when a navigation id was found and the flag was set, either
				// from T_Navigates or from the stored row.
				if (HtmlNavigateId == EimsToHtmlAddressManage.m_DefaultLong || this.isAspxToHtml == false) //导航不生效，或非以静态页面为主的页面
				{
					return false;
				}
				return true;
			}
			set { this.isAspxToHtml = value; }
		}
		public bool IsCreateHtmlError
		{
			get { return isCreateHtmlError; }
			set { isCreateHtmlError = value; }
		}
		/// <summary>
		/// 是否自动更新静态页面
		/// </summary>
		public bool IsAutoCreateHtml
		{
			get
			{
				return isAutoCreateHtml;
			}
			set
			{
				isAutoCreateHtml = value;
			}
		}

		/// <summary>
		///  自动生成HTML进程过程中的停留毫秒数
		/// </summary>
		public int SleepMillisecond
		{
			get
			{
				return sleepMillisecond;
			}
			set
			{
				sleepMillisecond = value;
			}
		}
		/// <summary>
		/// 是否从数据库中重构入对象
		/// </summary>
		private bool IsFromDataBase
		{
			get { return isFromDataBase; }
			set { isFromDataBase = value; }
		}
		/// <summary>
		/// 原aspx页面是否服务器中存在
		/// </summary>
		public bool ExistsAspxFile
		{
			get
			{
				if (this.AbsoluteAspx.Trim() == "")
				{
					return false;
				}
				// Any query string is cut off at '?' so that File.Exists checks only the physical
				// file path.
				return System.IO.File.Exists(this.AbsoluteAspx.Split('?')[0]);
			}
		}
		/// <summary>
		/// 是否已经生成了自动生成（EimsToHtml.aspx）的静态页面
		/// </summary>
		public bool ExistsEimsHtmlFile
		{
			get
			{
				if (this.AbsoluteEimsHtml.Trim() == "")
				{
					return false;
				}
				return System.IO.File.Exists(this.AbsoluteEimsHtml);
			}
		}
		/// <summary>
		/// 页面是否相关的静态页有所更新，如是则生成静态页
		/// 为了提高真实访问的速度特加以下属性
		/// </summary>
		public bool IsReCreateEimsHtml
		{
			get
			{
				// Only the DataTable constructor assigns this, so it stays false for objects built
				// from a request.
				return isReCreateEimsHtml;
			}
		}
		#endregion

		#region 方法
		/// <summary>
		/// Does nothing when the path or the raw URL is null or empty, which leaves every field at
		/// its default and every id at -2. It calls HttpContext.Current, so it must run inside a
		/// web request.
		/// </summary>
		public EimsToHtmlAddressManage(string reqPath, string reqRawUrl, Factory factory)
		{
			if (!string.IsNullOrEmpty(reqPath) && !string.IsNullOrEmpty(reqRawUrl))
			{
                IsFromDataBase = false;
                // MapPath turns the virtual request path into a disk path. Its extension decides
                // whether the page is treated as aspx or as plain html.
                string absolutePath = HttpContext.Current.Server.MapPath(reqPath);
				ChangePageNumber = "";//获取页面变化ID值及“TypeId”、"id"后的变化ID
				if (Path.GetExtension(absolutePath).Equals(".aspx", StringComparison.OrdinalIgnoreCase))
				{
					RelativelyAspx = reqRawUrl;
					AbsoluteAspx = EimsToHtml.UrlCombine(AppConfig.SiteRoot, RelativelyAspx.TrimStart('/').TrimStart('\\'));
					// Splitting on '?', '&' and '=' puts the path at index 0 and the key/value
					// pairs after it. "/list.aspx?TypeId=5&page=3" gives [path, TypeId, 5, page,
					// 3], so values sit at even indexes.
					string[] searchStrings = AbsoluteAspx.Split('?', '&', '=');
					for (int i = 0; i < searchStrings.Length; i++)
					{
						// Each even-index value whose key is neither TypeId nor Id counts as a
						// page-number part. Values that do not parse as a number give -2 and are
						// skipped, and so does a literal -2.
						if (i > 0 && i % 2 == 0
                                && !searchStrings[i - 1].Equals("TypeId", StringComparison.OrdinalIgnoreCase)
							&& !searchStrings[i - 1].Equals("Id", StringComparison.OrdinalIgnoreCase))
						{
							long tempId = _Convert.StrToLong(searchStrings[i].ToString(), EimsToHtmlAddressManage.m_DefaultLong);
							if (tempId != EimsToHtmlAddressManage.m_DefaultLong)
							{
								// Each numeric value is appended with a "10" prefix. page=3 gives
								// "103", and page=3&size=20 gives "1031020".
								ChangePageNumber = string.Format("{0}10{1}", ChangePageNumber, tempId.ToString());//页面中的页码参数使用统一的格式标识(10+页码)匹配为"*-10-*",添加10是为了匹配正确
							}
						}
						// The i + 1 bound keeps a trailing "TypeId" with no value from reading
						// past the array. With a repeated key, the last occurrence wins.
						if (searchStrings[i].Equals("TypeId", StringComparison.OrdinalIgnoreCase) && i + 1 < searchStrings.Length) //解决page_name_t_navigates-1.htm与page_name_t_types_666_682.html匹配问题
						{
							HtmlTypeId = _Convert.StrToLong(searchStrings[i + 1].ToString(), EimsToHtmlAddressManage.m_DefaultLong);
						}
						if (searchStrings[i].Equals("Id", StringComparison.OrdinalIgnoreCase) && i + 1 < searchStrings.Length)
						{
							HtmlContentId = _Convert.StrToLong(searchStrings[i + 1].ToString(), EimsToHtmlAddressManage.m_DefaultLong);
						}
					}
				}
				else
				{
					RelativelyHtml = reqRawUrl;
					AbsoluteHtml = EimsToHtml.UrlCombine(AppConfig.SiteRoot, RelativelyHtml);
				}
				//取得相关导航
                eims.GetPageProperty(absolutePath, ref htmlNavigateId, ref isDefaultPage);
				// The order matters here. GetPageProperty has just filled htmlNavigateId and
				// isDefaultPage, and GetNavigateDirectory needs that id plus the type and content
				// ids parsed above. GetNavigateDirectory also sets the type and content paths and
				// names that GetRelativelyEimsHtml reads.
				NavigatePath = GetNavigateDirectory(factory);
				IsAutoCreateHtml = IsAutoCreateHtmlCheck(factory);
				SleepMillisecond = SleepMillisecondCheck(factory);
				// Assigning through the property also sets AbsoluteEimsHtml.
				RelativelyEimsHtml = GetRelativelyEimsHtml();
			}
		}

		/// <summary>
		/// Builds the site-relative generated path from fields that the constructor has already
		/// filled, without further database reads.
		/// </summary>
		private string GetRelativelyEimsHtml()
		{
			// A special page name from GetPageProperty overrides everything and is returned as-is,
			// with no ".html" added and no page number. The RelativelyEimsHtml getter still adds
			// the leading '/'.
			if (IsDefaultPage != null && IsDefaultPage.Trim() != "") //数据库字段
			{
				return this.IsDefaultPage;
			}
			string temp = "";
			// Priority runs content, then type, then navigation. The most specific id that is not
			// -2 decides the path.
			if (HtmlContentId != EimsToHtmlAddressManage.m_DefaultLong)
			{
				temp = EimsToHtml.UrlCombine(this.NavigatePath, this.TypePath);
				temp = EimsToHtml.UrlCombine(temp, this.ContentPath);
				temp = EimsToHtml.UrlCombine(temp, this.ContentFileName);
			}
			else if (HtmlTypeId != EimsToHtmlAddressManage.m_DefaultLong)
			{
				temp = EimsToHtml.UrlCombine(this.NavigatePath, this.TypePath);
				// Without a stored type file name, the name falls back to the type path plus the
				// type id. TypePath "sports" with id 5 gives "sports5".
				temp = EimsToHtml.UrlCombine(temp, this.TypeFileName != "" ? this.TypeFileName : (this.TypePath + this.HtmlTypeId.ToString()));
			}
			else if (HtmlNavigateId != EimsToHtmlAddressManage.m_DefaultLong)
			{
				temp = EimsToHtml.UrlCombine(this.NavigatePath, this.NavigateFileName);
			}
			// The page number is combined onto the path as a further part before the extension, so
			// page 3 of a list gets its own file.
			if (ChangePageNumber != null && ChangePageNumber.Trim() != "")
			{
				temp = EimsToHtml.UrlCombine(temp, this.ChangePageNumber);
			}
			// When no id is set and there is no page number, temp stays "" and no extension is
			// added. The method then returns just "/".
			if (temp.Trim() != "" && !temp.EndsWith(".html"))
			{
				temp = string.Format("{0}.html", temp);
			}
			// Leading slashes and then leading backslashes are stripped so that exactly one '/' is
			// prefixed.
			string urlCombine = temp.TrimStart('/').TrimStart('\\');
			temp = string.Format("/{0}", urlCombine);
			return temp;
		}
		/// <summary>
		/// Rebuilds the object from a stored address row. Only the first row is read, because the
		/// loop breaks after one pass even when that row is null. Every listed column must exist,
		/// since the DataRow indexer throws on an unknown name.
		/// </summary>
		public EimsToHtmlAddressManage(DataTable dt)
		{
			if (dt != null && dt.Rows.Count >= 0)
			{
				foreach (DataRow r in dt.Rows)
				{
					if (r != null)
					{
						IsFromDataBase = true;
						tableId = _Convert.StrToLong(r["Id"].ToString(), m_DefaultLong);
						absoluteAspx = r["AbsoluteAspx"].ToString();
						absoluteHtml = r["AbsoluteHtml"].ToString();
						absoluteEimsHtml = r["AbsoluteEimsHtml"].ToString();
						navigatePath = r["NavigatePath"].ToString();
						typePath = r["TypePath"].ToString();
						contentPath = r["ContentPath"].ToString();
						htmlNavigateId = _Convert.StrToLong(r["NavigateId"].ToString(), m_DefaultLong);
						htmlTypeId = _Convert.StrToLong(r["TypeId"].ToString(), m_DefaultLong);
						htmlContentId = _Convert.StrToLong(r["ContentId"].ToString(), m_DefaultLong);
						navigateFileName = r["NavigateFileName"].ToString();
						typeFileName = r["TypeFileName"].ToString();
						contentFileName = r["ContentFileName"].ToString();
						relativelyAspx = r["RelativelyAspx"].ToString();
						relativelyHtml = r["RelativelyHtml"].ToString();
						// This is the only assignment here that goes through a property setter. It
						// replaces the absoluteEimsHtml read from the AbsoluteEimsHtml column a
						// few lines earlier with a value recomputed from AppConfig.SiteRoot.
						RelativelyEimsHtml = r["RelativelyEimsHtml"].ToString();
						htmlTypeId = _Convert.StrToLong(r["TypeId"].ToString(), m_DefaultLong);
						htmlContentId = _Convert.StrToLong(r["ContentId"].ToString(), m_DefaultLong);
						navigatePath = r["NavigatePath"].ToString();
						typePath = r["TypePath"].ToString();
						contentPath = r["ContentPath"].ToString();
						loadedCount = _Convert.StrToLong(r["LoadedCount"].ToString(), m_DefaultLong);
						isAspxToHtml = _Convert.StrToBool(r["IsAspxToHtml"].ToString(), false);
						this.isReCreateEimsHtml = _Convert.StrToBool(r["IsReCreateEimsHtml"].ToString(), false);
						// An unparsable IsAutoCreateHtml column defaults to true, while an
						// unparsable IsAspxToHtml or IsReCreateEimsHtml column defaults to false.
						this.isAutoCreateHtml = _Convert.StrToBool(r["IsAutoCreateHtml"].ToString(), true);
						this.SleepMillisecond = _Convert.StrToInt(r["SleepMillisecond"].ToString(), 0);
					}
					break;
				}
			}
		}
		/// <summary>
		/// 是否自动生成静态页面
		/// </summary>
		private bool IsAutoCreateHtmlCheck(Factory factory)
		{
			try
			{
				// Site-wide options come from the t_options row with id 1. A null result or any
				// exception turns auto creation off.
				object o = factory.ExecuteScalar("select IsAutoCreateHtml from t_options where id = 1");
				if (o != null)
				{
					// Both "1" and any text that StrToBool reads as true count as enabled.
					if (o.ToString().Trim() == "1" || _Convert.StrToBool(o.ToString(), false))
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// 自动生成进程过程中的停留ms数
		/// </summary>
		private int SleepMillisecondCheck(Factory factory)
		{
			try
			{
				// A missing row, an unparsable value or an exception all yield 0 ms.
				object o = factory.ExecuteScalar("select SleepMillisecond from t_options where id = 1");
				if (o != null)
				{
					return _Convert.StrToInt(o.ToString(), 0);
				}
			}
			catch
			{
			}
			return 0;
		}
		/// <summary>
		/// 取得相关导航目录步骤
		/// </summary>
		/// <returns></returns>
		private string GetNavigateDirectory(Factory factory)
		{
			// The flag is reset first so that a missing navigation row or a failed query leaves
			// IsAspxToHtml false.
			IsAspxToHtml = false;
			string reValue = "";//通过factory得到的本页面的相关导航目录路径
			long typeTableId = EimsToHtmlAddressManage.m_DefaultLong;
			long contentTableId = EimsToHtmlAddressManage.m_DefaultLong;
			//取得相关导航
			DataTable dt = null;
			if (factory != null)
			{
				try
				{
					// When HtmlNavigateId is still -2, this queries Id=-2. Only a returned row
					// drives the rest of the method.
					dt = EimsToHtml.GetDataTable(string.Format("select * from T_Navigates where Id={0}", HtmlNavigateId), factory);
					if (dt != null && dt.Rows.Count > 0)
					{
						IsAspxToHtml = _Convert.StrToBool(dt.Rows[0]["IsAspxToHtml"].ToString(), false);
						// The navigation's HtmlSaveDirectory becomes the return value, which the
						// constructor stores as NavigatePath.
						reValue = (dt.Rows[0]["HtmlSaveDirectory"] != null ? dt.Rows[0]["HtmlSaveDirectory"].ToString() : "");
						if (dt.Rows[0]["HtmlFileName"] != null && dt.Rows[0]["HtmlFileName"].ToString().Trim() != "")
						{
							NavigateFileName = dt.Rows[0]["HtmlFileName"].ToString();
						}
						else if (dt.Rows[0]["Name"] != null && dt.Rows[0]["Name"].ToString().Trim() != "")
						{
							// Without an explicit HtmlFileName, the name is derived from the
							// pinyin first letters of Name, filtered through
							// FilterSpecialCharacters.
							NavigateFileName = EimsToHtmlHelper.FilterSpecialCharacters(_Convert.Chinese.ToPinYinFirstCharacter(dt.Rows[0]["Name"].ToString()));
						}
						// RelatedType and RelatedContent hold T_Tables ids. Those ids name the
						// tables that store the type and content rows for this navigation.
						typeTableId = dt.Rows[0]["RelatedType"] != null ? _Convert.StrToLong(dt.Rows[0]["RelatedType"].ToString(), EimsToHtmlAddressManage.m_DefaultLong) : EimsToHtmlAddressManage.m_DefaultLong;
						contentTableId = dt.Rows[0]["RelatedContent"] != null ? _Convert.StrToLong(dt.Rows[0]["RelatedContent"].ToString(), EimsToHtmlAddressManage.m_DefaultLong) : EimsToHtmlAddressManage.m_DefaultLong;
						// When a table id could not be read, it stays -2 and the lookup queries Id
						// = -2.
						string sql = string.Format("select Name from T_Tables where Id ={0}", typeTableId);
						object o = factory.ExecuteScalar(sql);
						TypeTableName = o != null ? o.ToString() : "";
						sql = string.Format("select Name from T_Tables where Id ={0}", contentTableId);
						object o2 = factory.ExecuteScalar(sql);
						ContentTableName = o2 != null ? o2.ToString() : "";
						if (!string.IsNullOrEmpty(TypeTableName))
						{
							// The type and content table names come from T_Tables and are placed
							// directly into the SQL text. The HtmlTypeId parsed from the URL
							// selects the row.
							sql = string.Format("select HtmlSaveDirectory from {0} where Id = {1}", TypeTableName, HtmlTypeId);
							o = factory.ExecuteScalar(sql);
							TypePath = o != null ? o.ToString() : "";
							sql = string.Format("select HtmlFileName from {0} where Id = {1}", TypeTableName, HtmlTypeId);
							o = factory.ExecuteScalar(sql);
							TypeFileName = o != null ? o.ToString() : "";
							// The pinyin fallback for the type file name applies only to tables
							// whose name ends in "Types". An error here is logged and leaves the
							// name empty.
							if (TypeFileName.Trim() == "" && TypeTableName.EndsWith("Types", StringComparison.OrdinalIgnoreCase))////Types结尾的表
							{
								sql = string.Format("select Name from {0} where Id = {1}", TypeTableName, HtmlTypeId);
								o = factory.ExecuteScalar(sql);
								if (o != null && o.ToString().Trim() != "")
								{
									try
									{
										string strCheckHtmlFileName = o.ToString();
										TypeFileName = EimsToHtmlHelper.FilterSpecialCharacters(_Convert.Chinese.ToPinYinFirstCharacter( strCheckHtmlFileName));
									}
									catch (Exception e1)
									{
										AppConfig.WriteErrLog("GetNavigateDirectory", e1);
									}
								}
							}
						}
						if (!string.IsNullOrEmpty(ContentTableName))
						{
							sql = string.Format("select HtmlSaveDirectory from {0} where Id = {1}", ContentTableName, this.HtmlContentId);
							o2 = factory.ExecuteScalar(sql);
							ContentPath = o2 != null ? o2.ToString() : "";
							sql = string.Format("select HtmlFileName from {0} where Id = {1}", ContentTableName, this.HtmlContentId);
							o2 = factory.ExecuteScalar(sql);
							// A blank content file name falls back to the content id. Content 682
							// is saved as "682".
							ContentFileName = (o2 != null && o2.ToString().Trim() != "") ? o2.ToString() : HtmlContentId.ToString();
						}
					}
				}
				catch (Exception e)
				{
					// Any failure is logged and swallowed. The values assigned before it,
					// including reValue, are kept.
					AppConfig.WriteErrLog("EimsToHtmlAddressManage->GetNavigateDirectory xException", e);
				}
			}
			return reValue;
		}
		#endregion

		#region 全局公用变量和函数
		/// <summary>
		/// 查询单个命令,两步事物，查询后提交或回滚 (数据库存在调用)
		/// </summary>
		private static object ExecuteScalar(string sql)
		{
			// When no factory can be created or the transaction cannot begin, the caller gets this
			// plain placeholder object, which is not null.
			object o = new object();
			Factory factory = EimsToHtml.NewFactory();
			if (factory != null)
			{
				// Each call opens its own factory and transaction and closes the factory
				// afterwards, so it does not share the caller's connection.
				if (EimsToHtml.NewBeginTransfer(factory))
				{
					o = factory.ExecuteScalar(sql);
					// The rollback runs only when the commit reports failure.
					if (!EimsToHtml.NewCommitTranscation(factory))
					{//提交
						EimsToHtml.NewRollBackTransfer(factory);//回滚事物
					}
				}
				EimsToHtml.NewFactoryClose(factory);//关闭工厂
			}
			return o;
		}
		/// <summary>
		/// A static list shared by every instance and every request in the application domain.
		/// Concurrent requests reach the same list.
		/// </summary>
		public static List<EimsToHtmlAddressManage> m_EimsToHtmlAddressManage = new List<EimsToHtmlAddressManage>();
		/// <summary>
		/// 该页面还未生成静态页面
		/// </summary>
		public const long m_DefaultLong = -2L;

		/// <summary>
		/// 当前页面Action类型控制
		/// </summary>
		public const string m_Action = "IsActiveTarget=True";

		/// <summary>
		/// 是否需要重新生成静态页面
		/// </summary>
		private bool isReCreateEimsHtml = false;

		/// <summary>
		/// 动态显示表
		/// </summary>
		private string typeTableName;

		/// <summary>
		/// 动态内容表
		/// </summary>
		private string contentTableName;

		/// <summary>
		/// 绝对自动生成静态页面路径
		/// </summary>
		private string absoluteAutoHtml = "";
		/// <summary>
		/// 该文件载入次数
		/// </summary>
		private long loadedCount;

		/// <summary>
		/// 原参数传参
		/// </summary>
		private string parameterSearch = "";
		/// <summary>
		/// 特殊输出名称
		/// </summary>
		private string isDefaultPage = "";
		/// <summary>
		/// 地址数据库Id
		/// </summary>
		private long tableId = m_DefaultLong;
		/// <summary>
		/// 对应页面的导航ID
		/// </summary>
		private long htmlNavigateId = m_DefaultLong;
		/// <summary>
		/// 导航详细HTML文件路径
		/// </summary>
		private string navigatePath = "";
		/// <summary>
		/// 导航详细HTML文件名
		/// </summary>
		private string navigateFileName = "";
		/// <summary>
		/// 对应页面的类型ID
		/// </summary>
		private long htmlTypeId = m_DefaultLong;
		/// <summary>
		/// 栏目详细HTML文件路径
		/// </summary>
		private string typePath = "";
		/// <summary>
		/// 栏目详细HTML文件名
		/// </summary>
		private string typeFileName = "";
		/// <summary>
		/// 对应页面的内容ID
		/// </summary>
		private long htmlContentId = m_DefaultLong;
		/// <summary>
		/// 内容详细HTML文件路径
		/// </summary>
		private string contentPath = "";
		/// <summary>
		/// 内容详细HTML文件名
		/// </summary>
		private string contentFileName = "";
		/// <summary>
		/// 页面变化值（URL存在indexSkill为URL截取，否则为"*-10-*"类似格式）
		/// </summary>
		private string changePageNumber = "";
		/// <summary>
		/// 绝对aspx地址
		/// </summary>
		private string absoluteAspx = "";
		/// <summary>
		/// 相对aspx地址
		/// </summary>
		private string relativelyAspx = "";
		/// <summary>
		/// 绝对HTML地址(静态生成地址)
		/// </summary>
		private string absoluteHtml = "";
		/// <summary>
		/// 相对HTML地址（静态生成地址）
		/// </summary>
		private string relativelyHtml = "";
		/// <summary>
		/// 绝对EimsHTML工具生成地址
		/// </summary>
		private string absoluteEimsHtml = "";
		/// <summary>
		/// 相对EimsHTML工具生成地址
		/// </summary>
		public string relativelyEimsHtml = "";
		/// <summary>
		/// 是否自动生成静态页面
		/// </summary>
		private bool isAutoCreateHtml = true;
		/// <summary>
		/// 是否以静态页面（转工具HTML）工具为主
		/// </summary>
		private bool isAspxToHtml = false;
		/// <summary>
		/// 是否检测了参数状态
		/// </summary>
		private bool isUrlParameter;
		/// <summary>
		/// 是否生成静态页面生成错误
		/// </summary>
		private bool isCreateHtmlError = false;
		/// <summary>
		/// 自动生成HTML进程过程中的停留ms数
		/// </summary>
		private int sleepMillisecond = 0;
		/// <summary>
		/// 是否从数据库中重构入对象
		/// </summary>
		private bool isFromDataBase = false;
		#endregion
	}
}

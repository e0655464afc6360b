/*
 * Maps dynamic aspx pages to their static html copies in the T_EimsToHtml table and reads a page's
 * navigate id from its own markup. Lookups and the save build SQL on a Factory that the caller
 * supplies; static helpers open their own factories and make two attempts each at begin, commit,
 * rollback and close. Navigate ids come from the NavigateId attribute of a page's form tag. They
 * are cached per path in a static dictionary shared by all instances, alongside the remembered
 * default page. Startup work removes empty html files and .o files, and small helpers sort query
 * strings, join paths and spot crawler URLs.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Shove.DatabaseFactory;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;

namespace SolteVex.Ajax
{
	public class EimsToHtml
	{
		/// <summary>
		/// Navigate id found by the last ReSetNavigateId; -2 means none was found or it was not a
		/// number.
		/// </summary>
		private long m_NavigateId = -2;
		/// <summary>
		/// Second comma-separated value of the form's NavigateId attribute, empty when absent;
		/// GetPageProperty hands it out as isDefaultPage.
		/// </summary>
		private string m_IsDefaultPage = "";
		#region 对外接口
		public EimsToHtmlAddressManage GetValueByRelativelyAspx(string relativelyAspx, Factory factory)
		{
			return GetValueByRelatively("aspx",relativelyAspx, factory);
		}
		public EimsToHtmlAddressManage GetValueByRelativelyHtml(string relativelyHtml, Factory factory)
		{
			return GetValueByRelatively("html",relativelyHtml, factory);
		}

		/// <summary>
		/// Matches case-insensitively: for aspx it matches RelativelyAspx, for html either
		/// RelativelyEimsHtml or RelativelyAutoHtml, with single quotes doubled before the value
		/// enters the SQL. Returns null when no row matches; GetDataTable also gives an empty table
		/// when the query throws, so that case returns null too.
		/// </summary>
		private EimsToHtmlAddressManage GetValueByRelatively(string pageType,string relativelyValue,Factory factory)
		{
			string strSql = string.Format("SELECT * FROM T_EimsToHtml WHERE LOWER(RelativelyAspx)='{0}'", relativelyValue.ToLower().Replace("'", "''"));

			// pageType is compared after Trim, so any value other than html keeps the aspx query.
			if (pageType.Trim() == "html")
			{
				strSql = string.Format("SELECT * FROM T_EimsToHtml WHERE LOWER(RelativelyEimsHtml)='{0}' or LOWER(RelativelyAutoHtml)='{0}'", relativelyValue.ToLower().Replace("'", "''"));
			}
			DataTable dt = GetDataTable(strSql,factory);
			if (dt != null)
			{
				if (dt.Rows.Count > 0)
				{
					return new EimsToHtmlAddressManage(dt);
				}
			}
			return null;
		}
		/// <summary>
		/// 保存 aspx页面与EIms静态页面的对应关系
		/// </summary>
		/// <param name="toHtml"></param>
		/// <param name="factory"></param>
		public void SetValueByRelativelyAspx(EimsToHtmlAddressManage toHtml, Factory factory)
		{
			// Entries without a usable static path are skipped: null, empty, a bare / or a path
			// ending in /.html (no file name before the extension) are never saved.
			if ((toHtml != null)
				&& !string.IsNullOrEmpty(toHtml.RelativelyEimsHtml)
				&& (toHtml.RelativelyEimsHtml != "/")
				&& !toHtml.RelativelyEimsHtml.EndsWith("/.html")
				)
			{
				try
				{
					if (factory != null)
					{
						// Rows are keyed by RelativelyAspx, lower-cased on both sides. The save
						// inserts when no row exists and otherwise updates that row. A failed
						// query also yields an empty table and so leads to an insert.
						string strSql = string.Format("SELECT * FROM T_EimsToHtml WHERE LOWER(RelativelyAspx)='{0}'",toHtml.RelativelyAspx.ToLower().Replace("'", "''"));
						DataTable dt = GetDataTable(strSql, factory);
						// Only the write runs inside the transaction; the existence check above
						// runs before the transaction begins.
						factory.BeginTransaction();
						if ((dt != null) && (dt.Rows.Count == 0))
						{
							// New rows start with IsReCreateEimsHtml true and IsCreateEimsHtml,
							// IsError and IsUserCreateHtml false. The update below leaves those
							// four flags and AbsoluteAspx as they are stored.
							factory.Insert("T_EimsToHtml", new Factory.FieldCollect("AbsoluteAspx", "RelativelyAspx", "AbsoluteHtml", "RelativelyHtml", "AbsoluteEimsHtml", "RelativelyEimsHtml", "RelativelyAutoHtml", "ParameterSearch", "NavigatePath", "TypePath", "ContentPath", "NavigateId", "TypeId", "ContentId", "LoadedCount", "NavigateFileName", "TypeFileName", "ContentFileName", "IsAspxToHtml", "IsReCreateEimsHtml", "IsCreateEimsHtml", "IsError", "IsAutoCreateHtml", "IsUserCreateHtml", "SleepMillisecond"),
								new Factory.FieldValueCollect(toHtml.AbsoluteAspx, toHtml.RelativelyAspx, toHtml.AbsoluteHtml, toHtml.RelativelyHtml, toHtml.AbsoluteEimsHtml, toHtml.RelativelyEimsHtml, toHtml.RelativelyAutoHtml, toHtml.ParameterSearch, toHtml.NavigatePath, toHtml.TypePath, toHtml.ContentPath, toHtml.HtmlNavigateId, toHtml.HtmlTypeId, toHtml.HtmlContentId, toHtml.LoadedCount, toHtml.NavigateFileName, toHtml.TypeFileName, toHtml.ContentFileName, toHtml.IsAspxToHtml, true, false, false, toHtml.IsAutoCreateHtml, false, toHtml.SleepMillisecond));
						}
						else
						{
							factory.Update("T_EimsToHtml", new Factory.FieldCollect("RelativelyAspx", "AbsoluteHtml", "RelativelyHtml", "AbsoluteEimsHtml", "RelativelyEimsHtml", "RelativelyAutoHtml", "ParameterSearch", "NavigatePath", "TypePath", "ContentPath", "NavigateId", "TypeId", "ContentId", "LoadedCount", "NavigateFileName", "TypeFileName", "ContentFileName", "IsAspxToHtml"                    , "IsAutoCreateHtml",                         "SleepMillisecond"),
							new Factory.FieldValueCollect(toHtml.RelativelyAspx, toHtml.AbsoluteHtml, toHtml.RelativelyHtml, toHtml.AbsoluteEimsHtml, toHtml.RelativelyEimsHtml, toHtml.RelativelyAutoHtml, toHtml.ParameterSearch, toHtml.NavigatePath, toHtml.TypePath, toHtml.ContentPath, toHtml.HtmlNavigateId, toHtml.HtmlTypeId, toHtml.HtmlContentId, toHtml.LoadedCount, toHtml.NavigateFileName, toHtml.TypeFileName, toHtml.ContentFileName, toHtml.IsAspxToHtml, toHtml.IsAutoCreateHtml, toHtml.SleepMillisecond),
							string.Format("LOWER(RelativelyAspx)='{0}'", toHtml.RelativelyAspx.ToLower().Replace("'", "''")));
						}
						factory.CommitTranscation();
					}
				}
				catch
				{
					// Any exception rolls back and is swallowed, so the caller is not told whether
					// the save happened.
					if (factory != null)
					{
						factory.RollbackTranscation();
					}
				}
			}
		}
		/// <summary>
		///  根据页面地址 获取 页面属性
		/// </summary>
		/// <param name="pageFullPath"></param>
		/// <param name="navigateId"></param>
		public void GetPageProperty(string pageFullPath, ref long navigateId, ref string isDefaultPage)
		{

			// ReSetNavigateId fills the two instance fields, which are copied out here; a page
			// that yields nothing gives -2 and an empty string.
			ReSetNavigateId(pageFullPath);
			navigateId = m_NavigateId;
			isDefaultPage = m_IsDefaultPage;
		}
		/// <summary>
		///  根据页面地址 获取 页面导航ID
		/// </summary>
		/// <param name="pageFullPath"></param>
		public long GetPageProperty(string pageFullPath)
		{

			ReSetNavigateId(pageFullPath);
			return m_NavigateId;
		}
		#endregion

		/// <summary>
		/// Cache of page path to navigate id, shared by all instances and guarded by locking on
		/// itself. A path is added the first time it is parsed, even when the id found was -2.
		/// </summary>
		static System.Collections.Generic.Dictionary<string, long> pathc = new Dictionary<string, long>();

		/// <summary>
		/// Path and default-page value of the last page whose form tag carried a second NavigateId
		/// value. IsPageExists uses them to restore the default-page value on cached lookups of
		/// that page.
		/// </summary>
		static string IndexPageFullPath = "";
		static string IndexPageHtmlPath = "";
		/// <summary>
		/// Built by InitializeThreadParameter, which uses it to run doSEOWork.
		/// </summary>
		static EimsToHtmlHelper eimsHelp = null;

		//设置当前页面的ID
		private void ReSetNavigateId(string pageFullPath)
		{
			// Resetting first means a page without a NavigateId attribute reports -2 and an empty
			// value instead of values left over from an earlier call.
			m_NavigateId = -2;
			m_IsDefaultPage = "";

			// A cached id is used only for a non-empty path with an id of 0 or more. A cached -2
			// fails that test, so its file is read and parsed again.
			long id =  IsPageExists(pageFullPath);
			if (!string.IsNullOrEmpty(pageFullPath) && id >= 0)
			{
				m_NavigateId = id;
				return;
			}
 
			string strPattern = @"<form .*?>";

			// A missing file gives an empty string, which matches no form tag and leaves the -2
			// default.
			string strHtml = GetInnerHtml(pageFullPath, AppConfig.encod);

			// Regex.Replace serves only to visit every form opening tag: regNavigate records
			// values into the fields, and the rewritten text is discarded. Singleline lets a tag
			// span line breaks, and a later form tag with a value overwrites values from an
			// earlier one.
			string strResult = Regex.Replace(strHtml, strPattern, regNavigate, RegexOptions.IgnoreCase| RegexOptions.Singleline);

			lock (pathc)
			{
				try
				{
					// Add throws for a path that is already cached, as when a cached -2 is parsed
					// again; the empty catch keeps the first value.
					pathc.Add(pageFullPath,m_NavigateId);
				}
				catch{}
			}

			// A page that declared a default-page value becomes the remembered index page for
			// later cached lookups.
			if( !string.IsNullOrEmpty(m_IsDefaultPage) )
			{
				IndexPageFullPath = pageFullPath;
				IndexPageHtmlPath = m_IsDefaultPage;
			}
		}
		#region 取html
		/// <summary>
		///  获取页面的HTMl
		/// </summary>
		private string GetInnerHtml(string htmlFilePath, Encoding encod)
		{
			string strHtml = "";
			if (File.Exists(htmlFilePath))
			{
				using (StreamReader reader = new StreamReader(htmlFilePath, encod))
				{
					strHtml = reader.ReadToEnd();
				}
			}

			return strHtml;
		}
		
		/// <summary>
		///  匹配得到NavigateID
		/// </summary>
		/// <param name="m">Regex的Match类</param>
		/// <returns>无关紧要的东西</returns>
		private string regNavigate(Match m)
		{
			// Splits the tag on spaces and looks for a token starting with NavigateId= in
			// double-quoted, single-quoted or bare form. E.g. the token
			// NavigateId="12,index.html"> is stripped of its prefix, the >, and the quote, leaving
			// 12,index.html. Then 12 becomes m_NavigateId and index.html becomes m_IsDefaultPage.
			string strRet = m.Value;

			string[] arr = strRet.Split(new string[]{" "},StringSplitOptions.RemoveEmptyEntries);
			strRet = "";

			if (arr != null)
			{
				foreach (string s in arr)
				{
					if (s.StartsWith("NavigateId=\"", StringComparison.OrdinalIgnoreCase))
					{
						strRet = s.TrimEnd('\"');
						//去掉 NavigateId="
						strRet = strRet.Substring("NavigateId=\"".Length);
					}
					else if (s.StartsWith("NavigateId='", StringComparison.OrdinalIgnoreCase))
					{
						strRet = s.TrimEnd('\'');
						//去掉 NavigateId='
						strRet = strRet.Substring("NavigateId='".Length);
					}
					else if (s.StartsWith("NavigateId=", StringComparison.OrdinalIgnoreCase))
					{
						strRet = s;
						//去掉 NavigateId=
						strRet = strRet.Substring("NavigateId=".Length);
					}

					strRet = strRet.Trim();
	
					string temp0 = strRet.TrimEnd('>');
					strRet = temp0.TrimEnd('\"');
					strRet = strRet.Trim('\'');
					if(strRet.Trim()!="")
					{
						string[] narr = strRet.Split(',');
						if(narr != null)
						{
							//Id
							if(narr.Length>=1 && narr[0] != null && !(narr[0].ToString().Trim() == ""))
							{
								// A first item that is not a number becomes -2, the same as no id.
								m_NavigateId = Shove._Convert.StrToLong(narr[0], -2);
							}
 
							if( narr.Length>=2 && narr[1] != null && !(narr[1].ToString().Trim()==""))
							{
								// The second item is kept untrimmed; any further comma-separated
								// items are ignored.
								m_IsDefaultPage = narr[1];
							}
						}
					}
				}
			}
			// Empty replacement, since the caller ignores the replaced text.
			return "";
		}
		/// <summary>
		/// Linear search of the cache under its lock, returning the cached id or -2 when the path
		/// is not cached. For the remembered index page it also sets m_IsDefaultPage, which the
		/// cache itself does not hold.
		/// </summary>
		private long IsPageExists(string pageFullPath)
		{
			lock (pathc)
			{
				foreach(KeyValuePair<string,long> kv in pathc)
				{				
					if(pageFullPath == kv.Key)
					{
						if (!string.IsNullOrEmpty(IndexPageFullPath) && !string.IsNullOrEmpty(IndexPageHtmlPath) && pageFullPath == IndexPageFullPath)
						{
							m_IsDefaultPage = IndexPageHtmlPath;
						}
						return kv.Value;
					}
				}
			}

			return -2;
		}

		#endregion

		#region Data
		/// <summary>
		/// Gives -2 for null or non-numeric values, the same sentinel the navigate id uses.
		/// </summary>
		private static long ShoveConvert(object obj) {
			if (obj != null) {
				return Shove._Convert.StrToLong(obj.ToString(), -2);
			}
			return -2;
		}

		/// <summary>
		/// 更新数据库信息
		/// </summary>
		/// <param name="sql"></param>
		private static void ShovUpdate(string sql)
		{
			// Opens its own factory and runs the statement only if beginning the transaction
			// succeeds. A failed commit is followed by a rollback, and the factory is closed
			// afterwards.
			Factory factory = NewFactory();
			if (factory != null)
			{
				if (NewBeginTransfer(factory))
				{
					factory.ExecuteNonQuery(sql);
					if(!NewCommitTranscation(factory))
					{
						NewRollBackTransfer(factory);
					}
				}
				NewFactoryClose(factory);
			}
		}
		/// <summary>
		/// 查询数据库信息
		/// </summary>
		/// <param name="sql"></param>
		/// <returns></returns>
		private static DataTable GetDataTable(string sql)
		{
			// Uses a factory of its own and closes it in finally. Query errors are swallowed and
			// give an empty DataTable, so callers cannot tell a failure from no rows.
			DataTable dt = new DataTable();
			FactoryManager factoryManager = new FactoryManager();
			Factory factory = factoryManager.factory;

			if (factory != null)
			{
				try
				{
					dt = factory.ExecuteQuery(sql);
				}
				catch
				{

				}
				finally
				{
					factory.Close();
				}
			}

			return dt;
		}
		/// <summary>
		/// 查询数据库信息
		/// </summary>
		/// <param name="sql"></param>
		/// <returns></returns>
		public static DataTable GetDataTable(string sql,Factory factory)
		{
			// Runs on the caller's factory and leaves it open; a null factory or a failing query
			// gives an empty table.
			DataTable dt = new DataTable();
			if (factory != null)
			{
				try
				{
					dt = factory.ExecuteQuery(sql);
				}
				catch
				{

				}
			}

			return dt;
		}

		#region  新建工厂处理事务
		/// <summary>
		///  创建工厂事务 如果工厂创建失败时，创建2次
		/// </summary>
		/// <returns></returns>
		public static Factory NewFactory()
		{
			// Two attempts 50 ms apart; after the second failure it logs and returns null, so
			// callers check for null.
			Factory factory = null;
			for (int i = 0; i < 2; i ++ )
			{
				try
				{
					factory = new FactoryManager().factory;
				}
				catch (Exception ex)
				{
					if (i == 1)
					{
						AppConfig.WriteErrLog("数据库连接失败,初例化工厂失败",ex);
						return null;
					}
					Thread.Sleep(50);
					continue;
				}
				break;
			}
			return factory;
		}
		/// <summary>
		/// 开始一个进程 如果失败时，就尝试2次操作
		/// </summary>
		/// <param name="factory"></param>
		/// <returns></returns>
		public static bool NewBeginTransfer(Factory factory)
		{
			   if (factory != null)
				{
					// Two attempts 2 ms apart, returning false only when both fail. A null factory
					// returns true without starting anything.
					for (int j = 0; j < 2; j ++ )
					{
						 try
						 {
							 factory.BeginTransaction();
						 }
						 catch (Exception ex)
						 {
							 if (j == 1)
						 {
							 AppConfig.WriteErrLog("数据库执行语句失败,BeginTransfer错误", ex);
                             factory = null;
                             return false; ;
						 }

						 Thread.Sleep(2);
						continue;
                    }
						 break;
					}
				}

				return true;
		}
		/// <summary>
		///  提交事务
		/// </summary>
		/// <param name="factory"></param>
		/// <returns></returns>
		public static bool NewCommitTranscation(Factory factory)
		{
			// Two attempts 50 ms apart; when both fail, it logs and returns false.
			for(int i = 0; i < 2; i++)
			{
				try
				{
					factory.CommitTranscation();
				}
				catch (Exception ex)
				{
					if (i == 1)
					{
						AppConfig.WriteErrLog("数据库提交语句失败,CommitTranscation错误", ex);
						return false;
                    }

					Thread.Sleep(50);
					continue;
                }
				break;
			}

			return true;
		}

		/// <summary>
		/// 回滚事务 失败后重复回滚
		/// </summary>
		/// <param name="factory"></param>
		/// <returns></returns>
		public static void NewRollBackTransfer(Factory factory)
		{
			if (factory != null)
			{
				// Two attempts 50 ms apart; a second failure is only logged, and nothing is
				// thrown.
				for (int i = 0; i < 2; i++)
				{
					try
					{
						factory.RollbackTranscation();
					}
					catch (Exception ex)
					{
						if (i == 1)
						{
							AppConfig.WriteErrLog("数据库会滚语句失败,RollBackTransfer错误", ex);
							break;
						}

						Thread.Sleep(50);
						continue;
                    }
					break;
				}
			}
		}
		/// <summary>
		///  关闭工厂事务
		/// </summary>
		/// <param name="factory"></param>
		public static void NewFactoryClose(Factory factory)
		{
			if (factory != null)
			{
				// Same two-attempt pattern with a 10 ms pause; the second failure is logged only.
				for (int i = 0; i < 2; i++)
				{
					try
					{
						factory.Close();
					}
					catch (Exception ex)
					{
						if (i == 1)
						{
							AppConfig.WriteErrLog("关闭数据库失败,Close错误", ex);
							break;
						}

						Thread.Sleep(10);
						continue;
                }
				break;
			   }
			}
		}
	   #endregion
		#endregion

		#region 工具
		/// <summary>
		/// Joins with exactly one separator and turns backslashes into slashes: ("/a/", "/b.html")
		/// becomes "/a\" and "b.html", then /a/b.html. If Path.Combine throws, the method tries
		/// once more without the slash conversion. If that also throws, it concatenates the two
		/// parts directly and logs them.
		/// </summary>
		public static string UrlCombine(string basePath, string subPath)
		{
			string temp = "";
			try
			{
				basePath = basePath.TrimEnd('\\').TrimEnd('/');

				basePath = string.Format("{0}\\", basePath);
				subPath = subPath.TrimStart('\\').TrimStart('/');
				temp = Path.Combine(basePath, subPath);
				temp = temp.Replace("\\", "/");
				return temp;
			}
			catch 
			{
				try
				{
					temp = Path.Combine(basePath, subPath.TrimStart('\\').TrimStart('/'));
				}
				catch
				{
					temp = basePath + subPath;
					AppConfig.WriteErrLog("EimsToHtml - > UrlCombine",basePath + "\r\n" + subPath);
				}
			}
			return temp;
		}
		/// <summary>
		///  分析得到 文件名称和编号
		/// </summary>
		/// <param name="value"></param>
		/// <param name="resultStr"></param>
		/// <param name="resultInt"></param>
		public static  void SplitString(string value, ref string resultStr, ref int resultInt)
		{

			// Takes the run of digits at the end of value and returns the text before it and that
			// number plus one: page12 gives page and 13, while page gives page and 0. Any
			// non-digit clears the run, so digits in the middle are dropped. A blank value leaves
			// both ref arguments untouched.
			string strInt = "";
			if (value.Trim() == "")
			{
				return;
			}

			char _c;

			foreach (char c in value)
			{
				_c = c;
				if (Char.IsNumber(_c))
				{
					strInt += _c.ToString();
					continue;
				}
				else
				{
					strInt = "";
				}
			}
			if (strInt == "")
			{
				resultStr = value;
				resultInt = 0;
				return ;
			}
			resultStr = value.Substring(0,value.LastIndexOf(strInt));
			resultInt = Shove._Convert.StrToInt(strInt,0);
			resultInt = resultInt + 1;
		}
		/// <summary>
		///  将一个静态地址中的相同名称并且非自已的都循环找出并返回新的地址
		/// </summary>
		/// <param name="relativelyEimsHtml"></param>
		/// <param name="relativelyAspx"></param>
		/// <param name="factory"></param>
		/// <returns></returns>
		public static string CheckIdForRelativelyEimsHtml(string relativelyEimsHtml,string relativelyAspx,Factory factory)
		{
			string inRe = relativelyEimsHtml;
			string temp = "";
			// Renumbers until no other aspx owns the candidate html path, for at most 100 rounds;
			// the last candidate is returned either way.
			for (int i = 0; i < 100; i++)
			{
				temp = CheckRe(inRe,relativelyAspx, factory);
				if (temp == "nofindrenumber")
				{
					break;
				}
				inRe = temp;
			}
			return inRe;
		}

		/// <summary>
		/// Rebuilds the path keeping a slash only after the first two segments and joining the rest
		/// directly, then trims a trailing slash. E.g. /dir/sub/page.html splits into '', dir, sub,
		/// page.html and gives /dir/subpage.html.
		/// </summary>
		public static string CheckUrlDirectoryLen(string url)
		{
			string newUrl = "";
			string[] arr = url.Split('/');
			if (arr != null && arr.Length > 0)
			{
				for (int i = 0; i < arr.Length; i++)
				{
					string temp = "";
					if (i <=1)
					{
						temp = "/";
					}
					newUrl = string.Format("{0}{1}{2}",newUrl, arr[i], temp);
				}
			}
			newUrl = newUrl.TrimEnd('/');

			return newUrl;
		}
	
		/// <summary>
		///  处理静态页面被复盖
		/// </summary>
		/// <param name="relativelyEimsHtml"></param>
		/// <param name="relativelyAspx"></param>
		/// <param name="factory"></param>
		/// <returns></returns>
		private static string CheckRe(string relativelyEimsHtml,string relativelyAspx, Factory factory)
		{
			//比较当前的静态文件是不是在表里存在，如果存在，当前文件名编号加1  并返回
			string strSql = string.Format("SELECT RelativelyEimsHtml FROM T_EimsToHtml WHERE LOWER(RelativelyEimsHtml)='{0}' and LOWER(RelativelyAspx) <> '{1}' and RelativelyAspx not like '%IsACtiveTarget%'", relativelyEimsHtml.ToLower().Replace("'", "''"), relativelyAspx.ToLower().Replace("'", "''"));

			// Looks for a row that already uses this html path for a different aspx, ignoring aspx
			// paths that contain IsACtiveTarget.
			DataTable dt = GetDataTable(strSql, factory);
			if (dt != null)
			{
				if (dt.Rows.Count > 0)
				{
					// The clashing stored name, without .html, is renumbered: list.html becomes
					// list0.html, and list0.html becomes list1.html.
					string strReturn =  dt.Rows[0]["RelativelyEimsHtml"].ToString();
					if (strReturn.EndsWith(".html", StringComparison.OrdinalIgnoreCase))
					{
						strReturn = strReturn.Substring(0, strReturn.Length - ".html".Length);
					}
					string strTemp = "";
					int i = 0;
					if(!string.IsNullOrEmpty(strReturn))
					{
						SplitString(strReturn, ref strTemp, ref i);
					}
					strReturn = string.Format("{0}{1}.html", strTemp, i);

					return strReturn;
				}
			}

			// Marker string, not a path, that ends the loop in CheckIdForRelativelyEimsHtml.
			return "nofindrenumber";
		}
		#endregion

		#region
		
		/// <summary>
		/// Startup routine. It resets the shared thread flags and deletes zero-length .html files
		/// and every .o file under the site root. It then creates the helper; only when some
		/// navigate has IsAspxToHtml = 1 does it run doSEOWork and delete the two text files. Each
		/// stage has its own catch, so a failure does not stop the next stage, and the method
		/// returns true in every case.
		/// </summary>
		public static bool InitializeThreadParameter()
		{
   
			try
			{
				AfxAppConfig.ThreadMainIsRuning = false;
				AfxAppConfig.ThreadRuningAddressOne = "";

				string siteRoot = AppConfig.SiteRoot;
				if (!string.IsNullOrEmpty(siteRoot))
				{
					string[] files = System.IO.Directory.GetFiles(AppConfig.SiteRoot, "*.html", SearchOption.AllDirectories);
					FileInfo info = null;
					foreach (string file in files)
					{
						info = new FileInfo(file);
						if (info.Length == 0)
						{
							info.Delete();
						}
					}
					files = System.IO.Directory.GetFiles(AppConfig.SiteRoot, "*.o", SearchOption.AllDirectories);
					info = null;
					foreach (string file in files)
					{
						info = new FileInfo(file);
						info.Delete();
					}

				}
			}
			catch (Exception ex)
			{
				AppConfig.WriteErrLog("Application_Start",ex);
			}

			try
			{
				eimsHelp = new EimsToHtmlHelper();
			}
			catch
			{ }
			try
			{
				//获取是否 开启aspx 转 html功能
				DataTable dt = GetDataTable("select id from T_Navigates where IsAspxToHtml = 1");
				if (dt != null && dt.Rows.Count > 0)
				{
					// Built again here when the earlier attempt left it null.
					if (eimsHelp == null)
					{
						eimsHelp = new EimsToHtmlHelper();
					}
					eimsHelp.doSEOWork();
					string clearFilePath = "";
					clearFilePath = AppConfig.SiteRoot + "\\ErrLog.txt";
					// Up to three delete attempts with no pause, stopping at the first success; a
					// missing file just passes through all three.
					for (int i = 0; i < 3; i++)
					{
						if (File.Exists(clearFilePath))
						{
							try
							{
								File.Delete(clearFilePath);
								break;
							}
							catch
							{ }
						}
					}

					clearFilePath = AppConfig.SiteRoot + "\\ToEimshtml.txt";
					for (int i = 0; i < 3; i++)
					{
						if (File.Exists(clearFilePath))
						{
							try
							{
								File.Delete(clearFilePath);
								break;
							}
							catch
							{ }
						}
					}
					AppConfig.WriteErrLog("您正在使用Aspx到EimsHtml的转换功能","Welcome to the aspx to eimshtml technology application  version 3.0");
				}
			}
			catch (Exception ex)
			{
				     AppConfig.WriteErrLog("Application_Start_Two",ex);
			}
			return true;
		}
		private void InitializeParam()
		{
		}
		/// <summary>
		/// Substrings searched for in the string given to IsSearch; a match anywhere in it counts
		/// as a crawler.
		/// </summary>
		static List<string> SearchSite = new List<string> {
			"http://www.google.com/bot.html",
			"http://www.baidu.com/search/spider.htm",
			"http://misc.yahoo.com.cn/help.html",
			"http://help.yahoo.com/help/us/ysearch/slurp",
			"http://iask.com/help/help_index.html",
			"http://www.sogou.com/docs/help/webmasters.htm",
			"http://www.sogou.com/docs/help/webmasters.htm",
			"http://www.yodao.com/help/webmaster/spider",
			"ia_archiver",
			"http://search.msn.com/msnbot.htm",
			"P.Arthur 1.1",
			"http://www.gigablast.com/spider.html",
			"http://i.stanford.edu" //网络爬虫
		};

		/// <summary>
		/// 检测是否是 搜索引擎
		/// </summary>
		public static bool IsSearch(string strUrl)
		{
			// Null or empty input is false, and matching is case-sensitive.
			try
			{
				if (string.IsNullOrEmpty(strUrl)) { return false; }

				foreach (string site in SearchSite)
				{
					if (strUrl.IndexOf(site) >= 0)
					{
						return true;
					}
				}
			}
			catch 
			{
				return false;
			}
			return false ;
		}

		/// <summary>
		/// 将网址的参数排序
		/// </summary>
		/// <param name="reqRawUrl"></param>
		/// <returns></returns>
		public static string UrlSort(string reqRawUrl)
		{
			string[] urlArray;
			StringBuilder sortReqRawUrl;
			int i;
			string strRetUrl;

			urlArray = null;
			sortReqRawUrl = null;
			strRetUrl = string.Empty;

			try
			{
				// Splits on ? and & and sorts every piece after the first, so the path stays
				// first: /p.aspx?b=2&a=1 becomes /p.aspx?a=1&b=2. Empty input leaves no first
				// piece, makes Sort throw, and so returns the input unchanged.
				urlArray = reqRawUrl.Split(new char[] { '?', '&' }, StringSplitOptions.RemoveEmptyEntries);
				Array.Sort(urlArray, 1, urlArray.Length - 1);
				sortReqRawUrl = new StringBuilder(reqRawUrl.Length);
				for (i = 0; i < urlArray.Length; i++)
				{
					switch (i)
					{
						case 1:
							sortReqRawUrl.Append("?");
							break;
						case 0:
							break;
						default:
							sortReqRawUrl.Append("&");
							break;
					}
					sortReqRawUrl.Append(urlArray[i]);
				}
				strRetUrl = sortReqRawUrl.ToString();
			}
			catch
			{
				strRetUrl = reqRawUrl;
			}

			return strRetUrl;
		}


		/// <summary>
		/// Reads IsReWriteUrl from the t_options row with id 1. The result is true only for a value
		/// reading true or 1 in any case, and false for anything else, a null factory or an error.
		/// </summary>
		public bool IsReWriteUrl(Factory factory)
		{
			try
			{
				 if (factory != null)
				{
					object val = factory.ExecuteScalar("select IsReWriteUrl from t_options where id = 1");
					if (val != null)
					{
						if (val.ToString().ToLower() == "true" || val.ToString().ToLower() == "1")
						{
						   return true;
						}
					}
				}
			}
			catch
			{ 
				return false;
			}

			return false;
		}

		#endregion
	}

}

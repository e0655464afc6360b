/*
 * Loads a news article by id, from a DataRow or from the current request's query string, maps its
 * columns onto properties, and writes edits back. The id constructor opens the factory, reads one
 * row of table 10 with QueryFields, closes the factory and hands the row to Init. Init fills the
 * common content fields through the base, then the article columns. Update validates, writes the
 * master row and then the device data while one factory is open, and refreshes the query cache
 * only after both succeed. The comment list is loaded on first access and kept.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service.Base;
using IService = SolteVex.Site.Business.Navigate.Base.IService;
using static Shove.DatabaseFactory.Factory;

namespace SolteVex.Site.Business.Navigate.Public
{
	/// <summary>
	/// 新闻对象
	/// </summary>
	public class News : DataContent, IDisposable
	{
		/// <summary>
		/// Hides the base static; each constructor copies it into base.TableID so inherited members
		/// address table 10.
		/// </summary>
		public new static long TableID = 10;    //数据源表ID
		/// <summary>
		/// Set by _Dispose; it makes repeated Dispose or finalizer calls do nothing further.
		/// </summary>
		private bool isDispose = false;

		/// <summary>
		/// 获取所有常规查询字段集合
		/// </summary>
		public static string[] QueryFields = new string[]{
			"Id", "DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus",
			"DeviceP", "DeviceM", "DeviceW", "DeviceApp", "Title", "Author", "CopyFrom", "ClickCount", "isHot", "isAllowComments", "UserId", "ToUserId", "WaterMarkConfig"
		};

		/// <summary>
		/// 获取或设置新闻列表的标题
		/// </summary>
		public string Title { get; set; }
		/// <summary>
		/// 作者
		/// </summary>
		public string Author { get; set; }
		/// <summary>
		/// 获取或设置新闻列表标题来源
		/// </summary>
		public string CopyFrom { get; set; }
		/// <summary>
		/// 获取或设置新闻列表的浏览量
		/// </summary>
		public int ClickCount { get; set; }
		/// <summary>
		/// 获取或设置新闻列表的标题是否热点
		/// </summary>
		public bool IsHot { get; set; }
		/// <summary>
		/// 获取或设置是否允许评论
		/// </summary>
		public bool IsAllowComments { get; set; }
		/// <summary>
        /// 获取或设置用户编号
		/// </summary>
		public long UserId { get; set; }
        /// <summary>
		/// 可见范围
		/// </summary>
        public string ToUserId { get; set; }
		/// <summary>
		/// 父级编号
		/// </summary>
		public int ParentId { get; set; }

		/// <summary>
		/// 生成水印设置
		/// </summary>
		public string WaterMarkConfig { get; set; }

		private NewsCommentCollection m_NewsCommentCollection;
		/// <summary>
		/// 获取第一次绑定在此新闻上的评论列表
		/// </summary>
		public NewsCommentCollection Comment
		{
			get
			{
				// An unsaved article (ID of zero or less) has no comments, so null is returned
				// instead of querying.
				if (ID <= 0)
				{
					return null;
				}

				// Created on the first read and reused afterwards, so comments added later are not
				// reflected on this instance.
				if (m_NewsCommentCollection == null)
				{
					m_NewsCommentCollection = NewsCommentCollection.Create(this);
				}

				return m_NewsCommentCollection;
			}
		}

		/// <summary>
		/// 获取一个新闻的实例
		/// </summary>
		/// <returns></returns>
		public static News Create()
		{
			// Passing -1 takes the constructor's early exit, so a blank article with ID -1 is
			// built without touching the database.
			return new News(-1);
		}

		/// <summary>
		/// 获取一个给定编号的新闻的实例
		/// </summary>
		/// <returns>新闻实例</returns>
		public static News Create(long id)
		{
			// The id and DataRow overloads both go through ServiceFactoryCreator with the same
			// second argument, 120.
			return ServiceFactoryCreator.Create<News>(id, 120);
		}

		/// <summary>
		/// 获取一个给定数据行的新闻的实例
		/// </summary>
		/// <param name="rowInfo">数据行</param>
		/// <returns>新闻实例</returns>
		public static News Create(DataRow rowInfo)
		{
			return ServiceFactoryCreator.Create<News>(rowInfo, 120);
		}

		/// <summary>
		/// 根据编号集合获取实例列表
		/// </summary>
		/// <param name="ids">编号集合</param>
		/// <returns></returns>
		public static List<IDataContent> Create(long[] ids)
		{
			// Loads many articles at once through TableID and QueryFields, returned through the
			// IDataContent interface; CreateGeneral returns the same rows as IService.
			return ServiceFactoryCreator.Create<News, IDataContent>(TableID, ids, QueryFields);
		}

		/// <summary>
		/// 根据编号集合获取实例列表
		/// </summary>
		/// <param name="ids">编号集合</param>
		/// <returns></returns>
		public static List<IService> CreateGeneral(long[] ids)
		{
			return ServiceFactoryCreator.Create<News, IService>(TableID, ids, QueryFields);
		}

		/// <summary>
		/// 初始化News类的新实例
		/// </summary>
		/// <param name="id">文章编号</param>
		protected News(long id)
		{
			base.TableID = News.TableID;

			// Short-circuit: an id of zero or less never opens the factory. A failed open also
			// marks the instance unsaved.
			if (id <= 0 || !OpenFactory(false))
			{
				ID = -1;
				return;
			}

			DataTable table = null;
			try
			{
				// Reads only the QueryFields columns of the row whose Id equals id; id is a long,
				// so the condition text is numeric.
				table = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
			}
			catch (Exception ex)
			{
				// On a query error the factory is closed with true and the error is recorded; the
				// instance keeps its default field values.
				CloseFactory(true);
				SitePublicFunction.RecordError(ex);
				return;
			}
			CloseFactory(false);

			// When no row matches, Init is not called, so the fields keep their defaults.
			if ((table == null) || (table.Rows.Count == 0))
			{
				return;
			}

			Init(table.Rows[0]);
			table.Dispose();
		}

		/// <summary>
		/// 初始化News类的新实例
		/// </summary>
		/// <param name="rowInfo">数据行</param>
		protected News(DataRow rowInfo)
		{
			base.TableID = News.TableID;
			Init(rowInfo);
		}

		/// <summary>
		/// 使用自定义行初始化实例
		/// </summary>
		/// <param name="rowInfo"></param>
		protected override void Init(DataRow rowInfo)
		{
			// A null row marks the instance unsaved with ID -1 and skips the base initialization.
			if (rowInfo == null)
			{
				ID = -1;
				return;
			}

			base.Init(rowInfo);

			// The column names here must match QueryFields, including the lower-case isHot and
			// isAllowComments.
			Title = rowInfo["Title"].ToString();
			// Numeric and boolean columns fall back to 0 or false when the text does not parse;
			// for example, an empty ClickCount becomes 0.
			UserId = _Convert.StrToLong(rowInfo["UserId"].ToString(), 0);
			Author = rowInfo["Author"].ToString();
			CopyFrom = rowInfo["CopyFrom"].ToString();
			ClickCount = _Convert.StrToInt(rowInfo["ClickCount"].ToString(), 0);
			IsHot = _Convert.StrToBool(rowInfo["isHot"].ToString(), false);
			IsAllowComments = _Convert.StrToBool(rowInfo["isAllowComments"].ToString(), false);
			ToUserId = rowInfo["ToUserId"].ToString();
			WaterMarkConfig = rowInfo["WaterMarkConfig"].ToString();
		}

		/// <summary>
		/// 析构函数,销毁类时自动调用_Dispose函数,释放相关资源
		/// </summary>
		~News()
		{
			// The finalizer and Dispose share _Dispose, and Dispose also suppresses finalization,
			// so the flag is set at most once.
			_Dispose();
		}

		/// <summary>
		///  释放使用的所有资源
		/// </summary>
		public void Dispose()
		{
			_Dispose();
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// 释放对象资源
		/// </summary>
		private void _Dispose()
		{
			if (isDispose)
			{
				return;
			}

			isDispose = true;
		}

		/// <summary>
		/// 保存对此新闻的修改
		/// </summary>
		/// <returns></returns>
		public override bool Update(out string erMsg)
		{
			erMsg = string.Empty;

			// VerifyUpdate decides whether saving is allowed and supplies erMsg.
			if (!VerifyUpdate(out erMsg))
			{
				return false;
			}

			// The fields and values arrays are parallel, 21 entries each, and their order must
			// match. For example, DeviceP pairs with IsPc and DeviceApp pairs with IsApp. Id is
			// left out, so the key is never overwritten.
			FieldCollect fields = new FieldCollect(new string[]{"DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus",
																"DeviceP", "DeviceM", "DeviceW", "DeviceApp", "Title", "Author", "CopyFrom", "ClickCount", "isHot",
																"isAllowComments", "UserId", "ToUserId", "WaterMarkConfig", "TypeId"});
			FieldValueCollect values = new FieldValueCollect(new object[]{SitePublicFunction.FormatDateTimeToString(DateTime), IsAudited, ReleVirtualType,
															HtmlFileName, UpdateHTML, HtmlSaveDirectory, LastDevStatus,
															IsPc, IsMobile, IsWeixin, IsApp,
															Title, Author, CopyFrom, ClickCount, IsHot, IsAllowComments, UserId, ToUserId, WaterMarkConfig, TypeId});

			if (!OpenFactory(true))
			{
				erMsg = SitePublicFunction.BuildReturnMsg(1);
				return false;
			}

			try
			{
				// An affected-row count below 1 means no row with this Id was written, which is
				// treated as a failure.
				if (Factory.Update(TableName, fields, values, "Id=" + ID) < 1)
				{
					erMsg = SitePublicFunction.BuildReturnMsg(1);
					CloseFactory(true);
					return false;
				}

				// Device data is saved only after the master row succeeds; if it fails, the
				// factory is closed with true, as on the other failure paths.
				if (!SaveDeviceData(out erMsg))
				{
					CloseFactory(true);
					return false;
				}
			}
			catch (Exception ex)
			{
				CloseFactory(true);
				// On an exception, the cached entry keyed "News." plus the Id is dropped and the
				// exception message is returned in erMsg.
				Cache.CacheData.Remove("News." + ID);
				erMsg = ex.Message;
				SitePublicFunction.BuildReturnMsg(ex.Message);
				return false;
			}
			CloseFactory(false);

			// The query cache and this object's cache are refreshed only after both writes succeed
			// and the factory is closed with false.
			Query.QueryCacheProxy.Update(this);
			ClearCache();

			return true;
		}

		/// <summary>
		/// 获取当前访问的新闻
		/// </summary>
		/// <returns>新闻实例</returns>
		public static News Current()
		{
			// Reads the article id from the query-string parameter named "Id".
			return Current("Id");
		}

		/// <summary>
		/// 获取当前访问的新闻
		/// </summary>
		/// <param name="urlNewParam">URL参数名</param>
		/// <returns>新闻实例</returns>
		public static News Current(string urlNewParam)
		{
			// A missing or non-numeric parameter parses to -1. For example, "?Id=42" yields 42,
			// while "?Id=abc" is reported as a system error and returns null.
			long id = _Convert.StrToLong(HttpContext.Current.Request.QueryString[urlNewParam], -1);
			if (id <= 0)
			{
				SitePublicFunction.SysError(new Exception("无效的新闻URL参数:" + urlNewParam));
				return null;
			}

			News news = News.Create(id);
			// An id that matches no row yields an instance whose ID is below 1, which is reported
			// in the same way and returns null.
			if (news.ID < 1)
			{
				SitePublicFunction.SysError(new Exception("无效的新闻:" + urlNewParam));
				return null;
			}

			return news;
		}
	}
}

/*
 * Loads, caches and saves one job-application record from the table whose id is TableID: identity,
 * contact, schooling, salary and attachment columns on top of the shared DataContent ones. The
 * static Create overloads route through ServiceFactoryCreator, which keeps instances under
 * "Resume.{id}" and otherwise uses the protected id constructor, the row constructor or one
 * batched IN query. Both constructors finish in Init, which calls base.Init before reading the
 * resume columns. Update writes all 34 columns except Id, saves device data under the same open
 * factory, then refreshes the query cache and clears the cache. Current maps a query-string id to
 * a loaded resume or null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Log;
using IService = SolteVex.Site.Business.Navigate.Base.IService;

namespace SolteVex.Site.Business.Navigate.Public
{   
    /// <summary>
    /// 简历  公共属性
    /// </summary>
    public class Resume : DataContent, IDisposable
    {
        /// <summary>
        /// Flips to true on the first _Dispose call; the finalizer and Dispose both go through
        /// _Dispose, so repeat calls do nothing.
        /// </summary>
        private bool isDispose;

        /// <summary>
        /// 表ID
        /// </summary>
        public static long TableID = 26;
        /// <summary>
        /// 查询字段列表
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML",
            "HtmlSaveDirectory", "LastDevStatus", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "JobId", "Name", "Sex", "isMarry","Age", "Height", "School", "Education", "Professional", "Gradution", "Household",
	"Telephone", "Mobile", "Email", "Address", "PostCode", "PictureUrl", "PresentSalary", "ExpectedSalary", "FileUrl", "NativePlace","Area","ClientIp" };

        /// <summary>
        /// 求职ID
        /// </summary>
        public string JobId { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        public string Sex { get; set; }
        /// <summary>
        /// 是否已婚
        /// </summary>
        public bool IsMarry { get; set; }
        /// <summary>
        /// 年龄
        /// </summary>
        public int Age { get; set; }
        /// <summary>
        /// 身高
        /// </summary>
        public int Height { get; set; }
        /// <summary>
        /// 毕业院校
        /// </summary>
        public string School { get; set; }
        /// <summary>
        /// 学历
        /// </summary>
        public string Education { get; set; }
        /// <summary>
        /// 专业
        /// </summary>
        public string Professional { get; set; }
        /// <summary>
        /// 毕业时间
        /// </summary>
        public string Gradution { get; set; }
        /// <summary>
        /// 户口
        /// </summary>
        public string Household { get; set; }
        /// <summary>
        /// 联系电话
        /// </summary>
        public string Telephone { get; set; }
        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile { get; set; }
        /// <summary>
        /// 电子邮件
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// 联系地址
        /// </summary>
        public string Address { get; set; }
        /// <summary>
        /// 邮编
        /// </summary>
        public string PostCode { get; set; }
        /// <summary>
        /// 图片URL
        /// </summary>
        public string PictureUrl { get; set; }
        /// <summary>
        /// 现在薪水
        /// </summary>
        public string PresentSalary { get; set; }
        /// <summary>
        /// 期望薪水
        /// </summary>
        public string ExpectedSalary { get; set; }
        /// <summary>
        /// 附件
        /// </summary>
        public string FileUrl { get; set; }
        /// <summary>
        /// 籍贯
        /// </summary>
        public string NativePlace { get; set; }
        /// <summary>
        /// 居住地
        /// </summary>
        public string Area { get; set; }
        /// <summary>
        /// 客户端IP
        /// </summary>
        public string ClientIp { get; set; }

        /// <summary>
        /// 创建简历实例
        /// </summary>
        public static Resume Create()
        {
            // Gives an empty instance without any query: the id constructor sees -1, sets ID to -1
            // and returns.
            return new Resume( -1 );
        }

        /// <summary>
        /// 根据ID创建简历实例
        /// </summary>
        /// <param name="id">简历ID</param>
        public static Resume Create( long id )
        {
            // Looks up "Resume.{id}" first; on a miss the id constructor queries the table, and
            // the result is cached for DataCacheTime.栏目简历 seconds.
            return ServiceFactoryCreator.Create<Resume>( id, (int)SitePublicEnum.DataCacheTime.栏目简历 );
        }

        /// <summary>
        /// 根据数据行创建简历实例
        /// </summary>
        /// <param name="rowInfo">数据行</param>
        public static Resume Create( DataRow rowInfo )
        {
            // Builds from a row already in hand, with no query, and caches it under "Resume." plus
            // the row's Id; the batch methods below reach this overload through reflection for
            // every row they fetch.
            return ServiceFactoryCreator.Create<Resume>( rowInfo, (int)SitePublicEnum.DataCacheTime.栏目简历 );
        }

        public static List<IDataContent> Create( long[] ids )
        {
            // Keeps the order of ids and leaves out any id that is neither cached nor returned by
            // the query.
            return ServiceFactoryCreator.Create<Resume, IDataContent>( TableID, ids, QueryFields );
        }

        public static List<IService> CreateGeneral( long[] ids )
        {
            return ServiceFactoryCreator.Create<Resume, IService>( TableID, ids, QueryFields );
        }

        /// <summary>
        /// 由ID构造
        /// </summary>
        /// <param name="id">简历ID</param>
        protected Resume( long id )
        {
            base.TableID = TableID; 
            if( id <= 0 || !OpenFactory( false ) )
            {
                ID = -1;

                return;
            }
            DataTable dtResultSet = null;
            try
            {
                // id is a long already known to be above 0, so the filter holds digits only;
                // QueryFields must list every column Init reads, or the row indexer there throws.
                dtResultSet = Factory.Open( TableName, // 表名
                    new Factory.FieldCollect( QueryFields ), // 字段列表
                    "Id=" + id, // 查询条件
                    string.Empty, // 排序
                    0, // 起始记录ID
                    0 ); //最大记录数
            }
            catch( Exception e )
            {
                CloseFactory( true );
                SitePublicFunction.RecordError( e );
                return;
            }
            // Closed before parsing, so the connection is not held during Init; a failed query
            // above closed with true instead and skipped Init.
            CloseFactory( false );

            // An empty result leaves the instance without Init.
            if( dtResultSet == null || dtResultSet.Rows.Count == 0 )
                return;
            Init( dtResultSet.Rows[0] );

            dtResultSet.Dispose();
        }

        /// <summary>
        /// 由结果集构造
        /// </summary>
        /// <param name="rowInfo">包含简历信息的结果集</param>
        protected Resume( DataRow rowInfo )
        {
            base.TableID = TableID; 
            Init( rowInfo );
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="rowInfo">数据行</param>
        protected override void Init( DataRow rowInfo )
        {
            // A null row marks the instance as missing with ID -1, and base.Init is not reached.
            if( rowInfo == null )
            {
                ID = -1;
                return;
            }

            //由基类最先获取的字段信息
            base.Init( rowInfo );

            // Text columns are read with ToString, so a DBNull value gives an empty string rather
            // than null.
            JobId = rowInfo["JobId"].ToString();
            Sex = rowInfo["Sex"].ToString();
            // The column is spelled isMarry in the table; false is the default passed for a value
            // StrToBool cannot read.
            IsMarry = _Convert.StrToBool( rowInfo["isMarry"].ToString(), false );
            // Age and Height pass 0 as the default for empty or non-numeric values.
            Age = _Convert.StrToInt( rowInfo["Age"].ToString(), 0 );
            Height = _Convert.StrToInt( rowInfo["Height"].ToString(), 0 );
            Name = rowInfo["Name"].ToString();
            Telephone = rowInfo["Telephone"].ToString();
            Mobile = rowInfo["Mobile"].ToString();
            Email = rowInfo["Email"].ToString();
            Address = rowInfo["Address"].ToString();
            PostCode = rowInfo["PostCode"].ToString();
            School = rowInfo["School"].ToString();
            Education = rowInfo["Education"].ToString();
            Professional = rowInfo["Professional"].ToString();
            Gradution = rowInfo["Gradution"].ToString();
            Household = rowInfo["Household"].ToString();
            Telephone = rowInfo["Telephone"].ToString();
            Email = rowInfo["Email"].ToString();
            Address = rowInfo["Address"].ToString();
            PostCode = rowInfo["PostCode"].ToString();
            PictureUrl = rowInfo["PictureUrl"].ToString();
            PresentSalary = rowInfo["PresentSalary"].ToString();
            ExpectedSalary = rowInfo["ExpectedSalary"].ToString();
            FileUrl = rowInfo["FileUrl"].ToString();
            NativePlace = rowInfo["NativePlace"].ToString();
            Area = rowInfo["Area"].ToString();
            ClientIp = rowInfo["ClientIp"].ToString();
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~Resume()
        {
            _Dispose();
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize( this );
        }

        private void _Dispose()
        {
            if( isDispose )
                return;

            isDispose = true;
        }

        /// <summary>
        /// 更新简历 字段.
        /// </summary>
        /// <returns>成功返回TRUE，失败返回FALSE</returns>
        public override bool Update( out string erMsg )
        {
            erMsg = string.Empty;

            // When VerifyUpdate refuses, its message goes back to the caller and nothing is
            // written.
            if( !VerifyUpdate( out erMsg ) )
                return false;

            // Names and values pair by index, 34 of each: the four Device columns take IsPc,
            // IsMobile, IsWeixin and IsApp, and isMarry takes IsMarry. Id is left out because it
            // is the WHERE key, so a new column must go at the same position in both lists.
            Factory.FieldCollect fields = new Factory.FieldCollect( new string[] {
				"DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "JobId", "Name", "Sex", "isMarry",
				"Age", "Height", "School", "Education", "Professional", "Gradution", "Household", "Telephone", "Mobile", "Email", "Address",
				"PostCode", "PictureUrl", "PresentSalary", "ExpectedSalary", "FileUrl", "NativePlace", "Area" ,"ClientIp"
			} );

            Factory.FieldValueCollect values = new Factory.FieldValueCollect( new object[] {
				SitePublicFunction.FormatDateTimeToString(DateTime), IsAudited, ReleVirtualType, HtmlFileName, UpdateHTML, HtmlSaveDirectory, LastDevStatus, IsPc, IsMobile, IsWeixin, IsApp, JobId, Name, Sex, IsMarry,
				Age, Height, School, Education, Professional, Gradution, Household, Telephone, Mobile, Email, Address,
				PostCode, PictureUrl, PresentSalary, ExpectedSalary, FileUrl, NativePlace, Area ,ClientIp
			} );

            // If the factory cannot be opened for this write, message code 1 is returned before
            // any SQL runs.
            if( !OpenFactory( true ) )
            {
                erMsg = SitePublicFunction.BuildReturnMsg( 1 );
                return false;
            }

            long affectNum = -1;

            try
            {
                // affectNum keeps the row count; below 1 no record had this ID, so the factory
                // closes with true and false is returned with erMsg as VerifyUpdate left it.
                if( ( affectNum = Factory.Update( TableName, fields, values, "Id=" + ID ) ) < 1 )
                {
                    CloseFactory( true );
                    return false;
                }

                // Device data is saved while the factory is still open, ahead of the final
                // CloseFactory(false); a failure closes with true and returns SaveDeviceData's
                // message.
                if (!SaveDeviceData(out erMsg))
                {
                    CloseFactory(true);
                    return false;
                }
            }
            catch( Exception e )
            {
                // On an exception the cached "Resume.{ID}" entry, the key ServiceFactoryCreator
                // writes, is removed, and the exception text is returned in erMsg.
                CloseFactory( true );

                // 清空缓存
                CacheData.Remove( "Resume." + ID );
                erMsg = e.Message;

                SolteVex.Site.Business.SitePublicFunction.BuildReturnMsg( e.Message );
                return false;
            }

            if( affectNum < 1 )
            {
                CloseFactory( true );
                return false;
            }

            // The factory is closed with false only after both the write and the device save
            // succeed; the query cache update and then ClearCache follow.
            CloseFactory( false );

            // 检测查询缓存需要更新
            SolteVex.Site.Business.Query.QueryCacheProxy.Update( this );

            // 清空缓存
            ClearCache();

            return true;
        }
        /// <summary>
        /// 当前页id
        /// </summary>
        /// <returns></returns>
        public static Resume Current()
        {
            return Current("Id");
        }
        /// <summary>
        /// 网站 内页
        /// </summary>
        /// <param name="urlResumeParam"></param>
        /// <returns></returns>
        public static Resume Current(string urlResumeParam)
        {
            // HttpContext.Current must be set, so this works only during a request; a missing or
            // non-numeric parameter becomes -1 and fails the check below.
            long id = _Convert.StrToLong(HttpContext.Current.Request.QueryString[urlResumeParam], -1);
            if (id <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的简历URL参数:" + urlResumeParam));
                return null;
            }

            Resume currentResume = Resume.Create(id);

            // An ID below 1 means Create did not produce a loaded resume; the error goes to
            // SysError and null is returned.
            if (currentResume.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的简历栏目:" + urlResumeParam));
                return null ;
            }

            return currentResume;
        }
    }
}

/*
 * Holds one resume record from table 26 as typed properties and writes it back. Loading goes
 * through the protected constructors. The id form opens the factory, reads the matching row with
 * QueryFields and hands it to Init, which runs base.Init and then copies each resume column.
 * Update writes the same columns, minus Id, in one transaction together with the device data, and
 * optionally clears the cache afterwards. The static Create overloads build instances directly or
 * through ServiceFactoryCreator, and Current resolves the resume named in the request's query
 * string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;

using Shove;
using Shove.Database;

namespace SolteVex.Site.Business.Navigate.Public
{
    #region 简历

    public class Resume : SolteVex.Site.Business.Navigate.Base.DataContent, IDisposable
    {
        /// <summary>
        /// Set by the first _Dispose call from Dispose or the finalizer; later calls see it and
        /// return at once, and nothing else is released.
        /// </summary>
        private bool isDispose = false;

        #region Property

        /// <summary>
        /// 职位Id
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
        /// 婚否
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
        /// 毕业学校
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
        /// 户籍
        /// </summary>
        public string Household { get; set; }

        /// <summary>
        /// 固定电话
        /// </summary>
        public string Telephone { get; set; }

        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 电子邮箱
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
        /// 个人照片地址
        /// </summary>
        public string PictureUrl { get; set; }

        /// <summary>
        /// 现任工资
        /// </summary>
        public string PresentSalary { get; set; }

        /// <summary>
        /// 期望工资
        /// </summary>
        public string ExpectedSalary { get; set; }

        /// <summary>
        /// 附件url
        /// </summary>
        public string FileUrl { get; set; }

        /// <summary>
        /// 籍贯
        /// </summary>
        public string NativePlace { get; set; }

        /// <summary>
        /// 小区
        /// </summary>
        public string Area { get; set; }

        /// <summary>
        /// 客户端Ip
        /// </summary>
        public string ClientIp { get; set; }

        #endregion

        #region Create

        public static Resume Create()
        {
            // Builds an empty resume without the factory creator; -1 makes the id constructor skip
            // the database and set ID to -1.
            return new Resume(-1);
        }

        public static Resume Create(long id)
        {
            // Lookup by id and by row goes through ServiceFactoryCreator with the argument 120,
            // while the id-array overloads pass TableID and QueryFields instead.
            return Service.Base.ServiceFactoryCreator.Create<Resume>(id, 120);
        }

        public static Resume Create(DataRow rowInfo)
        {
            return Service.Base.ServiceFactoryCreator.Create<Resume>(rowInfo, 120);
        }

        public static List<SolteVex.Site.Business.Navigate.Base.IDataContent> Create(long[] ids)
        {
            return Service.Base.ServiceFactoryCreator.Create<Resume, SolteVex.Site.Business.Navigate.Base.IDataContent>(TableID, ids, QueryFields);
        }

        public static List<SolteVex.Site.Business.Navigate.Base.IService> CreateGeneral(long[] ids)
        {
            return Service.Base.ServiceFactoryCreator.Create<Resume, SolteVex.Site.Business.Navigate.Base.IService>(TableID, ids, QueryFields);
        }

        protected Resume(long id)
        {
            base.TableID = TableID;

            // A non-positive id or a factory that won't open leaves ID at -1; the id check runs
            // first, so no connection is attempted for id <= 0.
            if (id <= 0 || !OpenFactory(false))
            {
                ID = -1;
                return;
            }

            DataTable table = null;

            try
            {
                table = Factory.Open(TableName,
                                new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception e)
            {
                // A query exception closes with true, records the error and returns with no Init,
                // so the properties keep their defaults.
                CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return;
            }

            // Every path that got past the open closes the factory exactly once, either here or in
            // the catch above.
            CloseFactory(false);

            // An id with no row returns without Init; Current turns this case, seen as ID < 1,
            // into a null result.
            if (table == null || table.Rows.Count == 0)
            {
                return;
            }

            Init(table.Rows[0]);
            table.Dispose();
        }

        protected Resume(DataRow rowInfo)
        {
            // Rows passed here must carry every column Init reads, since DataRow's string indexer
            // throws ArgumentException for an unknown column name; QueryFields covers this for
            // rows loaded by id.
            base.TableID = TableID;

            Init(rowInfo);
        }

        protected override void Init(DataRow rowInfo)
        {
            // A null row marks the object as not found with ID -1 instead of throwing.
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }

            // Base columns are filled first, then the resume-specific ones below.
            base.Init(rowInfo);

            // Text columns go through ToString, so a database NULL (DBNull) becomes an empty
            // string rather than null.
            JobId = rowInfo["JobId"].ToString();
            Sex = rowInfo["Sex"].ToString();
            // Unparsable or empty values fall back to defaults: isMarry to false, Age and Height
            // to 0; a NULL Age becomes "" and then 0.
            IsMarry = _Convert.StrToBool(rowInfo["isMarry"].ToString(), false);
            Age = _Convert.StrToInt(rowInfo["Age"].ToString(), 0);
            Height = _Convert.StrToInt(rowInfo["Height"].ToString(), 0);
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
        #endregion

        /// <summary>
        /// The finalizer and Dispose both end in _Dispose; Dispose suppresses finalization, so
        /// after an explicit Dispose the finalizer does not run.
        /// </summary>
        ~Resume()
        {
            _Dispose();
        }

        public  void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        private  void _Dispose()
        {
            if (isDispose)
            {
                return;
            }

            isDispose = true;
        }
        #region Update
        public override bool Update(bool isClearCache, out string erMsg)
        {
            erMsg = string.Empty;
            // Stops before any database work when VerifyUpdate fails, leaving erMsg as
            // VerifyUpdate set it.
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }

            // Pairs position by position with the 34 values below and matches QueryFields minus
            // Id, which appears only in the WHERE clause; adding a column means adding it to both
            // lists at the same index.
            Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { 
                "DateTime", 
                "IsAudited", 
                "ReleVirtualType", 
                "HtmlFileName", 
                "UpdateHTML", 
                "HtmlSaveDirectory", 
                "LastDevStatus", 
                "DeviceP", 
                "DeviceM", 
                "DeviceW", 
                "DeviceApp", 
                "JobId", 
                "Name", 
                "Sex", 
                "isMarry", 
                "Age", 
                "Height", 
                "School", 
                "Education", 
                "Professional", 
                "Gradution", 
                "Household", 
                "Telephone", 
                "Mobile", 
                "Email", 
                "Address", 
                "PostCode", 
                "PictureUrl" ,
                "PresentSalary" ,
                "ExpectedSalary" ,
                "FileUrl" ,
                "NativePlace" ,
                "Area" ,
                "ClientIp" 
            });

            // DateTime is written as the string from FormatDateTimeToString; LastDevStatus is
            // written as currently held, not recomputed from the flags as JobTypeCollection.Add
            // does.
            Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { 
                SitePublicFunction.FormatDateTimeToString(this.DateTime), 
                this.IsAudited, 
                this.ReleVirtualType, 
                this.HtmlFileName, 
                this.UpdateHTML, 
                this.HtmlSaveDirectory, 
                this.LastDevStatus, 
                this.IsPc, 
                this.IsMobile, 
                this.IsWeixin, 
                this.IsApp, 
                this.JobId, 
                this.Name, 
                this.Sex, 
                this.IsMarry, 
                this.Age, 
                this.Height, 
                this.School, 
                this.Education, 
                this.Professional, 
                this.Gradution, 
                this.Household, 
                this.Telephone, 
                this.Mobile, 
                this.Email, 
                this.Address, 
                this.PostCode, 
                this.PictureUrl ,
                this.PresentSalary ,
                this.ExpectedSalary ,                
                this.FileUrl ,
                this.NativePlace ,
                this.Area ,
                this.ClientIp 
            });

            // One transaction covers the row update and SaveDeviceData, so a device-data failure
            // also undoes the row change.
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // Zero rows updated, for example when ID matches no row, rolls back and returns
                // false with erMsg left as VerifyUpdate set it.
                if (Factory.Update(TableName, fields, values, "Id=" + ID) < 1)
                {
                    CloseFactory(true);
                    return false;
                }
            }
            catch (Exception e)
            {
                CloseFactory(true);
                // On an exception the cached entry keyed "Resume." plus the id is removed, so a
                // later read is not served that entry.
                SolteVex.Site.Cache.CacheData.Remove("Resume." + this.ID);
                erMsg = e.Message;
                SitePublicFunction.BuildReturnMsg(e.Message);
                return false;
            }

            if (!SaveDeviceData(out erMsg))
            {
                CloseFactory(true);
                return false;
            }

            CloseFactory(false);

            // Cache clearing happens only after the commit, and only when the caller passes true.
            if (isClearCache)
            {
                ClearCache();
            }
            return true;
        }

        /// <summary>
        /// new hides the base statics; this table id and column list are what the id constructor
        /// and the batch Create overloads use.
        /// </summary>
        public static new long TableID = 26;
        public static new string[] QueryFields = new string[] { 
            "Id", 
            "DateTime", 
            "IsAudited", 
            "ReleVirtualType", 
            "HtmlFileName", 
            "UpdateHTML", 
            "HtmlSaveDirectory", 
            "LastDevStatus", 
            "DeviceP", 
            "DeviceM", 
            "DeviceW", 
            "DeviceApp", 
            "JobId", 
            "Name", 
            "Sex", 
            "isMarry", 
            "Age", 
            "Height", 
            "School", 
            "Education", 
            "Professional", 
            "Gradution", 
            "Household", 
            "Telephone", 
            "Mobile", 
            "Email", 
            "Address", 
            "PostCode", 
            "PictureUrl" ,
            "PresentSalary" ,
            "ExpectedSalary" ,
            "FileUrl" ,
            "NativePlace" ,
            "Area" ,
            "ClientIp" 
        };
        #endregion

        public static Resume Current()
        {
            return Current("Id");
        }
        public static Resume Current(string urlResumeParam)
        {
            // Example: a missing or non-numeric parameter converts to -1, logs an
            // invalid-parameter error and returns Create(-1), an object with ID -1.
            long ResumeId = _Convert.StrToLong(HttpContext.Current.Request.QueryString[urlResumeParam], -1);
            if (ResumeId <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的简历URL参数:" + urlResumeParam));
                return Create(-1);
            }

            Resume Resume = Resume.Create(ResumeId);
            // Unlike the parameter check above, a valid id with no matching record returns null,
            // so callers must handle both an object with ID -1 and null; AdvisoryType.Current
            // returns the object in this case.
            if (Resume.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的简历栏目:" + urlResumeParam));
                return null;
            }

            return Resume;
        }
    }

    #endregion

}

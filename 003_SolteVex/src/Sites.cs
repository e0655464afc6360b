using System;
using System.Data;
using SolteVex.MessageClient;

namespace SolteVex
{
    /// <summary>
    /// 一个网站的资料：用户本机数据库中 t_sites（自己拥有的网站）或 t_usesites（被授权使用的网站）的一行。
    /// </summary>
    public class Sites
    {
        public long Id = -1;
        public long UnifyId = -1;
        public string Name = "";
        public string Alias = "";
        public string Description = "";
        public string Company = "";
        public string Url = "";
        public long OwnerId = -1;
        public long CreaterId = -1;
        public int Source = 0;
        public long SiteType = -1;
        public long ProvinceId = -1;
        public long CityId = -1;
        public long AreaId = -1;
        public string Guid = "";
        public string CountPassword = "";
        public DateTime CreateDate = DateTime.Now;
        public string DirectoryPath = "";
        public string SiteBuilderVersion = "";
        public string FtpIp = "";
        public int FtpPort = 21;
        public string FtpUser = "";
        public string FtpPass = "";
        public string FtpRootDir = "";
        public string m_Domain = "";
        public int m_On = 0;
        public int m_Style = 0;
        public string m_Style_Range = "";
        public int m_State = 0;
        public int m_Period = 0;

        /// <summary>
        /// 按网站编号取网站（先找自己拥有的，再找被授权使用的）；没有时为 null
        /// </summary>
        public static Sites GetSiteInformationByUnifyId(long unifyId, long userId)
        {
            return Find("UnifyId = " + unifyId, userId);
        }

        /// <summary>
        /// 按网站的本机目录（工程路径）取网站；没有时为 null
        /// </summary>
        public static Sites GetSiteInformationByGuid(string projPath, long userId)
        {
            if (string.IsNullOrEmpty(projPath)) return null;
            string path = projPath.TrimEnd('\\', '/').Replace("'", "''");
            return Find("rtrim(DirectoryPath, '\\/') = '" + path + "' or Guid = '" + projPath.Replace("'", "''") + "'", userId);
        }

        private static Sites Find(string where, long userId)
        {
            foreach (string table in new string[] { "t_sites", "t_usesites" })
            {
                DataTable dt = SQLiteHelper.GetDataTable("select * from " + table + " where " + where + " limit 1", userId);
                if (dt != null && dt.Rows.Count > 0)
                {
                    return FromRow(dt.Rows[0]);
                }
            }
            return null;
        }

        private static Sites FromRow(DataRow dr)
        {
            Sites s = new Sites();
            s.Id = Long(dr, "Id", -1);
            s.UnifyId = Long(dr, "UnifyId", -1);
            s.Name = Str(dr, "Name");
            s.Alias = Str(dr, "site_alias");
            s.Description = Str(dr, "description");
            s.Company = Str(dr, "company_name");
            s.Url = Str(dr, "domain_name");
            s.OwnerId = Long(dr, "owner_id", -1);
            s.CreaterId = Long(dr, "creater_id", -1);
            s.Source = (int)Long(dr, "source", 0);
            s.SiteType = Long(dr, "trade_type_id", -1);
            s.ProvinceId = Long(dr, "province_id", -1);
            s.CityId = Long(dr, "city_id", -1);
            s.AreaId = Long(dr, "area_id", -1);
            s.Guid = Str(dr, "Guid");
            s.CountPassword = Str(dr, "count_password");
            s.CreateDate = Shove._Convert.StrToDateTime(Str(dr, "create_time"), DateTime.Now.ToString());
            s.DirectoryPath = Str(dr, "DirectoryPath");
            s.SiteBuilderVersion = Str(dr, "SiteBuilderVersion");
            s.FtpIp = Str(dr, "ftp_ip");
            s.FtpPort = (int)Long(dr, "ftp_port", 21);
            s.FtpUser = Str(dr, "ftp_username");
            s.FtpPass = Str(dr, "ftp_password");
            s.FtpRootDir = Str(dr, "ftp_path");
            s.m_Domain = Str(dr, "m_domain_name");
            s.m_On = (int)Long(dr, "m_on", 0);
            s.m_Style = (int)Long(dr, "m_style", 0);
            s.m_Style_Range = Str(dr, "m_style_range");
            s.m_State = (int)Long(dr, "m_state", 0);
            return s;
        }

        private static string Str(DataRow dr, string column)
        {
            if (!dr.Table.Columns.Contains(column) || dr[column] == DBNull.Value) return "";
            return dr[column].ToString();
        }

        private static long Long(DataRow dr, string column, long defaultValue)
        {
            return Shove._Convert.StrToLong(Str(dr, column), defaultValue);
        }
    }
}

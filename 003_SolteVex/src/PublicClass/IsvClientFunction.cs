using System;
using System.Data;
using System.Drawing;
using System.IO;
using SolteVex.MessageClient;

namespace SolteVex.PublicClass
{
    /// <summary>
    /// 应用（ISV）的本机数据：共用库 T_Applications / T_ApplicationTypes 与用户库 t_sites / t_usesites 中的应用和实例，
    /// 以及应用图标（base64 文本）的转换。
    /// </summary>
    public class IsvClientFunction
    {
        /// <summary>
        /// base64 文本表示的图片；不是图片时为 null
        /// </summary>
        public static Image Base64StringToImage(string strbase64)
        {
            try
            {
                byte[] data = Convert.FromBase64String(strbase64);
                using (MemoryStream ms = new MemoryStream(data))
                {
                    return new Bitmap(Image.FromStream(ms));
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 把 base64 文本表示的图片存为 PNG 文件
        /// </summary>
        public static void Base64StringToImage(string strbase64, string savePath)
        {
            using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(strbase64)))
            using (Image img = Image.FromStream(ms))
            {
                string dir = Path.GetDirectoryName(savePath);
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                img.Save(savePath, System.Drawing.Imaging.ImageFormat.Png);
            }
        }

        /// <summary>
        /// 订单流水号：时间（到毫秒）加四位随机数
        /// </summary>
        public static string CreatedSerialNumber()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmssfff") + new Random().Next(1000, 10000).ToString();
        }

        /// <summary>
        /// 应用分类（T_ApplicationTypes）
        /// </summary>
        public static DataTable GetAppItemsList()
        {
            return SQLiteHelper.GetDataTable("select [UnifyId],[Name] from T_ApplicationTypes order by [Order],[UnifyId]");
        }

        /// <summary>
        /// 应用的创建者编号；没有该应用时为 -1
        /// </summary>
        public static long GetApplicationCreateId(long appId)
        {
            return ApplicationValue(appId, "EimsId", -1);
        }

        /// <summary>
        /// 应用所属的分类；没有该应用时为 -1
        /// </summary>
        public static long GetAppTypeByAppId(long appId)
        {
            return ApplicationValue(appId, "TypeId", -1);
        }

        /// <summary>
        /// 是私有应用（只有授权的用户可以安装）
        /// </summary>
        public static bool CheckIsPrivateApp(long appId)
        {
            return ApplicationValue(appId, "is_private", 0) == 1;
        }

        /// <summary>
        /// 应用实例（网站）的拥有者：先找当前用户自己的，再找被授权使用的；没有时为 -1
        /// </summary>
        public static long GetInstallOwnerId(long instanceId)
        {
            foreach (string table in new string[] { "t_sites", "t_usesites" })
            {
                DataTable dt = SQLiteHelper.GetDataTable("select [owner_id] from " + table + " where [UnifyId] = " + instanceId, PublicValue.currentLoginedUser.ID);
                if (dt != null && dt.Rows.Count > 0) return Shove._Convert.StrToLong(dt.Rows[0][0].ToString(), -1);
            }
            return -1;
        }

        private static long ApplicationValue(long appId, string column, long defaultValue)
        {
            DataTable dt = SQLiteHelper.GetDataTable("select [" + column + "] from T_Applications where [UnifyId] = " + appId);
            if (dt == null || dt.Rows.Count == 0) return defaultValue;
            return Shove._Convert.StrToLong(dt.Rows[0][0].ToString(), defaultValue);
        }
    }
}

/*
 * Builds the text for the upgrade result window and passes it to the FrmUpgrdeSucess base
 * constructor. The text has three lines, one each for the client platform, the site and the site
 * data, joined with Environment.NewLine. Each line reports whether that part was upgraded and
 * shows the name part of its version.
 */
using System;

namespace SolteVex.SystemForms.TorneniaUpdate
{
    /// <summary>
    /// 升级结果窗体：列出客户端平台、网站、网站数据三部分升级后的版本。
    /// </summary>
    public class TorneniaUpdateSucess : FrmUpgrdeSucess
    {
        public TorneniaUpdateSucess(bool updateTerrace, bool updateSite, bool updateData, string terraceVersion, string siteVersion, string siteDataVersion)
            : base(ResultText("客户端平台", updateTerrace, terraceVersion) + Environment.NewLine
                + ResultText("网站", updateSite, siteVersion) + Environment.NewLine
                + ResultText("网站数据", updateData, siteDataVersion))
        {
            this.Name = "TorneniaUpdateSucess";
        }

        // 版本文字为 "名称,编号"，显示名称部分
        private static string ResultText(string name, bool updated, string version)
        {
            // A null or empty version adds nothing after the status. Example: name "网站", updated
            // true and "2.1,35" give "网站：已升级2.1".
            string text = string.IsNullOrEmpty(version) ? "" : version.Split(',')[0];
            return name + (updated ? "：已升级" : "：已是最新版本 ") + text;
        }
    }
}

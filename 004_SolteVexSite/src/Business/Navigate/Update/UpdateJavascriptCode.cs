/*
 * Patches two known JavaScript snippets in a site folder by regular-expression replacement. The
 * first patch targets m/js/xn_Effect.js, and the second targets every *.js file directly under js.
 * A file is rewritten only when its pattern matches, after a timestamped backup copy is written
 * beside it; a failed backup is logged and the replacement still goes ahead. Neither replacement
 * text matches its own pattern, so running the method again leaves already-patched text unchanged.
 */
using System;
using System.Text;

using System.IO;
using System.Text.RegularExpressions;
using SolteVex.Site.Log;
using System.Threading;

namespace SolteVex.Site.Business.Navigate.Update
{
    public class UpdateJavascriptCode
    {


        public void ReplaceJavascript(DirectoryInfo folder)
        {
            Thread.Sleep(100);

            // A fresh DirectoryInfo is built so that Exists reflects the disk now rather than the
            // state cached by the passed-in instance.
            folder = new DirectoryInfo(folder.FullName);
            if (!folder.Exists) { return; }


            #region xn_Effect.js
            FileInfo file = new FileInfo(folder.FullName + "/m/js/xn_Effect.js");
            if (file.Exists)
            {
                // Matches an indexed-item selector with any numeric index followed by a .src
                // assignment; every match is replaced with one fixed selector that uses index 1.
                const string partten = @"\$q\(""#EIMS_C_10005_\d+_IndexItem""\)\[0\].*\.src[\s\S]=";

                string content = File.ReadAllText(file.FullName, Encoding.UTF8);
                if (Regex.IsMatch(content, partten, RegexOptions.IgnoreCase))
                {
                    try
                    {
                        // The backup name adds a suffix and a yyyyMMddHHmmss stamp, so each run
                        // keeps its own copy.
                        File.WriteAllText(file.FullName + ".bak升级备份_" + DateTime.Now.ToString("yyyyMMddHHmmss"), content, Encoding.UTF8);
                    }
                    catch (Exception ex)
                    {
                        RuntimeLog.Write.Error("备份" + file.FullName + "文件失败", ex);
                    }

                    try
                    {
                        content = Regex.Replace(content, partten, "$q(\"#EIMS_C_10005_1_IndexItem .pro_view_tu_fram\")[0].src =", RegexOptions.IgnoreCase);

                        File.WriteAllText(file.FullName, content, Encoding.UTF8);
                        RuntimeLog.Write.Warning("替换-->10005控件xn_Effect.js，替换成功");

                    }
                    catch (Exception ex)
                    {
                        RuntimeLog.Write.Error("替换代码" + file.FullName, ex);
                    }
                }
            }

            #endregion




            //错误处理修复
            folder = new DirectoryInfo(folder.FullName + "/js");
            // The js folder is resolved from the original root, because the first reassignment
            // kept the same path.
            if (folder.Exists)
            {

                const string partten = @"else[\s\S]if[\s\S]\(!/\^\[1-9]\\d\{5\}\$/.test\(postcodeObj.val\(\)\)\)[\s\S]\{";
                // Only files directly inside js are scanned; subfolders are not searched.
                foreach (FileInfo f in folder.GetFiles("*.js"))
                {

                    string content = File.ReadAllText(f.FullName, Encoding.UTF8);
                    if (!Regex.IsMatch(content, partten, RegexOptions.IgnoreCase))
                    { continue; }

                    try
                    {
                        File.WriteAllText(f.FullName + ".bak升级备份_" + DateTime.Now.ToString("yyyyMMddHHmmss"), content, Encoding.UTF8);
                    }
                    catch (Exception ex)
                    {
                        RuntimeLog.Write.Error("备份" + f.FullName + "文件失败", ex);
                    }

                    try
                    {
                        // Replaces the postcode check that required a leading 1-9 with one that
                        // accepts any digit first, so 012345 now passes.
                        content = Regex.Replace(content, partten, "else if (!/^[0-9]\\d{5}$/.test(postcodeObj.val())) {", RegexOptions.IgnoreCase);

                        File.WriteAllText(f.FullName, content, Encoding.UTF8);
                        RuntimeLog.Write.Warning("替换-->40022控件js，替换成功");

                    }
                    catch (Exception ex)
                    {
                        RuntimeLog.Write.Error("替换代码" + f.FullName, ex);
                    }

                }

            }

        }




    }
}

/*
 * Caches a user control's rendered HTML per request URL key and ClientID in CachePage. On a cache
 * hit, OnInit removes the child controls and Render writes the stored text. On a miss, Render
 * writes the control into a buffer, stores the result as TableType.NC and then writes it out.
 */
using SolteVex.Site.Business;
using SolteVex.Site.Cache;
using System;
using System.IO;
using System.Text;
using System.Web.UI;
namespace SolteVex.Ajax
{
    /// <summary>
    /// 用户控件缓存基类
    /// </summary>
    public class SolteVexBaseControl : System.Web.UI.UserControl
    {
        protected override void OnInit(EventArgs e)
        {
            string contentString = CachePage.Get<string>(CachePage.RequestUrlKey + "_" + this.ClientID);
            if (!string.IsNullOrEmpty(contentString))
            {
                // Clearing the children before base.OnInit means they are gone from the tree for
                // the rest of the page lifecycle. The cached string is read again in Render.
                this.Controls.Clear();
            }
            base.OnInit(e);
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e); 
        }
        protected override void Render(HtmlTextWriter writer)
        {
            string contentString = CachePage.Get<string>(CachePage.RequestUrlKey + "_" + this.ClientID);
            if (!string.IsNullOrEmpty(contentString))
            {
                writer.Write(contentString);
            }
            else
            {
                StringBuilder stringBuilder = new StringBuilder();
                TextWriter textWriterStringWriter = new StringWriter(stringBuilder);
                HtmlTextWriter htmlTextWriterStringWriter = new HtmlTextWriter(textWriterStringWriter);
                base.Render(htmlTextWriterStringWriter);
                // The string is stored even when it is empty. Because an empty cached value counts
                // as a miss, such a control is rendered again on every request.
                CachePage.Set(CachePage.RequestUrlKey + "_" + this.ClientID, stringBuilder.ToString(), SitePublicEnum.TableType.NC);
                writer.Write(stringBuilder.ToString());
                stringBuilder = null;
                textWriterStringWriter.Dispose();
                htmlTextWriterStringWriter.Dispose();
            }
        }
    }
}

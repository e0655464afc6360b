/*
 * Serves requests for generated static HTML pages by looking the request path up in a stored
 * address record. Depending on that record, it writes the generated file, redirects to its source
 * page, or falls back to a physical file. Root, /admin/ and /m/ paths are first redirected to
 * their default pages. A database factory is opened for each request, used for every lookup, and
 * closed in the finally block.
 */
using System;
using System.IO;
using System.Web;

namespace SolteVex.Ajax
{
    public class HtmlHandler : IHttpHandler
    {
        public bool IsReusable
        {
            // Returning false makes ASP.NET use a new handler instance for each request.
            get { return false; }
        }

        public void ProcessRequest(HttpContext context)
        {
            HttpRequest req = context.Request;
            HttpResponse resp = context.Response;
            string localPath = req.RawUrl;

            // Cuts the URL at the etime parameter so the lookup key is the bare path; for example,
            // /news/1.html?etime=123 becomes /news/1.html.
            if (localPath.IndexOf("?etime=") > 0)
            {
                localPath = localPath.Substring(0, localPath.IndexOf("?etime="));
            }
            if (localPath.IndexOf("&etime=") > 0)
            {
                localPath = localPath.Substring(0, localPath.IndexOf("&etime="));
            }
            AppConfig.WriteErrLog("22222222 1 14添加设计模式处理", "e .RelativelyEimsHtml");
            Shove.DatabaseFactory.Factory factory = null;
            try
            {
                factory = EimsToHtml.NewFactory();
                // A null factory ends the request with a busy message before any lookup is made.
                if (factory == null)
                {
                    resp.Write("数据库忙");
                    return;
                }

                EimsToHtml html = new EimsToHtml();
                EimsToHtmlAddressManage ge1;

                if (string.IsNullOrEmpty(localPath) || localPath == "/")
                {
                    ge1 = html.GetValueByRelativelyHtml("/index.html", factory);
                    // The root gets a permanent redirect to /index.html only when that address is
                    // marked for conversion and its file exists. Otherwise it goes to the first of
                    // index.aspx or default.aspx that exists, and if neither exists nothing is
                    // written.
                    if (ge1 != null && ge1.IsAspxToHtml && ge1.ExistsEimsHtmlFile)
                    {
                        resp.Status = "301 Moved Permanently";
                        resp.AddHeader("Location", "/index.html");
                    }
                    else
                    {
                        if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath("/index.aspx")))
                            resp.Redirect("/index.aspx");
                        else if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath("/default.aspx")))
                            resp.Redirect("/default.aspx");
                    }
                    return;
                }
                else if (localPath == "/admin/")
                {
                    resp.Redirect("/admin/Default.aspx");
                    return;
                }
                // If neither /m/ default page exists, the path continues into the general lookup
                // below.
                if (localPath == "/m/")
                {
                    if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath("/m/index.aspx")))
                        resp.Redirect("/m/index.aspx");
                    else if (System.IO.File.Exists(System.Web.HttpContext.Current.Server.MapPath("/m/default.aspx")))
                        resp.Redirect("/m/default.aspx");
                }
                ge1 = html.GetValueByRelativelyHtml(localPath, factory);

                if (ge1 != null)
                {
                    if (ge1.IsAspxToHtml)
                    {
                        // A source page flagged IsActiveTarget=True is redirected to, even when a
                        // generated file exists.
                        if (ge1.RelativelyAspx.IndexOf("IsActiveTarget=True") > 0)
                            resp.Redirect(ge1.RelativelyAspx);

                        if (ge1.ExistsEimsHtmlFile)
                        {
                            if (AfxAppConfig.IsReWriteUrl(factory, html))
                            {
                                // With rewriting on, reading is tried up to 90 times with a 100 ms
                                // sleep after each failure, so a file that is briefly locked has
                                // about nine seconds to become readable. If every try fails,
                                // control falls through to the redirect below.
                                for (int j = 0; j < 90; j++)
                                {
                                    try
                                    {
                                        string con = "";
                                        using (StreamReader reader = new StreamReader(ge1.AbsoluteEimsHtml, AppConfig.encod))
                                        {
                                            con = reader.ReadToEnd();
                                        }
                                        resp.Write(con);
                                        return;
                                    }
                                    catch
                                    {
                                        System.Threading.Thread.Sleep(100);
                                    }
                                }
                            }
                            else
                            {
                                resp.WriteFile(ge1.AbsoluteEimsHtml);
                                resp.Flush();
                                return;
                            }
                        }
                    }

                    // Reached when the address is not converted, its generated file is missing, or
                    // every read attempt failed.
                    resp.Redirect(ge1.RelativelyAspx);
                }
                else
                {
                    // Paths with no address record fall back to the physical file at the request
                    // path, or else to the not-found page.
                    string filePath = context.Server.MapPath(req.Path);
                    if (System.IO.File.Exists(filePath))
                    {
                        resp.WriteFile(filePath);
                    }
                    else
                    {
                        resp.Redirect("~/FileNotFound.htm");
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (factory != null)
                {
                    factory.Close();
                }
            }
        }
    }
}

/*
 * Sends a string as a form-encoded POST to a fixed local HTTP endpoint with the query Fn=Add,
 * first logging the URL and data under the TimeSpace log folder. The response body is ignored, and
 * network errors are caught without being reported. A private helper turns a DataTable into its
 * XML text with XmlSerializer.
 */
using System;
using System.Net;
using System.Data;
using System.Web;
using System.IO;
using System.Xml.Serialization;
using System.Text;
using CyviZa.Toolbox;


public class PostDataHandler
{
    public PostDataHandler()
    {

    }

    private static string SerializeDataTableXml(DataTable dt)
    {
        // 序列化DataTable    
        XmlSerializer serializer = new XmlSerializer(typeof(DataTable));
        StringWriter writer = new StringWriter();
        serializer.Serialize(writer, dt);
        // Reading the writer's text back through a StringReader returns the same XML string.
        StringReader sr = new StringReader(writer.ToString());
        return sr.ReadToEnd();
    }

    public static void PostQueue(string postData)
    {
        try
        {
            HttpWebRequest objPost = null;
            System.IO.Stream objStream = null;
            byte[] buffer = null;
            string url = "http://127.0.0.1:2015/";
            url += "?Fn=Add";
            Log.WriteLog("TimeSpace", "【101】URL:" + url + " 参数：" + postData.ToString(), "date：" + DateTime.Now.ToString());
            objPost = (HttpWebRequest)WebRequest.Create(url);
            objPost.ContentType = "application/x-www-form-urlencoded";
            // The length is counted in characters, and the body below is ASCII-encoded at one byte
            // per ASCII character, so the two agree for plain ASCII data.
            objPost.ContentLength = postData.Length;
            // Timeout is in milliseconds: ten seconds.
            objPost.Timeout = 10000;
            objPost.Method = "POST";
            objPost.AllowAutoRedirect = false;
            using (objStream = objPost.GetRequestStream())
            {
            buffer = System.Text.Encoding.ASCII.GetBytes(postData.ToString());
            objStream.Write(buffer, 0, buffer.Length);
            objStream.Close();
            }
            // The response is disposed at once; only whether the request completes matters here.
            using (WebResponse objResponse = objPost.GetResponse())
            {
            }
        }
        catch (WebException ex)
        {
            // Closing the error response releases its connection; the failure itself is otherwise
            // ignored.
            if (ex.Response != null)
            {
                ex.Response.Close();
            }
        }
        catch
        {
        }
    }
}

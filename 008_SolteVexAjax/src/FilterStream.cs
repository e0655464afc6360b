/*
 * Wraps a response output stream so each written byte goes both to the client and, when it could
 * be opened, to a copy file at AbsoluteEimsHtmlo. The constructor prepares that file, and any
 * failure sets ehm.IsCreateHtmlError instead of throwing. Close reads that flag later. Reads,
 * Length and the capability flags come only from the response stream. Seek, Position and SetLength
 * are applied to both streams so they stay in step.
 */
using System;
using System.IO;
using System.Web;
namespace SolteVex.Ajax
{
	public class FilterStream : Stream
	{
		Stream respStream;
		private Stream fileStream = null;
		private EimsToHtmlAddressManage m_Ehm;
		private string result;
		private string RelativelyAspx = "";
		private string RelativelyHtml = "";
		EimsToHtmlHelper eimsToHtml = new EimsToHtmlHelper();
		public FilterStream(Stream respStream, EimsToHtmlAddressManage ehm, HttpRequest req)
		{
			m_Ehm = ehm;
			RelativelyAspx = ehm.RelativelyAspx;
			RelativelyHtml = ehm.RelativelyHtml;
			this.respStream = respStream;
			if (respStream == null)
			{
				ehm.IsCreateHtmlError = true;
				AppConfig.WriteErrLog(string.Format("FilterStream {0}", ehm.RelativelyAspx), "输出流不能为空");
				return;
			}
			// An existing file is opened for overwrite and closed again at once, to test whether
			// it can be written; if it is held open elsewhere, the exception flags the error and
			// no copy is made.
			if (File.Exists(ehm.AbsoluteEimsHtmlo))
			{
				try
				{
					using (StreamWriter sw = new StreamWriter(ehm.AbsoluteEimsHtmlo, false, AppConfig.encod))
					{
						sw.AutoFlush = false;
						sw.Close();
					}
				}
				catch (Exception er)
				{
					ehm.IsCreateHtmlError = true;
					respStream = null;
					AppConfig.WriteErrLog("FilterStream判断文件占用一次 respStream = null;", er + ehm.AbsoluteEimsHtml);
					return;
				}
			}
			try
			{
				// The directory of AbsoluteEimsHtml is created when missing, and then the copy
				// file is opened.
				string dir = Path.GetDirectoryName(ehm.AbsoluteEimsHtml);
				if (!Directory.Exists(dir))
				{
					Directory.CreateDirectory(dir);
				}
				// FileMode.Create empties any existing file. On failure fileStream stays null, so
				// Write keeps serving the response without a copy.
				fileStream = new FileStream(ehm.AbsoluteEimsHtmlo, FileMode.Create, FileAccess.Write);
			}
			catch (Exception exc)
			{
				ehm.IsCreateHtmlError = true;
				AppConfig.WriteErrLog("FilterStream实例一次失败", exc + ehm.AbsoluteEimsHtml);
			}
		}
		/// <summary>
		/// Tries the delete at most twice, with a 50 ms pause after a first failure. It returns
		/// false only when the second attempt throws, and a missing file counts as success.
		/// </summary>
		private bool DeleteOnePage(string filePath)
		{
			bool retFlag = true;
			for (int loop2 = 0; loop2 < 2; loop2++)
			{
				try
				{
					if (File.Exists(filePath))
					{
						File.Delete(filePath);
					}
					else
					{
						retFlag = true;
					}
				}
				catch
				{
					if (loop2 == 1)
					{
						return false;
					}
					System.Threading.Thread.Sleep(50);
					continue;
				}
				break;
			}
			return retFlag;
		}
		public override bool CanRead
		{
			get
			{
				return respStream.CanRead;
			}
		}
		public override bool CanSeek
		{
			get
			{
				return respStream.CanSeek;
			}
		}
		public override bool CanWrite
		{
			get
			{
				return respStream.CanWrite;
			}
		}
		public override void Flush()
		{
			respStream.Flush();
			if (fileStream != null)
			{
				fileStream.Flush();
			}
		}
		public override long Length
		{
			get
			{
				return respStream.Length;
			}
		}
		public override long Position
		{
			get
			{
				return respStream.Position;
			}
			set
			{
				respStream.Position = value;
				if (fileStream != null)
				{
					fileStream.Position = value;
				}
			}
		}
		public override int Read(byte[] buffer, int offset, int count)
		{
			return respStream.Read(buffer, offset, count);
		}
		public override long Seek(long offset, SeekOrigin origin)
		{
			if (fileStream != null)
			{
				fileStream.Seek(offset, origin);
			}
			return respStream.Seek(offset, origin);
		}
		public override void SetLength(long value)
		{
			respStream.SetLength(value);
			if (fileStream != null)
			{
				fileStream.SetLength(value);
			}
		}
		public override void Write(byte[] buffer, int offset, int count)
		{
			respStream.Write(buffer, offset, count);
			// A null fileStream means no copy is being made, and the client output is unaffected.
			if (fileStream != null)
			{
				fileStream.Write(buffer, offset, count);
			}
		}
		public override void Close()
		{
			// Stream.Close runs Dispose(true) below, so the copy file is closed before
			// InitializeHtmlPage is called.
			base.Close();
			bool isCreateError = m_Ehm.IsCreateHtmlError;
			if (!isCreateError)
			{
				// A true result is handled like an error and skips the redirect; only false leads
				// to the 301.
				isCreateError = eimsToHtml.InitializeHtmlPage(m_Ehm);
			}
			else
			{
				AppConfig.WriteErrLog(" public override void Close()", " if (!m_Ehm.IsCreateHtmlError)");
			}
			if (isCreateError)
			{
				return;
			}
			HttpContext context = HttpContext.Current;
			try
			{
				// Setting the status and Location sends the client to relativelyEimsHtml; an
				// HttpException from the response is logged and not rethrown.
				context.Response.Status = "301 Moved Permanently";
				context.Response.AddHeader("Location", m_Ehm.relativelyEimsHtml);
			}
			catch (HttpException exc)
			{
				AppConfig.WriteErrLog(" public override void Close()", exc.ToString());
			}

		}
		protected override void Dispose(bool Disposing)
		{
			// Any exception while disposing either stream is logged and swallowed, so Dispose
			// never throws to its caller.
			try
			{
				base.Dispose(Disposing);
				respStream.Dispose();
				if (fileStream != null)
				{
					fileStream.Close();
					fileStream.Dispose();
					fileStream = null;
				}
				if (respStream != null)
				{
					respStream.Dispose();
					respStream.Close();
					respStream = null;
				}
				if (fileStream != null)
				{
					fileStream.Close();
					fileStream.Dispose();
					fileStream = null;
				}
			}
			catch (Exception exc)
			{
				AppConfig.WriteErrLog("override void Dispose", "手动销毁一次出错：" + exc.ToString());
			}
		}
		public string Result
		{
			get
			{
				return result;
			}
			set
			{
				result = value;
			}
		}
	}
}

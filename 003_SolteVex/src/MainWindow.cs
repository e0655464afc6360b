/*
 * Holds message parameters, reads a string from a USB key through a native library, and describes
 * a client entry as a plain record. UKeyUtility.Read passes a day-derived number to the native
 * reader and returns its result code.
 */
#region using

using System;
using System.Windows.Forms;
using System.Data;
using SolteVex.Properties;
using WeifenLuo.WinFormsUI.Docking;
using Shove;
using System.Data.SQLite;
using System.Text;
using SolteVex.PublicClass;
using System.Runtime.InteropServices;
using System.Data.OleDb;

#endregion

namespace SolteVex
{
    /// <summary>
    /// Every field starts as an empty string, 1 or a new DataTable, so getters return null only if
    /// null is assigned.
    /// </summary>
    public class MessageParameter
    {
        private string _ids = string.Empty;

        public string ids
        {
            set { _ids = value; }
            get { return _ids; }
        }

        private string _notify_from = string.Empty;

        public string notity_from
        {
            set { _notify_from = value; }
            get { return _notify_from; }
        }

        private long _current_notify_type = 1;

        public long current_notify_type
        {
            set { _current_notify_type = value; }
            get { return _current_notify_type; }
        }

        private DataTable _sourcelist = new DataTable();

        public DataTable sourcelist
        {
            set { _sourcelist = value; }
            get { return _sourcelist; }
        }
    }

    #region UKey

    class UKeyUtility
    {
        [DllImport("SolteVex.UKeyDirvers.dll")]

        private static extern int ReadInformation(int CallCert, ref StringBuilder pBuffer);

        /// <summary>
        /// Computed from the local clock as day times year plus month, so the value changes from
        /// day to day.
        /// </summary>
        private static int GenCallCert()
        {
            DateTime now = DateTime.Now;
            return ((now.Day * now.Year) + now.Month);
        }

        /// <summary>
        /// Returns the native result code and puts the buffer text in Key. If the call throws, it
        /// shows an error dialog, returns 0 and leaves Key unchanged.
        /// </summary>
        public static int Read(ref string Key)
        {
            int retVal = 0;
            try
            {
                StringBuilder pBuffer = new StringBuilder();
                retVal = ReadInformation(GenCallCert(), ref pBuffer);
                Key = pBuffer.ToString();
            }
            catch
            {
                ShoveMessageBox msg = new ShoveMessageBox("U盾读取错误！", "系统提示");
                msg.ShowDialog();
            }
            return retVal;
        }
    }
    #endregion
}

namespace SolteVex.PublicClass
{
    /// <summary>
    /// Public fields with no defaults or checks.
    /// </summary>
    public class IsvClientCollection
    {
        public string IcoFullName;
        public string AppName;
        public long ClickCommand;
        public string Ico;
    }
}

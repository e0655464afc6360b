/*
 * Reads a key string from a native U-key driver library through P/Invoke. It passes a call code
 * computed from the current date and returns the driver's integer result.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace SolteVex
{
    class UKeyUtility
    {
        [DllImport("SolteVex.UKeyDirvers.dll")]
        static extern int ReadInformation(int CallCert, ref StringBuilder pBuffer);
        
        static int GenCallCert()
        {
            DateTime curDate = DateTime.Now;
            // Day times year plus month of the local clock, so the code changes from day to day.
            return curDate.Day * curDate.Year + curDate.Month;
        }

        public static int Read(ref string Key)
        {
            int nRetValue = 0;
            try
            {
                StringBuilder resultBuffer = new StringBuilder();
                nRetValue = ReadInformation(UKeyUtility.GenCallCert(), ref resultBuffer);
                Key = resultBuffer.ToString().ToString();
            }
            catch
            {
                // Any exception, such as the library failing to load, shows a message and returns
                // 0 with Key left unchanged.
                ShoveMessageBox IsOK = new ShoveMessageBox("U盾读取错误！", "系统提示");
                IsOK.ShowDialog();
            }
            return nRetValue;
        }
    }
}

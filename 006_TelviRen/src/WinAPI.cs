/*
 * Wraps Win32 calls and process launching for borderless forms. senderAPI releases mouse capture
 * and sends a system command chosen by a short string. WinAutoSizeStart and WindowAutoSizeEnd
 * share the static pt1: the first records the mouse position on a single click, or toggles
 * maximized on a double click, and the second uses the offset from that point to move or resize
 * the form and lay out the given controls. Start must run before End for the same drag, otherwise
 * the offset is measured from an earlier or default point.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Collections.Generic;
using System.Drawing;

namespace TelviRen
{
    public class WinAPI
    {
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        [DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
        private static extern bool ReleaseCapture();

        /// <summary>
        /// Every case sends message 0x0112 with a cmd-specific wParam and an lParam of 0; matching
        /// is case-sensitive, so an unknown string such as "max" sends nothing, but capture is
        /// still released.
        /// </summary>
        public static void senderAPI(IntPtr hWnd, string cmd)
        {
            WinAPI.ReleaseCapture();
            switch (cmd)
            {
                case "M":
                    WinAPI.SendMessage(hWnd, 0x0112, 0xF009, 0);
                    break;
                case "L":
                    WinAPI.SendMessage(hWnd, 0x0112, 0xF001, 0);
                    break;
                case "T":
                    WinAPI.SendMessage(hWnd, 0x0112, 0xF003, 0);
                    break;
                case "R":
                    WinAPI.SendMessage(hWnd, 0x0112, 0xF002, 0);
                    break;
                case "B":
                    WinAPI.SendMessage(hWnd, 0x0112, 0xF006, 0);
                    break;
                case "LT":
                    WinAPI.SendMessage(hWnd, 0x0112, 0xF004, 0);
                    break;
                case "RT":
                    WinAPI.SendMessage(hWnd, 0x0112, 0xF005, 0);
                    break;
                case "RB":
                    WinAPI.SendMessage(hWnd, 0x0112, 0xF008, 0);
                    break;
                case "LB":
                    WinAPI.SendMessage(hWnd, 0x0112, 0xF007, 0);
                    break;
                case "MAX":
                    WinAPI.SendMessage(hWnd, 0x0112, 0xF030, 0);
                    break;
                case "Normal":
                    WinAPI.SendMessage(hWnd, 0x0112, 0xF120, 0);
                    break;
            }
        }


        /// <summary>
        /// pt1 is written only by WinAutoSizeStart and read by WindowAutoSizeEnd; pt2 holds the
        /// last end position.
        /// </summary>
        private static Point pt1;
        private static Point pt2;

        /// <summary>
        /// 自动更改大小1
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public static int WinAutoSizeStart(Form form, MouseEventArgs e)
        {




            // Returns 1 when a double click maximizes the form, 0 when it restores it, and -1 for
            // a single click or any other click count.
            switch (e.Clicks)
            {
                case 1:   //单击
                    if (form.WindowState != FormWindowState.Maximized)
                    {
                        // While maximized, a single click leaves pt1 unchanged, so the next end
                        // call measures from the older point.
                        pt1 = e.Location;
                    }

                    break;

                case 2:   //双击
                    if (form.WindowState != FormWindowState.Maximized)   //如果此时窗体状态是非最大化
                    {
                        form.WindowState = FormWindowState.Maximized;    //且将窗体状态设置为最大化

                        return 1;
                    }
                    else if (form.WindowState != FormWindowState.Normal)     //当此时窗体状态是最大化时
                    {
                        form.WindowState = FormWindowState.Normal;                  //设为非最大化

                        return 0;
                    }
                    break;
            }
            return -1;
        }

        /// <summary>
        /// 自动更改大小2
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public static void WindowAutoSizeEnd(Form form, List<Control> controls, MouseEventArgs e, bool isMoveWindow, int max_width, int max_height)
        {

            // With pt1 = (10,10) and pt2 = (25,5), the offset is x = 15, y = -5; a move shifts the
            // form 15 right and 5 up.
            pt2 = e.Location;
            int x = pt2.X - pt1.X;
            int y = pt2.Y - pt1.Y;

            if (isMoveWindow)
            {
                form.Left += x;
                form.Top += y;
            }
            else
            {
                int tempWidth = form.Width + x;
                int tempHeight = form.Height + y;
                // max_width and max_height act as lower bounds: a width of 800 plus an offset of
                // -50 is raised to 900 when max_width is 900.
                if (tempWidth < max_width)
                {
                    tempWidth = max_width;
                }
                if (tempHeight < max_height)
                {
                    tempHeight = max_height;
                }

                form.Width = tempWidth;
                form.Height = tempHeight;

            }

            if (controls != null)
            {
                // Each control is sized from the form's new size and placed relative to the form's
                // screen position: for a form at Left 100, Top 50, sized 800×600, a control
                // becomes 791×510 at (105, 89).
                foreach (Control control in controls)
                {
                    if (control != null)
                    {
                        control.Width = form.Width - 9;
                        control.Height = form.Height - 90;
                        control.Location = new Point(form.Left + 5, form.Top + 39);
                    }
                }
            }
        }

        /// <summary>
        /// 直接启动进程
        /// </summary>
        /// <param name="path"></param>
        public static void simpleRun(string path)
        {
            try
            {
                // A missing path does nothing and raises no error.
                if (System.IO.File.Exists(path))
                {
                    Process.Start(path);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// 启动进程，同步，且获得控制台输出
        /// </summary>
        /// <param name="path"></param>
        public static string runSyncAndGetResults(string path)
        {
            string result = "";

            try
            {
                ProcessStartInfo info = new ProcessStartInfo(path);
                info.RedirectStandardOutput = true;
                info.WindowStyle = ProcessWindowStyle.Hidden;
                info.UseShellExecute = false;

                Process p = Process.Start(info);
                System.IO.StreamReader reader = p.StandardOutput;//截取输出流
                // Output is read to the end before waiting, so a child that fills the redirected
                // output pipe is not left blocked while this thread waits for it to exit.
                string tail_output = reader.ReadToEnd();
                //等待程序执行完退出进程
                p.WaitForExit();
                if (p.HasExited)
                {
                    result = tail_output;
                }
            }
            catch
            {

                // Any failure, including a start failure, shows this message and the method
                // returns an empty string.
                MessageBox.Show("找不到指定的文件");
            }
            return result;
        }

        /// <summary>
        /// 使用默认浏览器打开url
        /// </summary>
        /// <param name="targetURL"></param>
        public static void launchURL(String targetURL)
        {
            // The string is passed to Process.Start as is; it is not checked to be a URL first.
            Process.Start(targetURL);
        }
    }
}

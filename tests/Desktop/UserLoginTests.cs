/*
 * Runs the login form's private DoLogin on a worker thread while the test thread, which owns the
 * form's window, pumps messages. The first test checks that the id box is changed on the form's
 * thread rather than on the worker. The second checks that a first login with remember ticked
 * records the user, the flag and the encrypted password. Both tests keep systemConfig's last-login
 * fields and restore and save them in finally. They delete the user folder and History.xml only
 * when those did not exist before the test.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SolteVex.Tests.MessageClient;
using Xunit;

namespace SolteVex.Tests.Desktop
{
    /// <summary>
    /// The login form (FrmUserLogin): Login hands "id,password" to DoLogin on a worker thread, which
    /// logs in at the cloud server (the stand-in, started in the test process) while the form's own
    /// thread keeps its message loop.
    /// </summary>
    public class UserLoginTests
    {
        public UserLoginTests()
        {
            CloudFixture.Start();
        }

        [Fact]
        public void LoginPutsTheServersIdInTheBoxOnTheFormsThread()
        {
            // The folder is deleted in finally only if it was absent before, so an existing user
            // folder is never removed.
            string userDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ElbeMex Data", "10001");
            string history = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "History.xml");
            bool hadUserDir = Directory.Exists(userDir), hadHistory = File.Exists(history);
            string lastUser = PublicValue.systemConfig.last_login_user, lastPassword = PublicValue.systemConfig.last_login_password;
            short recordPassword = PublicValue.systemConfig.is_record_password;

            // The form lives on this test's thread, which pumps its messages while a worker runs
            // DoLogin, as Login starts it.
            FrmUserLogin form = new FrmUserLogin();
            // Reading Handle creates the window on the test thread, so this thread owns the form.
            // Control.Invoke from the worker needs a created handle to marshal calls back here.
            IntPtr handle = form.Handle;
            Control id = (Control)typeof(FrmUserLogin).GetField("tbEIMSID", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            // The id as typed, with a space after it (Login trims it before it logs in).
            id.Text = "10001 ";
            // changedOn stays 0 if TextChanged never fires, and 0 never equals a managed thread
            // id, so the assert fails in that case.
            int formThread = Thread.CurrentThread.ManagedThreadId, changedOn = 0;
            id.TextChanged += delegate { changedOn = Thread.CurrentThread.ManagedThreadId; };
            Exception failure = null;
            Thread worker = new Thread(() =>
            {
                // DoLogin takes "id,password" as one string. Any exception, including the
                // TargetInvocationException from reflection, is stored, because a throw on the
                // worker would not reach the test thread.
                try { typeof(FrmUserLogin).GetMethod("DoLogin", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { "10001,demo123" }); }
                catch (Exception ex) { failure = ex; }
            });
            worker.Start();
            try
            {
                // The test thread is blocked in this loop, so DoEvents must run for a worker's
                // Invoke onto the form to be processed. Without it, such a call would wait
                // forever.
                while (worker.IsAlive)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                Assert.Null(failure);
                Assert.True(form.flag);
                Assert.Equal(formThread, changedOn);
            }
            finally
            {
                form.Dispose();
                PublicValue.systemConfig.last_login_user = lastUser;
                PublicValue.systemConfig.last_login_password = lastPassword;
                PublicValue.systemConfig.is_record_password = recordPassword;
                // Save rewrites the configuration with the restored values, so this login does not
                // stay as the remembered one.
                PublicValue.systemConfig.Save();
                if (!hadUserDir && Directory.Exists(userDir)) Directory.Delete(userDir, true);
                // History.xml is deleted only if it did not exist before the test.
                if (!hadHistory) File.Delete(history);
            }
        }

        [Fact]
        public void AFirstLoginWithRememberTickedSavesTheRememberedPassword()
        {
            string userDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ElbeMex Data", "10001");
            string history = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "History.xml");
            bool hadUserDir = Directory.Exists(userDir), hadHistory = File.Exists(history);
            string lastUser = PublicValue.systemConfig.last_login_user, lastPassword = PublicValue.systemConfig.last_login_password;
            short recordPassword = PublicValue.systemConfig.is_record_password;
            // Another user logged in last and had no password remembered.
            PublicValue.systemConfig.last_login_user = "10002";
            PublicValue.systemConfig.is_record_password = 0;

            FrmUserLogin form = new FrmUserLogin();
            IntPtr handle = form.Handle;
            // 10001 typed with a space after it, then 记住密码 ticked.
            ((Control)typeof(FrmUserLogin).GetField("tbEIMSID", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Text = "10001 ";
            form.cbRember.Checked = true;
            Exception failure = null;
            Thread worker = new Thread(() =>
            {
                try { typeof(FrmUserLogin).GetMethod("DoLogin", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { "10001,demo123" }); }
                catch (Exception ex) { failure = ex; }
            });
            worker.Start();
            try
            {
                while (worker.IsAlive)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                Assert.Null(failure);
                Assert.True(form.flag);
                Assert.Equal("10001", PublicValue.systemConfig.last_login_user);
                Assert.Equal(1, PublicValue.systemConfig.is_record_password);
                // The stored password is encrypted. Decrypting it with PublicFunction.m_Key must
                // give back the password passed to DoLogin.
                Assert.Equal("demo123", SolteVex.MessageClient.Security.DecryptSES(PublicValue.systemConfig.last_login_password, PublicFunction.m_Key));
            }
            finally
            {
                form.Dispose();
                PublicValue.systemConfig.last_login_user = lastUser;
                PublicValue.systemConfig.last_login_password = lastPassword;
                PublicValue.systemConfig.is_record_password = recordPassword;
                PublicValue.systemConfig.Save();
                if (!hadUserDir && Directory.Exists(userDir)) Directory.Delete(userDir, true);
                if (!hadHistory) File.Delete(history);
            }
        }
    }
}

/*
 * Holds shared form-presenting helpers; Login shows the user login dialog modally on the calling
 * thread, with no owner window.
 */
namespace SolteVex
{
    /// <summary>
    /// 公用页面展现方法
    /// </summary>
    public class PublicShowForm
    {
        public PublicShowForm()
        {


        }

        /// <summary>
        /// 用户登厒
        /// </summary>
        public void Login()
        {
            bool doUserLogOut = false;
            // Loops only while the dialog is not confirmed with OK; cancelling or closing reopens
            // a fresh login form, so this call blocks until OK.
            while (doUserLogOut == false)
            {
                // A new FrmUserLogin is created each round, so a cancelled instance is never shown
                // again.
                FrmUserLogin frm = new FrmUserLogin();
                frm.ShowDialog();

                // DialogResult is read after ShowDialog returns, once the form has closed.
                if (frm.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // After OK, both flag values end the method; flag only decides between break
                    // and return.
                    if (frm.flag)
                    {
                        doUserLogOut = true;
                        break;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // Short pause before reopening so cancelled dialogs do not respawn in a tight
                    // loop.
                    System.Threading.Thread.Sleep(50);
                }
            }
        }
    }
}

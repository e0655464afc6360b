/*
 * Shows FrmUserLogin modally in a loop until a dialog closes with OK, waiting 50 ms between
 * attempts.
 */
using System.Windows.Forms;
using System.Threading;
using Shove;
using SolteVex.PublicClass;

namespace SolteVex
{
    public class PublicShowForm
    {
        public PublicShowForm()
        {
        }


        public void Login()
        {
            bool deal = false;
            while (!deal)
            {
                FrmUserLogin frm = new FrmUserLogin();
                frm.ShowDialog();
                if (frm.DialogResult==DialogResult.OK)
                {
                    if (frm.flag)
                    {
                        deal = true;
                    }
                    else
                    {
                        deal = false;
                    }
                    // Both flag values reach this return, so the first OK ends the loop.
                    return;
                }
                Thread.Sleep(50);
            }
        }

    }
}

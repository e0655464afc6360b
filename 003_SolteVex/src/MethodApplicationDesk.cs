/*
 * Keeps a reference to an FrmApplicationDesk for use by its methods. The reference is passed in
 * through the second constructor, and the parameterless constructor leaves it null.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace SolteVex
{
    public class MethodApplicationDesk
    {
        private FrmApplicationDesk frm_desk;

        public MethodApplicationDesk()
        {

        }

        public MethodApplicationDesk(FrmApplicationDesk frm_desk)
        {
            this.frm_desk = frm_desk;
        }

        /// <summary>
        /// 重设控件的位置
        /// </summary>
        /// <param name="controls">控件列表</param>
        public void MoveWindowLocation(List<Control> controls)
        {
            foreach (Control item in controls)
            {
                
            }
        }

        private void CheckGoBack()
        {
        }
    }
}

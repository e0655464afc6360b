/*
 * Pairs a display text with an id for list controls; ToString returns the text, so the control
 * shows it.
 */
namespace SolteVex
{
    /// <summary>
    /// 下拉框的一项：显示的文字和它代表的编号（ClassId）
    /// </summary>
    public class ClsItemObject
    {
        public string ClassName;
        public string ClassId;

        public ClsItemObject(string className, string classId)
        {
            this.ClassName = className;
            this.ClassId = classId;
        }

        public override string ToString()
        {
            return ClassName;
        }
    }
}

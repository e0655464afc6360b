/*
 * A fixed-size panel of labelled boxes for one input's name, value, size and maximum length, plus
 * read-only and disabled check boxes. Every control is a public field, so the form builder can
 * read values and hide or move fields for each input type.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// The fields of one &lt;input&gt; in the form builder (InputFrom): name, value, size, max
    /// length, read-only and enabled. The builder hides or moves the ones a type does not have.
    /// </summary>
    public class InputField : UserControl
    {
        public Label lblName;
        public TextBox tbName;
        public Label lblValue;
        public TextBox tbValue;
        public Label lblSize;
        public TextBox tbSize;
        public Label lblMaxLength;
        public TextBox tbMaxLength;
        public CheckBox cbReadOnly;
        public CheckBox cbEnabled;

        public InputField()
        {
            Size = new Size(300, 170);
            lblName = AddLabel("名称:", 20);
            tbName = AddBox(17);
            lblValue = AddLabel("值:", 50);
            tbValue = AddBox(47);
            lblSize = AddLabel("宽度:", 80);
            tbSize = AddBox(77);
            lblMaxLength = AddLabel("最大长度:", 110);
            tbMaxLength = AddBox(107);
            cbReadOnly = new CheckBox();
            cbReadOnly.Text = "只读";
            // The two check boxes share one row under the last box, starting at the boxes' column.
            cbReadOnly.Location = new Point(84, 136);
            Controls.Add(cbReadOnly);
            cbEnabled = new CheckBox();
            cbEnabled.Text = "禁用";
            cbEnabled.Location = new Point(190, 136);
            Controls.Add(cbEnabled);
        }

        private Label AddLabel(string text, int y)
        {
            Label label = new Label();
            label.Text = text;
            label.AutoSize = true;
            // Labels start 70 pixels left of the box column at 84. Each label sits three pixels
            // below its box (20 against 17) so the text lines up.
            label.Location = new Point(84 - 70, y);
            Controls.Add(label);
            return label;
        }

        private TextBox AddBox(int y)
        {
            TextBox box = new TextBox();
            box.Location = new Point(84, y);
            box.Width = 180;
            Controls.Add(box);
            return box;
        }
    }
}

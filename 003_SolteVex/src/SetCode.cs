/*
 * Shows a panel as a grid of clickable cells and turns a click on a cell into a text snippet the
 * caller can insert. The constructor lays out the top-left corners of 99 cells, each 30 by 30
 * pixels. The mouse handlers test the pointer against these cells with isMoveHover. MouseMove only
 * changes the cursor and title, while MouseDown also passes the cell's 1-based position to
 * WriteCode, which fills textBox1. The OK button copies textBox1 into strcmd and closes the form,
 * and the caller reads strcmd after the dialog returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex
{
    public partial class SetCode : Form
    {
        /// <summary>
        /// Top-left corners of the cells, stored in rows of 11 from left to right and then top to
        /// bottom. A cell's position in this list plus one is the number WriteCode receives.
        /// </summary>
        private List<Point> ptList;
        /// <summary>
        /// Scratch value used only while filling ptList. Each Add stores a copy because Point is a
        /// value type.
        /// </summary>
        private Point point;

        /// <summary>
        /// Result read by the caller. Only button1_Click sets it, so it stays empty when the form
        /// is closed with the cancel button.
        /// </summary>
        public String strcmd = "";

        public SetCode()
        {
            InitializeComponent();

            ptList = new List<Point>();
            // 9 rows by 11 columns gives 99 cells. Cell (x, y) starts at (36 + 30x, 41 + 30y), so
            // the last cell starts at (336, 281).
            for (int y=0; y<9; y++)
            {
                for (int x=0; x<11; x++)
                {
                    point = new Point();
                    point.X = 36 + x * 30;
                    point.Y = 41 + y * 30;
                    ptList.Add(point);
                }
            }
        }

        private void panel1_MouseDown(object sender, MouseEventArgs e)
        {
            Point mp = e.Location;           
            
            List<Point>.Enumerator iter = ptList.GetEnumerator();       
            bool f=false;
            int ri = 0;
            while (iter.MoveNext())
            {
                // ri counts the cells tried, so when the loop breaks it holds the 1-based position
                // of the hit cell. A press at (70, 50) misses the cell at (36, 41) and hits the
                // one at (66, 41), leaving ri at 2.
                ri++;               
                Point p = iter.Current;           
                if (isMoveHover(p, mp))
                {
                    f = true;
                    break;
                }
            }
            // On a miss ri ends at 99 but f stays false, so WriteCode is not called and textBox1
            // keeps its text.
            if (f)
            {
                panel1.Cursor = Cursors.Hand;
                // The title shows the press position as "X|Y".
                this.Text = mp.X.ToString() + "|" + mp.Y.ToString();
                WriteCode(ri);
            }
            else 
            {
                panel1.Cursor = Cursors.Default;
                this.Text = ""; 
            }
        }

        private bool isMoveHover(Point list,Point user)
        {            
            // Both bounds are strict, so a pointer exactly on a cell edge, such as X equal to 66,
            // belongs to no cell and counts as a miss.
            if (list.X < user.X && list.Y < user.Y)
            {
                if (user.X < list.X + 30 && user.Y < list.Y + 30)
                    return true;                
            }

            return false;
        }


        private void WriteCode(int index)
        {            
                // Positions 1 to 22, the first two rows, give HTML character entity text.
                // Positions 23 to 57 give single digit strings. Positions 58 to 99 match no case
                // and leave textBox1 unchanged. Any hit that matches a case replaces whatever was
                // typed in the box.
                switch (index)
                {
                    case 1:
                        textBox1.Text = "&nbsp;";
                        break;

                    case 2:
                        textBox1.Text = "&iexcl;";
                        break;

                    case 3:
                        textBox1.Text = "&cent;";
                        break;

                    case 4:
                        textBox1.Text = "&pound;";
                        break;

                    case 5:
                        textBox1.Text = "&yen;";
                        break;

                    case 6:
                        textBox1.Text = "&sect;";
                        break;

                    case 7:
                        textBox1.Text = "&uml;";
                        break;

                    case 8:
                        textBox1.Text = "&copy;";
                        break;

                    case 9:
                        textBox1.Text = "&laquo;";
                        break;

                    case 10:
                        textBox1.Text = "&not;";
                        break;

                    case 11:
                        textBox1.Text = "&reg;";
                        break;

                    case 12:
                        textBox1.Text = "&deg;";
                        break;

                    case 13:
                        textBox1.Text = "&plusmn;";
                        break;

                    case 14:
                        textBox1.Text = "&acute;";
                        break;

                    case 15:
                        textBox1.Text = "&micro;";
                        break;

                    case 16:
                        textBox1.Text = "&para;";
                        break;

                    case 17:
                        textBox1.Text = "&middot;";
                        break;

                    case 18:
                        textBox1.Text = "&cedil;";
                        break;

                    case 19:
                        textBox1.Text = "&raquo;";
                        break;

                    case 20:
                        textBox1.Text = "&iquest;";
                        break;

                    case 21:
                        textBox1.Text = "&Agrave;";
                        break;

                    case 22:
                        textBox1.Text = "&Aacute;";
                        break;

                    case 23:
                        // From here on, each case writes a one-character digit string instead of
                        // entity text.
                        textBox1.Text = "1";
                        break;

                    case 24:
                        textBox1.Text = "2";
                        break;

                    case 25:
                        textBox1.Text = "4";
                        break;

                    case 26:
                        textBox1.Text = "5";
                        break;

                    case 27:
                        textBox1.Text = "6";
                        break;

                    case 28:
                        textBox1.Text = "1";
                        break;

                    case 29:
                        textBox1.Text = "2";
                        break;

                    case 30:
                        textBox1.Text = "3";
                        break;

                    case 31:
                        textBox1.Text = "4";
                        break;

                    case 32:
                        textBox1.Text = "5";
                        break;

                    case 33:
                        textBox1.Text = "6";
                        break;

                    case 34:
                        textBox1.Text = "1";
                        break;

                    case 35:
                        textBox1.Text = "2";
                        break;

                    case 36:
                        textBox1.Text = "3";
                        break;

                    case 37:
                        textBox1.Text = "4";
                        break;

                    case 38:
                        textBox1.Text = "5";
                        break;

                    case 39:
                        textBox1.Text = "6";
                        break;

                    case 40:
                        textBox1.Text = "1";
                        break;

                    case 41:
                        textBox1.Text = "2";
                        break;

                    case 42:
                        textBox1.Text = "3";
                        break;

                    case 43:
                        textBox1.Text = "4";
                        break;

                    case 44:
                        textBox1.Text = "5";
                        break;

                    case 45:
                        textBox1.Text = "6";
                        break;

                    case 46:
                        textBox1.Text = "1";
                        break;

                    case 47:
                        textBox1.Text = "2";
                        break;

                    case 48:
                        textBox1.Text = "3";
                        break;

                    case 49:
                        textBox1.Text = "4";
                        break;

                    case 50:
                        textBox1.Text = "5";
                        break;

                    case 51:
                        textBox1.Text = "6";
                        break;

                    case 52:
                        textBox1.Text = "1";
                        break;

                    case 53:
                        textBox1.Text = "2";
                        break;

                    case 54:
                        textBox1.Text = "3";
                        break;

                    case 55:
                        textBox1.Text = "4";
                        break;

                    case 56:
                        textBox1.Text = "5";
                        break;

                    case 57:
                        textBox1.Text = "6";
                        break;
            }
        
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // button1 also carries DialogResult.OK, so a modal caller sees OK and can read strcmd.
            // strcmd holds textBox1's text whether it came from a cell or was typed by hand.
            strcmd = textBox1.Text;
            Close();
        }

        /// <summary>
        /// Runs the same hit test as panel1_MouseDown on every move but never calls WriteCode, so
        /// hovering only switches between the hand cursor with the "X|Y" title and the default
        /// cursor with an empty title.
        /// </summary>
        private void panel1_MouseMove(object sender, MouseEventArgs e)
        {
            Point mp = e.Location;

            List<Point>.Enumerator iter = ptList.GetEnumerator();
            bool f = false;
            while (iter.MoveNext())
            {
                Point p = iter.Current;
                if (isMoveHover(p, mp))
                {
                    f = true;
                    break;
                }
            }
            if (f)
            {
                panel1.Cursor = Cursors.Hand;
                this.Text = mp.X.ToString() + "|" + mp.Y.ToString();
            }
            else
            {
                panel1.Cursor = Cursors.Default;
                this.Text = "";
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Closes without touching strcmd. For a modal form, Close with no DialogResult set
            // reports Cancel to the caller.
            Close();
        }
    }
}

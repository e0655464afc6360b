/*
 * Edits the CSS list-style-type, list-style-image and list-style-position values kept in a
 * Hashtable of property names and values. The constructor stores a table and fills the three
 * inputs from it. UpdateCss later writes the inputs back into whatever table the caller passes in.
 * Keys whose input is left blank are removed from that table rather than stored as empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections;

namespace SolteVex
{
    public partial class CssStyle_List : UserControl
    {
       /// <summary>
       /// Read only by BindStyle; UpdateCss writes to its own argument, not to this field.
       /// </summary>
       private Hashtable ht;
       public CssStyle_List(Hashtable _ht)
       {
           ht = _ht;
           // Must run before BindStyle, because the boxes it fills are created here.
           InitializeComponent();
           BindStyle();
        }
       private void BindStyle()
       {
           if (ht.ContainsKey("list-style-type"))
           {
               // A listed value is selected from the drop-down; any other value, such as
               // "armenian", is kept as typed text so it survives a later UpdateCss.
               if (this.cbListstyletype.Items.Contains(ht["list-style-type"].ToString()))
               {
                   this.cbListstyletype.SelectedItem = ht["list-style-type"].ToString();
               }
               else
               {
                   this.cbListstyletype.Text = ht["list-style-type"].ToString();
               }
           }
           // A key that is present but holds null leaves the box empty.
           if (ht.ContainsKey("list-style-image") && ht["list-style-image"] != null)
           {
               this.tbListstyleimage.Text = ht["list-style-image"].ToString();
           }
           if (ht.ContainsKey("list-style-position"))
           {
               if (this.cbListstyleposition.Items.Contains(ht["list-style-position"].ToString()))
               {
                   this.cbListstyleposition.SelectedItem = ht["list-style-position"].ToString();
               }
               else
               {
                   this.cbListstyleposition.Text = ht["list-style-position"].ToString();
               }
           }
       }

       private void tbListstyleimage_MouseDown(object sender, MouseEventArgs e)
       {
           OpenFileDialog oft = new OpenFileDialog();
           if (oft.ShowDialog() == DialogResult.OK)
           {
               // Keeps only the text after the last backslash, so "C:\img\dot.png" becomes
               // "dot.png"; with no backslash, LastIndexOf gives -1 and the whole name is kept.
               tbListstyleimage.Text = oft.FileName.Substring(oft.FileName.LastIndexOf("\\") + 1);
           }
           
       }

       public void UpdateCss(ref Hashtable htCss)
       {
           // Whitespace-only input counts as empty and removes the key; Hashtable.Remove on a
           // missing key does nothing.
           string valText = cbListstyletype.Text.Trim();
           if (!string.IsNullOrEmpty(valText))
           {
               if (htCss.ContainsKey("list-style-type"))
               {
                  htCss["list-style-type"] = valText;
               }
               else
               {
                   htCss.Add("list-style-type", valText);
               }
           }
           else
           {
               htCss.Remove("list-style-type");
           }

           valText = tbListstyleimage.Text.Trim();
           if (!string.IsNullOrEmpty(valText))
           {
               if (htCss.ContainsKey("list-style-image"))
               {
                   htCss["list-style-image"] = valText;
               }
               else
               {
                   htCss.Add("list-style-image", valText);
               }
           }
           else
           {
               htCss.Remove("list-style-image");
           }

           valText = cbListstyleposition.Text.Trim();
           if (!string.IsNullOrEmpty(valText))
           {
               if (htCss.ContainsKey("list-style-position"))
               {
                   htCss["list-style-position"] = valText;
               }
               else
               {
                   htCss.Add("list-style-position", valText);
               }
           }
           else
           {
               htCss.Remove("list-style-position");
           }
       }
    }
}

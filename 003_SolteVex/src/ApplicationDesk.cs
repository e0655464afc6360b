/*
 * Keeps one shared history of desk controls, like a browser's, made of a static list and a cursor
 * index. Add, Delete, Next and Parent move the cursor, and Current reads the entry under it. When
 * a control with the same Name is already listed, Add moves the cursor to that entry instead of
 * adding the control again. ControlType reads the Tag of the current control and reports whether
 * it is a "form" or a "web" view. All state is static, so every caller shares one list and one
 * cursor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// Keeps the desk form passed to its second constructor; the parameterless constructor leaves
    /// that reference null.
    /// </summary>
    public class MethodApplicationDesk
    {
        FrmApplicationDesk frm_desk;
        public MethodApplicationDesk()
        { 
        }
        public MethodApplicationDesk(FrmApplicationDesk frm_desk)
        {
            this.frm_desk = frm_desk;
        }
        //窗体平移
        public void MoveWindowLocation(List<Control> controls)
        {
            foreach (Control c in controls)
            {
            }
        }
        //检测是否返回
        private void CheckGoBack()
        { 
        }
    }//类结束

    public class DeskFormCollection
    {
        #region 待返回窗体队列

        /// <summary>
        /// Starts at -1, so Current, CanGoBack and CanGoForward report nothing until Add sets the
        /// cursor.
        /// </summary>
        static int index = -1;//当前窗体索引
        /// <summary>
        /// Public and static, so any code can change the list directly, and Index is not adjusted
        /// when it does.
        /// </summary>
        public static List<Control> ControlsCollection = new List<Control>();//调度台窗体集合
        public DeskFormCollection()//构造函数
        {
        }
        /// <summary>
        /// 清空集合
        /// </summary>
        public static void Cleaar()
        {
            // Only the list is emptied; Index keeps its old value, so Current returns null until
            // the next Add sets the cursor.
            ControlsCollection.Clear();
        }
        /// <summary>
        /// 隐藏全部
        /// </summary>
        public static void Hide()
        {
            foreach (Control control in ControlsCollection)
            {
                control.Hide();
            }
            ControlType = "form";
        }
        /// <summary>
        /// 隐藏指定的窗体
        /// </summary>
        /// <param name="hide"></param>
        public static void Hide(int hide)
        {
            // The null check only skips empty slots; an index outside 0 to Count-1 makes the list
            // indexer throw ArgumentOutOfRangeException.
            if (ControlsCollection[hide] != null)
            {
                ControlsCollection[hide].Hide();
            }
        }

        /// <summary>
        /// 添加新的集合到后面
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool Add(Control value)
        {
            #region 无效的控件判定

            // A null control is rejected and the cursor stays where it was.
            if (value == null)
            {
                return false;
            }

            #endregion

            #region 更新打开的第几个窗体

            for (int i = 0; i < ControlsCollection.Count; i++)
            {
                Control ctrl = ControlsCollection[i];
                // Matching is by Name, not by instance, so a new control with a listed name is not
                // stored and only the cursor moves to the existing entry.
                if (ctrl != null && value.Name == ctrl.Name)
                {
                    //如果是调度区域视图则还原
                    if (value is SolteVex.SystemForms.FrmISVBrowse)
                    {
                        // A browse view with a listed name is instead replaced by the new instance
                        // at the end; for example, with A, Browse and C listed, adding a new
                        // Browse gives A, C, Browse and sets Index to 2.
                        ControlsCollection.Remove(ControlsCollection[i]);
                        ControlsCollection.Add(value);
                        Index = ControlsCollection.Count - 1;
                        return true;
                    }
                    Index = i;
                    return true;
                }
            }

            #endregion

            // A name not yet listed is appended and becomes current.
            ControlsCollection.Add(value);
            Index = ControlsCollection.Count - 1;

            return true;
        }
        /// <summary>
        /// 删除控件
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public static bool Delete(Control control)
        {//删除控件
            try
            {
                if (ControlsCollection != null && ControlsCollection.Contains(control))
                {
                    ControlsCollection.Remove(control);
                    // The cursor steps back one whatever the position of the removed entry: with
                    // A, B, C and Index 2, deleting C leaves Index 1 on B, while deleting A leaves
                    // Index 1 on C.
                    Index--;//返回后退一个
                }
                // Also returns true when the control was not in the list; it returns false only if
                // removal throws.
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 返回集合
        /// </summary>
        /// <returns></returns>
        public static List<Control> GetCollection()
        {
            // Returns the live list, not a copy, so changes made through it affect every caller.
            return ControlsCollection;
        }
        /// <summary>
        /// 打开第几个窗体
        /// </summary>
        public static int Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
            }
        }
        /// <summary>
        /// 返回 Control的 数量
        /// </summary>
        public static int Count
        {
            get
            {
                return ControlsCollection.Count;
            }
        }
        /// <summary>
        /// 返回索引指向的数组
        /// </summary>
        public static Control Current
        {
            get
            {
                try
                {
                    // Guards against the starting value of -1 and against a cursor left past the
                    // end after removals.
                    if (Index >= 0 && Index < Count)
                    {
                        Control ctrl = ControlsCollection[Index];
                        return ctrl;
                    }
                }
                catch
                {
                    return null;
                }
                return null;
            }
        }
        /// <summary>
        /// 根据窗体名称查找窗体
        /// </summary>
        /// <returns></returns>
        public static Control GetControlByName(string frmName)
        {
            for (int i = 0; i < ControlsCollection.Count; i++)
            {
                Control ctrl = ControlsCollection[i];
                if (ctrl != null && ctrl.Name == frmName)
                    return ctrl;
            }
            return null;
        }
        /// <summary>
        /// 能否返回
        /// </summary>
        /// <returns></returns>
        public static bool CanGoBack
        {
            get
            {
                // True whenever the cursor points at a listed entry, including the first one.
                if (Index >= 0 && Index < Count)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// 当前窗体是否能前移
        /// </summary>
        public static bool CanGoForward
        {
            get
            {
                // Needs at least one entry after the cursor: with Count 3, Index 0 and 1 qualify
                // and Index 2 does not.
                if ((Index >= 0) && (Index < (Count - 1)))
                {
                    return true;
                }
                return false;
            }
        }
        private static string result = "form";
        /// <summary>
        /// 返回当前Tag类型
        /// </summary>
        public static string ControlType
        {
            get
            {
                string type;
                if (Current != null)
                {
                    try
                    {
                        // Only the text before the first comma of the Tag counts, so "web,main"
                        // gives "web"; a null Tag throws inside the try and the result falls back
                        // to "form".
                        string c = Current.Tag.ToString().Trim().Split(',')[0].ToString();
                        switch (c)
                        {
                            case "form": type = "form"; break;
                            case "web": type = "web"; break;
                            default: type = "form"; break;
                        }
                    }
                    catch { type = "form"; }
                }
                else
                {
                    return "form";
                }
                return type;
            }
            set
            {
                result = value;
            }
        }
        /// <summary>
        /// 前移一个
        /// </summary>
        public static Control Next
        {
            get
            {
                // At the last entry the cursor stays put and that entry is returned again.
                if (Index == Count - 1)
                {
                    return Current;
                }
                Index++;
                // Reached only when the cursor was already past the end; it is pulled back one
                // step and Current then returns null.
                if (Index >= Count)
                {
                    Index--;
                    if (Current == null)
                    {
                        return null;
                    }
                }
                return Current;
            }
        }
        /// <summary>
        /// 返回上一个
        /// </summary>
        public static Control Parent
        {
            get
            {
                // Steps the cursor back one: Index 2 moves to 1 and the second entry is returned.
                Index--;
                // At the first entry the step is undone, so the first control is returned again;
                // with an empty list the result is null.
                if (Index < 0)
                {
                    Index++;
                    if (Current == null)
                    {
                        return null;
                    }
                }
                return Current;
            }
        }
        /// <summary>
        /// 将索引重置为 0
        /// </summary>
        public void Reset()
        {
            // Although this is an instance method, it moves the shared static cursor; with an
            // empty list, Index 0 still leaves Current null.
            Index = 0;
        }
        #endregion
    }
}

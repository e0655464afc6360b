/*
 * Keeps one process-wide list of controls with a cursor, used like browser history: Add appends a
 * control or moves the cursor to an existing one with the same Name, Delete removes one and keeps
 * the cursor on the same entry where it can, and Next and Parent step the cursor forward and back.
 * Current, CanGoBack, CanGoForward and ControlType all read the shared Index against the list's
 * current Count. All state is static, so every instance and caller sees the same list and cursor.
 */
using System.Windows.Forms;
using Shove;
using System.Collections.Generic;

namespace SolteVex
{
    /// <summary>
    /// 打靓模仿IE的虚拟类
    /// </summary>
    public class DeskFormCollection
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public DeskFormCollection() 
        { 
        
        }

        /// <summary>
        /// 清除所有加入的窗口
        /// </summary>
        public static void Cleaar() 
        {
             // Index is left unchanged, so after clearing, Current returns null until the next Add
             // sets the cursor again.
             ControlsCollection.Clear();
        }

        /// <summary>
        /// 单行记录集合
        /// </summary>
        public static List<Control> ControlsCollection = new List<Control>();

        /// <summary>
        /// -1 means no current control. Add sets it to the added or matched position, and Delete
        /// lowers it.
        /// </summary>
        static int index = -1;

        private static string result = "form";

        /// <summary>
        /// 索引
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
        /// 总数
        /// </summary>
        public static int Count
        {
            get
            {
                return ControlsCollection.Count;
            }
        }

        /// <summary>
        /// 当前窗口
        /// </summary>
        public static Control Current
        {
            get
            {
                try
                {
                    // A stale Index, such as -1 before any Add or a value left over after Cleaar,
                    // gives null instead of an indexer exception.
                    if (Index >= 0 && Index < Count)
                    {
                        return ControlsCollection[Index];
                    }
                } 
                catch
                {
                    return null;
                }
                return null;
            }
        }


        public static Control GetControlByName(string frmName)
        {
            // The first entry with a matching Name wins, and null entries are skipped.
            foreach(Control contr in ControlsCollection)
            {
                if(contr!=null && contr.Name == frmName)
                {
                    return contr;
                }
            }
            return null;
        }

        public static void Hide()
        {
            // Hides every control but leaves Index and the list unchanged.
            foreach (Control obj in ControlsCollection)
            {
                obj.Hide();
            }
            ControlType = "form";
        }

        public static void Hide(int hide)
        {
            // hide must be a valid position, or the list indexer throws.
            if (ControlsCollection[hide] != null)
            {
                ControlsCollection[hide].Hide();
            }
        }
        /// <summary>
        /// 添加窗口
        /// </summary>
        /// <param name="value">表单对象</param>
        public static bool Add(Control value) 
        {
            if (value == null) return false;
            // Name is the identity, so the same name is never listed twice. Example: with [A,B,C],
            // adding another control named B leaves the list as it is and sets Index to 1.
            for (int i = 0; i <ControlsCollection.Count; i++)
            {
                Control contr = ControlsCollection[i];
                if (contr != null && value.Name == contr.Name)
                {
                    if (value is SolteVex.SystemForms.FrmISVBrowse)
                    {
                        // A browse form replaces its namesake and moves to the end. Example: with
                        // [A,B,C], adding a browse form named B gives [A,C,B'] and Index 2.
                        ControlsCollection.Remove(ControlsCollection[i]);
                        ControlsCollection.Add(value);
                        Index = ControlsCollection.Count - 1;
                        return true;
                    }
                    Index = i;
                    return true;
                }
            }
            ControlsCollection.Add(value);
            Index = ControlsCollection.Count - 1;
            return true;
        }

        /// <summary>
        /// 删除指定序号
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public static bool Delete(Control control) 
        {
            try
            {
                // Returns true whether or not the control was in the list. Only a thrown exception
                // gives false.
                if (ControlsCollection != null && ControlsCollection.Contains(control))
                {
                    int pos = ControlsCollection.IndexOf(control);
                    ControlsCollection.Remove(control);
                    // Keeps the cursor on the same entry. Example: with [A,B,C] and Index 2,
                    // deleting A gives [B,C] and Index 1, which is still C. Deleting the current
                    // entry moves the cursor to the previous one, and deleting at Index 0 leaves
                    // -1.
                    if (pos <= Index) Index--;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 取得窗口的结果集
        /// </summary>
        /// <returns></returns>
        public static List<Control> GetCollection()
        {
            // Returns the shared list object itself, so changes made by the caller change this
            // collection.
            return ControlsCollection;
        }
        /// <summary>
        /// 是否可以后退
        /// </summary>
        public static bool CanGoBack 
        {
            get 
            {
                // Is true whenever there is a current entry, even at Index 0, where Parent stays
                // on the first entry.
                if (Index >= 0 && Index < Count)
                {
                  return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 是否可以前进
        /// </summary>
        public static bool CanGoForward
        {
            get 
            {
                // Is true only when the cursor is on a valid entry that is not the last one.
                // Example: with Count 3, Index 1 gives true and Index 2 gives false.
                if (Index >= 0 && Index < Count-1)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 当前的窗口类型
        /// </summary>
        public static string ControlType
        {
            get 
            {
                if(Current!=null)
                {
                    try
                    {
                        // Uses the part of Tag before the first comma. Example: "web,x" gives
                        // "web". A null Tag throws, the catch turns that into "form", and any
                        // other value also gives "form".
                        string controlType = Current.Tag.ToString().Trim().Split(',')[0].ToString();

                        switch (controlType)
                        {

                            case "form":

                                return "form";
                            case "web":

                                return "web";
                        }

                        return "form";
                    }
                    catch
                    {
                        return "form";
                    }
                }

                return "form";
            }
            set   //这里的value是实参传过来的值
            {
                result = value;      //实参传过来给属性，再传给字段的值
            }
        }


        /// <summary>
        /// 得到下一个窗口
        /// </summary>
        public static Control Next 
        {
            get 
            {
                // At the last entry the cursor stays put. With an empty list and Index -1, Count-1
                // is also -1, so this returns null.
                if (Index == Count-1)
                {
                    return Current;
                }

                Index++;
                // Covers a stale Index past the end. Example: with Index 5 and Count 3, Index goes
                // to 6 and then back to 5, and Current is null.
                if (Index >= Count)
                {
                    Index--;
                    if (Current == null) return null;
                }

                return Current;
            }
        }

        /// <summary>
        /// 得到上一个窗口
        /// </summary>
        public static Control Parent
        {
            get
            {
                // Steps back one entry. Example: Index 2 becomes 1. At Index 0 the cursor goes to
                // -1 and is restored to 0, so it stays on the first entry.
                Index--;
                if (Index < 0)
                {
                    Index++;
                    if (Current == null) return null;
                }

                return Current;
            }
        }


        /// <summary>
        /// 初始化窗口集合
        /// </summary>
        public void Reset()
        {
            // Although this is an instance method, it sets the shared static Index. With an empty
            // list, Current stays null.
            Index = 0;
        }

    }
} 

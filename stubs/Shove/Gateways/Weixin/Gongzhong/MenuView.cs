// Stand-in for Shove.Gateways.Weixin.Gongzhong.MenuView (outside library Shove, not served): a
// top-level menu button; with sub-menus it is written as a button group.
using System.Collections.Generic;

namespace Shove.Gateways.Weixin.Gongzhong
{
    public class MenuView : Menu
    {
        private List<Menu> subMenus = new List<Menu>();

        public List<Menu> SubMenus
        {
            get { return subMenus; }
        }

        internal override Dictionary<string, object> ToJson()
        {
            if (subMenus.Count == 0)
            {
                return base.ToJson();
            }
            List<object> subs = new List<object>();
            foreach (Menu m in subMenus)
            {
                subs.Add(m.ToJson());
            }
            return new Dictionary<string, object> { { "name", Name }, { "sub_button", subs } };
        }
    }
}

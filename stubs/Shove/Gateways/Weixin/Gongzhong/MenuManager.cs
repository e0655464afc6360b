// Stand-in for Shove.Gateways.Weixin.Gongzhong.MenuManager (outside library Shove, not served):
// creates and deletes the public account's custom menu through the API.
using System.Collections.Generic;

namespace Shove.Gateways.Weixin.Gongzhong
{
    public class MenuManager
    {
        public static bool Create(List<MenuView> menus, ref string erMsg)
        {
            List<object> buttons = new List<object>();
            foreach (MenuView m in menus)
            {
                buttons.Add(m.ToJson());
            }
            return Utility.Call("POST", "/cgi-bin/menu/create", new Dictionary<string, object> { { "button", buttons } }, true, ref erMsg) != null;
        }

        public static bool Delete(ref string erMsg)
        {
            return Utility.Call("GET", "/cgi-bin/menu/delete", null, true, ref erMsg) != null;
        }
    }
}

// Stand-in for Shove.Gateways.Weixin.Gongzhong.Menu (outside library Shove, not served): one menu
// button; Key is the click key, or the address of a "view" button.
using System.Collections.Generic;

namespace Shove.Gateways.Weixin.Gongzhong
{
    public class Menu
    {
        public string Name { get; set; }

        public string Type { get; set; }

        public string Key { get; set; }

        internal virtual Dictionary<string, object> ToJson()
        {
            Dictionary<string, object> button = new Dictionary<string, object> { { "type", Type }, { "name", Name } };
            button[Type == "view" ? "url" : "key"] = Key;
            return button;
        }
    }
}

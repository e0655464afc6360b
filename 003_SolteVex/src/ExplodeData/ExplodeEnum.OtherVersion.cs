/*
 * Defines numeric ids for page areas and, in a second enum, for mobile page areas. ExplodeDataColl
 * uses the ePageArea member names as resource folder names.
 */
using System.Windows.Forms;
using SolteVex.BuildData.AppCode;

namespace SolteVex.ExplodeData
{
    public class ExplodeEnum
    {
        public enum ePageArea
        {
            Heads = 1,
            Navigates = 2,
            Banners = 3,
            Banners_JS = 31,
            Bottoms = 4,
            Backgrounds = 5,
            Marketings = 6,
            Mobiles = 100,
            Contents = 100001
        }

        public enum ePageArea_M
        {
            Heads = 1001,
            Navigates = 1002,
            Banners = 1003,
            Contents = 1004,
            Bottoms = 1005,
            Backgrounds = 1006,
            Menu=1007,
            Share=1008
        }
    }
}

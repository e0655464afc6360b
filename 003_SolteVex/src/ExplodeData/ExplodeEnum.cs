/*
 * ePageArea codes are explicit and not sequential: Banners_JS is 31, Mobiles 100 and Contents
 * 100001. Keep the numbers when storing or comparing them.
 */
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
    }
}

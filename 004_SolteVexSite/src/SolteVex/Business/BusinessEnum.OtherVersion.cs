/*
 * Holds the SitePower enum, whose two members have values 0 and 1.
 */
namespace SolteVex.Business
{
    public class BusinessEnum
    {
        public enum SitePower
        {
            使用权 = 0,
            拥有权 = 1
        }
    }
}

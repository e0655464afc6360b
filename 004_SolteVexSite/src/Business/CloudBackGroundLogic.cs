/*
 * Empty class: a parameterless constructor and no state or behavior.
 */
using SolteVex.Site.Business;

namespace SolteVex.Site.Business
{
    public class CloudBackGroundLogic
    {
        public CloudBackGroundLogic()
        {
        }

       
    }
}

/*
 * Keeps the HTTP context handed to its constructor in a private field, for the request this object
 * serves.
 */
using Shove;
using System.Web;
using System.Data.SqlClient;
using Shove._Web;
using SolteVex.Site.Service;
using SolteVex.Site.Business;
using DataHelper;
using SolteVex.Site.Service.Base;

namespace SolteVex.Ajax.ASHX
{
    public class Integral
    {
        private HttpContext _context;
        public Integral(HttpContext context)
        {
            _context = context;
        }

    }
}

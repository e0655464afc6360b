/*
 * On a posted request, loads and edits product content, saves one product, adds a new navigate
 * content item and builds a comma list of child type IDs. The static Create method is the factory
 * that returns an IControlRun, and Run does all the work.
 */
namespace SolteVex.Site.Control
{
    using DataHelper;
    using SolteVex.Site.Business;
    using SolteVex.Site.Business.Navigate.Base;
    using SolteVex.Site.Business.Navigate.Public;
    using SolteVex.Site.Service;
    using SolteVex.Web.UI.WebControls;
    using System.Collections.Generic;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class EIMS_C_example_Submit : IControlRun
    {
        private System.Web.UI.Page _Page;
        private string _NameTag = string.Empty;

        /// <summary>
        /// The constructor is protected, so outside code gets instances through this factory.
        /// </summary>
        public static IControlRun Create(System.Web.UI.Page page, int version, string nameTag)
        {
            return new EIMS_C_example_Submit(page, version, nameTag);
        }

        protected EIMS_C_example_Submit(System.Web.UI.Page page, int version, string nameTag)
        {
            this._Page = page;
            this._NameTag = nameTag;
        }

        public void Run()
        {
            IData postedData = WebRequestHelper.GetDataByPost();
            // A null result means no posted data was read, so Run changes nothing.
            if (postedData == null)
            {
                return;
            }
            string sMessage = string.Empty;
            List<IDataContent> list = SolteVex.Site.Business.Navigate.Public.Product.Create(new long[] { 0x29L, 0x2aL });
            list[0].SetProperty("Name", "fewf");
            SolteVex.Site.Service.Product product = SolteVex.Site.Service.Product.Create(0x29L);
            product.Name = "aaa";
            product.SetProperty("typeid", 0x21);
            product.BigImageUrl = "asdfl";
            product.SetProperty("Price", 200);
            // Update reports any failure text through sMessage, and the later Add call overwrites
            // it.
            product.Update(out sMessage);
            Navigate navigate = Navigate.Create(1L);
            IDataContent item = navigate.CreateContent();
            // The new item goes into the collection for the navigate's data type, and the item
            // that Add returns replaces the local reference.
            item = DataCollectionFactory.Create(navigate.DataTypeId).CreateContentCollection().Add(item, out sMessage);
            News.Current();
            SitePublicFunction.BuildReturnMsg(1, new string[0]);
            List<IDataType> childTypes = navigate.TypeCollection.ChildrensByObject("navigateid=3", string.Empty, 0, 0);
            // The seed "-1" keeps the list from being empty, and each child ID follows a comma, so
            // IDs 5 and 7 give "-1,5,7".
            StringBuilder sb = new StringBuilder("-1");
            childTypes.ForEach(delegate(IDataType idt) {
                sb.Append(",").Append(idt.ID);
            });
        }
    }
}

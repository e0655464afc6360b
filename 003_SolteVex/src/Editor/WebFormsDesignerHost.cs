using System.ComponentModel.Design;

namespace SolteVex
{
    /// <summary>
    /// The design host of an open web form: the services its designers share.
    /// </summary>
    public class WebFormsDesignerHost : ServiceContainer
    {
        public WebFormsDesignerHost(ObviVia page)
        {
            AddService(typeof(ObviVia), page);
        }
    }
}

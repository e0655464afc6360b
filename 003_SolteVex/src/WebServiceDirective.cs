/*
 * Declares the document directive whose name is WebService.
 */
namespace SolteVex
{
	public class WebServiceDirective : DocumentDirective
	{
		public WebServiceDirective() : base()
		{
		}
		
		public override string DirectiveName
		{
			get {
				return "WebService";
			}
		}
	}
}

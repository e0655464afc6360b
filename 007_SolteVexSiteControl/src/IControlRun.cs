/*
 * Contract for controls that do all their work in one Run call.
 */
namespace SolteVex.Site.Control
{
    public interface IControlRun
    {
        void Run();
    }
}

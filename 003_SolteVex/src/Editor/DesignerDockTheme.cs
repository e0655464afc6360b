using WeifenLuo.WinFormsUI.Docking;

namespace SolteVex
{
    /// <summary>
    /// The look of the designer's dock panel. DockPanelSuite 3.x refuses to show panes under its
    /// built-in placeholder theme and the packaged themes are not to be had, so this theme takes
    /// over the plain strips, captions and indicators the placeholder carries.
    /// </summary>
    public class DesignerDockTheme : ThemeBase
    {
        public DesignerDockTheme()
        {
            using (DockPanel plain = new DockPanel())
            {
                DockPanelExtender from = plain.Theme.Extender;
                Extender.AutoHideStripFactory = from.AutoHideStripFactory;
                Extender.AutoHideWindowFactory = from.AutoHideWindowFactory;
                Extender.WindowSplitterControlFactory = from.WindowSplitterControlFactory;
                Extender.DockWindowFactory = from.DockWindowFactory;
                Extender.DockPaneSplitterControlFactory = from.DockPaneSplitterControlFactory;
                Extender.DockPaneCaptionFactory = from.DockPaneCaptionFactory;
                Extender.DockPaneStripFactory = from.DockPaneStripFactory;
                Extender.DockIndicatorFactory = from.DockIndicatorFactory;
                Extender.DockOutlineFactory = from.DockOutlineFactory;
                Extender.PaneIndicatorFactory = from.PaneIndicatorFactory;
                Extender.PanelIndicatorFactory = from.PanelIndicatorFactory;
            }
        }
    }
}

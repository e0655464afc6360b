using System;

namespace SolteVex
{
    /// <summary>
    /// The control tile that was clicked in the control shop.
    /// </summary>
    public class ControlViewEventAreg : EventArgs
    {
        public ControlViewEventAreg(ControlView controlView)
        {
            ControlView = controlView;
        }

        public ControlView ControlView { get; private set; }
    }
}

using System;

namespace SolteVex
{
    /// <summary>
    /// Adds language behaviour to a TextControl: told of each view the control makes.
    /// </summary>
    public interface ITextControlHost : IDisposable
    {
        void OnTextViewCreated(TextView view);
    }
}

/*
 * Hosts a TextControl by attaching a block-indent and a C# command handler to each new text view,
 * keeping them in a lazily created list that Dispose empties in reverse order before releasing the
 * control.
 */
using System;
using System.Collections;

namespace SolteVex
{
	public class CSharpTextControlHost : ITextControlHost
	{
		TextControl _control;
		
		public CSharpTextControlHost(TextControl control)
		{
			_control = control;
		}
		
		public void Dispose()
		{
			if (_handlerList != null) {
				for (int i = _handlerList.Count - 1; i >= 0; i--) {
					((IDisposable)_handlerList[i]).Dispose();
				}
				_handlerList.Clear();
			}
			_control = null;
		}
		
		public void OnTextViewCreated(TextView view)
		{
			this.HandlerList.Add(new BlockIndentTextViewCommandHandler(view));
			this.HandlerList.Add(new CSharpTextViewCommandHandler(view));
		}
		
		ArrayList _handlerList;
		ArrayList HandlerList
		{
			get {
				if (_handlerList == null)
				{
					_handlerList = new ArrayList();
				}
				return _handlerList;
			}
		}
	}
}

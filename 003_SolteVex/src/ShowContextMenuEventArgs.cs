/*
 * Carries the point where a context menu should appear and whether the keyboard, not the mouse,
 * asked for it; both are fixed at construction.
 */
using System;
using System.Drawing;

namespace SolteVex
{
	public class ShowContextMenuEventArgs : EventArgs
	{
		private Point _location;
		private bool _keyboard;

		public ShowContextMenuEventArgs(Point location, bool keyboard)
		{
			_location = location;
			_keyboard = keyboard;
		}

		public Point Location
		{
			get
			{
				return _location;
			}
		}

		public bool UsingKeyboard
		{
			get
			{
				return _keyboard;
			}
		}
	}
}

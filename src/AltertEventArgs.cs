/*
 * Carries the button the user pressed on an alert, plus one extra object, to AlertClick handlers.
 */
using System;

namespace RalteLor
{
	public class AltertEventArgs : EventArgs
	{
		private object o;
		private AlertButton button;
		public AltertEventArgs(object o, AlertButton button)
		{
			this.o = o;
			this.button = button;
		}
		public AlertButton Button { get { return button; } }
		public object O { get { return o; } }
		public enum AlertButton { OK, Cancel, Yes, No }
	}
}

using System;

namespace WebCtrl.UI.Pager
{
	/// <summary>
	/// Summary description for ControlElementEventArgs.
	/// </summary>
	public class ControlElementEventArgs : EventArgs
	{
		/// <summary>
		/// Defaults to false; a handler can set it to mark the event as dealt with.
		/// </summary>
		private bool handled = false;
		public bool Handled 
		{ 
			get 
			{ 
				return handled; 
			} 
			set 
			{ 
				handled=value; 
			} 
		}
	}
}

/*
 * Event data holding a SydaraLookup and a Type, both settable.
 */
using System;

namespace PrineVo.Controls.Dropdown
{
	public class SetLookupEventArgs : EventArgs
	{
		public SydaraLookup Lookup { get; set; }

		public Type LookupKey { get; set; }
	}
}

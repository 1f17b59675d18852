/*
 * Attribute that marks a property or field as a lookup grid column and carries its title, width,
 * display format, index and visibility.
 */
using System;

namespace PrineVo
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class LookupColumnAttribute : Attribute
	{
		public bool Visible { get; set; } = true;
		public LookupColumnAttribute(string name, string title = "", int size = 150)
		{
			this.Name = name;
			this.Title = title;
			this.Size = size;
		}
		/// <summary>
		/// Leaves Name unset (null), unlike the other constructor.
		/// </summary>
		public LookupColumnAttribute(string title = "", int size = 150)
		{
			this.Title = title;
			this.Size = size;
		}
		public string Name { get; set; }
		public string Title { get; set; }
		public int Index { get; set; }
		public string Format { get; set; }
		public int Size { get; set; }
	}
}

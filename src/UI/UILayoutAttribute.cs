/*
 * Attribute that tags a class, at most once, with a layout name given at construction.
 */
using System;

namespace UI {

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class UILayoutAttribute : Attribute {
	
		public UILayoutAttribute(string name) {
			Name = name;
		}

		public string Name { get; private set; }
	}
}

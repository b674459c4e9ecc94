/*
 * Contract for assigning a prototype's reflected field from a string value.
 */
using System.Reflection;

namespace jalbenex.item {
	internal interface DataBindInterface {
		void set_attribute(ItemPrototype ip, FieldInfo field, string s);
	}
}

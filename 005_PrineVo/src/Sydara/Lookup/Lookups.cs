/*
 * Declares an internal Lookups class in the Sydara.Lookup namespace, with no members.
 */
namespace Sydara.Lookup {
	internal class Lookups {
	}
}

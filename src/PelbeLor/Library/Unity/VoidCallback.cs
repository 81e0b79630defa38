/*
 * Declares a parameterless void callback type.
 */
namespace PelbeLor.Library.Unity
{
	public delegate void VoidCallback();
}

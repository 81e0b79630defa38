// Ninja.cs imports this namespace; nothing of it is used yet.
namespace PelbeLor.Library.Algorithm
{
}

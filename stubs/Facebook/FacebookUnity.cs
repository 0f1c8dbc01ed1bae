// Stands in for the Facebook SDK namespace, which src/ imports but does not use.
namespace Facebook.Unity
{
}

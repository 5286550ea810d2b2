// Namespace that the packet classes name in their usings; it holds nothing they use.
namespace Teldetec.ibc
{
}

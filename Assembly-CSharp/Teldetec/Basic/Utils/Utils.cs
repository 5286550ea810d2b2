// Namespace of the basic utilities that the item and guild war data files name in their usings; it holds nothing they use.
namespace Teldetec.Basic.Utils
{
}

// Namespace of the master data that the packet and table classes name in their usings.
namespace Teldetec.MasterData
{
}

// Namespace of the framework's stages that packet, handler and form classes name in their usings.
namespace Teldetec.Framework.Stage
{
}

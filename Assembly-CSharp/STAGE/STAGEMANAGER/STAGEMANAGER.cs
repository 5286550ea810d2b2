// Namespace of the stage manager that the packet classes name in their usings; it holds nothing they use.
namespace STAGE.STAGEMANAGER
{
}

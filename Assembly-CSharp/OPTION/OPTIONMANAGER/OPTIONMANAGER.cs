// Namespace of the option manager that the packet classes name in their usings; it holds nothing they use.
namespace OPTION.OPTIONMANAGER
{
}

/*
 * Pool contract: Acquire hands out objects, Release takes them back.
 */
namespace Teldetec.Memory
{
    public interface IObjectPoolContainer
    {
        ObjectPoolAttribute objectPoolAttr { get; }

        object Acquire();

        void Release(object obj);

        void Clear();
    }
}

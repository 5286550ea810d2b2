namespace Teldetec.Memory
{
    /// <summary>
    /// Anything taken in OnCreate should be given back in OnDelete.
    /// </summary>
    public interface IPoolObject
    {
        /// <summary>
        /// 객체 생성 시 호출됩니다.
        /// </summary>
        void OnCreate(object param);

        /// <summary>
        /// 객체 삭제 시 호출됩니다.
        /// </summary>
        void OnDelete();
    }
}

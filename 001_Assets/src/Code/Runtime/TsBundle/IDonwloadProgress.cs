using UnityEngine;

namespace TsBundle
{
    /// <summary>
    /// Internal, so only this assembly can implement or call it.
    /// </summary>
    internal interface IDonwloadProgress
    {
        // progress 값을 증가 시킨다.
        void IncProgress();
    }
}

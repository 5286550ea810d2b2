using UnityEngine;

namespace TsBundle
{
    // 다운로드 완료시 사용된 AssetBundle의 처리 방법을 지정할수 있는 인터페이스
    public interface ISelfRemover
    {
        // 다운로드에 사용된 bundle 을 해제.
        void UnloadBundle(bool clearMemory);
    }
}

/*
 * Loads every request in its inspector list when the object awakes and applies each result to its
 * own GameObject. Loaders are created for all requests first, then each is loaded and its shared
 * load object's reference count is raised, and post-processing runs last. OnDestroy lowers the
 * same counts, unless the manager instance is already gone.
 */
using System.Collections.Generic;
using UnityEngine;

public class TsLoaderBehaviour : MonoBehaviour
{
    public enum LodingState
    {
        None,
        StartLoading,
        CompleteLoading,
        DisableState,
        EnableState
    };

    public List<TsLoadRequest> loadRequests = new List<TsLoadRequest>();
    public List<TsLoader> loaders = new List<TsLoader>();

    /// <summary>
    /// True when the number of loaders reporting IsLoaded equals the number of requests.
    /// </summary>
    bool IsLoadComplete
    {
        get 
        {
            int cnt = 0;

            for (int i = 0; i < loaders.Count; i++)
            {
                if (loaders[i].IsLoaded == true)
                {
                    cnt++;
                }
            }

            if (cnt == loadRequests.Count)
            {
                return true;
            }

            return false;
        }
    }

    void Awake()
    {
        LoadProcess();
    }

    public void LoadProcess()
    {
        for (int i = 0; i < loadRequests.Count; i++)
        {
            TsLoader loader = TsLoader.Create(loadRequests[i])
                ;
            loaders.Add(loader);
        }

        // Loading starts only after every loader exists, and the count is raised only for loaders
        // that ended up with a load object.
        for (int i = 0; i < loadRequests.Count; i++)
        {
            loaders[i].Load();
            ReferCountAdd(loaders[i]);
        }

        __LoadPostProcess();
    }

    private void __LoadPostProcess()
    {
        for (int i = 0; i < loaders.Count; i++)
        {
            var ret = TsLoadPostProcess.DoPostProcess(gameObject, loaders[i]);

            if (ret == false)
            {
                Debug.LogError("로드 후처리가 실패하였습니다.");
            }
        }
    }

    private void ReferCountAdd(TsLoader loader)
    {
        if (loader.LoadObject != null)
        {
            loader.LoadObject.Increment();
        }
    }

    void OnDestroy()
    {
        DelRefCount();
    }

    private void DelRefCount()
    {
        if (TsLoaderManager.isNullInstance()) return;

        if (loaders != null)
        {
            for (int i = 0; i < loaders.Count; i++)
            {
                if (loaders[i].LoadObject != null)
                {
                    loaders[i].LoadObject.Decrement();
                }
            }
        }
    }
}

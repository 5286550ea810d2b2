/*
 * Delegate that takes a downloaded item, a target object, a name and a Type, and returns an
 * IEnumerator.
 */
using System;
using System.Collections;
using UnityEngine;

namespace TsBundle
{
    public delegate IEnumerator LoadAsyncCallback(IDownloadedItem wItem, object targetObj, string name, Type type);
}

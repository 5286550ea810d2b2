/*
 * Delegate that takes one downloaded item and an extra object and returns nothing.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace TsBundle
{
    public delegate void PostProcPerItem(IDownloadedItem wItem, object obj);
}

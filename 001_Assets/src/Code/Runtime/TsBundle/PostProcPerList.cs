/*
 * Delegate that takes a list of WWWItem entries and an extra object and returns nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace TsBundle
{
    public delegate void PostProcPerList(List<WWWItem> wiList, object obj);
}

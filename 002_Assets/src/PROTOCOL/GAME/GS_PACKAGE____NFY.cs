/*
 * Pooled package info notification with 200 package buy-info entries and 3 package type-info
 * entries. The constructor creates every entry, and OnAcquire resets each one in place, so an
 * acquire performs 3 + 200 = 203 nested resets but no allocation.
 */
using System;
using Teldetec.COMMON;
using Core.Memory;
using UnityEngine;

namespace PROTOCOL.GAME
{
    public class GS_PACKAGE_INFO_NFY : Core.Memory.IPoolable
    {
        public Teldetec.COMMON.PACKAGE_BUY_INFO[] PackageBuyInfo = new Teldetec.COMMON.PACKAGE_BUY_INFO[200];
        public Teldetec.COMMON.PACKAGE_TYPE_INFO[] PackageTypeInfo = new Teldetec.COMMON.PACKAGE_TYPE_INFO[3];

        public GS_PACKAGE_INFO_NFY()
        {
            for (int i = 0; i < 3; i++)
            {
                this.PackageTypeInfo[i] = new Teldetec.COMMON.PACKAGE_TYPE_INFO();
            }
            // The bounds 3 and 200 are literals that match the array sizes, so changing either
            // size means changing the matching loops in both the constructor and OnAcquire.
            for (int j = 0; j < 200; j++)
            {
                this.PackageBuyInfo[j] = new Teldetec.COMMON.PACKAGE_BUY_INFO();
            }
        }

        public void OnAcquire()
        {
            for (int i = 0; i < 3; i++)
            {
                this.PackageTypeInfo[i].OnAcquire();
            }
            for (int j = 0; j < 200; j++)
            {
                this.PackageBuyInfo[j].OnAcquire();
            }
        }

        public void OnRelease()
        {
        }
    }
}

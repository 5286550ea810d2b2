/*
 * Detects the end of a scroll: the previous direction was something other than `NOT` and the
 * current one is `NOT`. At that moment it unloads unused assets and forces a garbage collection.
 * `CleanPerform` stores both directions and returns true only when the clean ran, so a caller
 * polling each frame cleans once per gesture.
 */
using UnityEngine;
using System;

namespace ScrollGrid
{
    public class MemoryCleaner
    {
        private SCROLL_DIR _currentScrollDir = SCROLL_DIR.NOT;
        private SCROLL_DIR _prevScrollDir = SCROLL_DIR.NOT;

        public MemoryCleaner() {}

        public bool CleanPerform( SCROLL_DIR currentScrollDir, SCROLL_DIR prevScrollDir )
        {
            _currentScrollDir = currentScrollDir;
            _prevScrollDir = prevScrollDir;

			return ScrollEndProcess();
        }

        private bool ScrollEndProcess()
        {
            if( IsScrollEnd() == false )
                return false;

            MemoryClean();

			Debug.Log( "--- Scroll End ---");

			return true;
        }

        private bool IsScrollEnd()
        {
            if( _prevScrollDir == SCROLL_DIR.NOT )
                return false;

            if( _currentScrollDir != SCROLL_DIR.NOT )
                return false;

            return true;
        }

        private void MemoryClean()
        {
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
    }
}

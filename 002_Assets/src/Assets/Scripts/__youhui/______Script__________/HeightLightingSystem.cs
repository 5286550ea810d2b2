/*
 * Wraps the HighlightingSystem outline components in static helpers. One HighlightingMobile
 * renderer is fetched or added on the main camera, and a Highlighter is fetched or added on each
 * target object and switched between flashing and off. Components are disabled rather than
 * destroyed, so later calls find and re-enable the same instances. The static flag gates only
 * AddHighlightingMobile, SetOutline and SetOutlineFlashing; the other methods act whatever its
 * value.
 */
using UnityEngine;

using MelreLix;

namespace MelreLix
{
    /// <summary>
    /// 描边功能.
    /// </summary>
    public static class HighlightingSystem
    {
        /// <summary>
        /// Starts false, so the gated helpers do nothing until a caller sets UseHighlightingSystem
        /// to true.
        /// </summary>
        private static bool m_bUseHighlightingSystem = false;

        public static bool UseHighlightingSystem
        {
            get { return m_bUseHighlightingSystem; }
            set { m_bUseHighlightingSystem = value; }
        }


        public static void AddHighlightingMobile(bool bEnable = true, int downsampleFactor = 4, int iterations = 2)
        {
            if (UseHighlightingSystem)
            {
                // Camera.main must return a camera here, or this dereference throws. Reusing an
                // existing component keeps a single renderer on the camera.
                var highLight = Camera.main.gameObject.GetComponent<global::HighlightingSystem.HighlightingMobile>();
                if (null == highLight)
                {
                    highLight = Camera.main.gameObject.AddComponent<global::HighlightingSystem.HighlightingMobile>() as global::HighlightingSystem.HighlightingMobile;
                }

                if (highLight)
                {
                    highLight._downsampleFactor = downsampleFactor;
                    highLight.iterations = iterations;
                    highLight.enabled = bEnable;
                }
            }
        }

        public static void DelHighlightingMobile()
        {
            var highLight = Camera.main.gameObject.GetComponent<global::HighlightingSystem.HighlightingMobile>();
            if (highLight)
            {
                // The component is disabled, not removed, so a later AddHighlightingMobile finds
                // it and enables it again.
                highLight.enabled = false;
            }
        }

        /// <summary>
        /// 闪烁功能 on.
        /// </summary>
        /// <param name="goDest"></param>
        /// <param name="_Color"></param>
        public static void FlashingOn(GameObject goDest, Color _Color)
        {
            if (null == goDest)
            {
                return;
            }

            bool isNewAdd = false;
            var highLight = goDest.GetComponent<global::HighlightingSystem.Highlighter>();
            if (null == highLight)
            {
                highLight = goDest.AddComponent<global::HighlightingSystem.Highlighter>();
                isNewAdd = true;
            }

            if (highLight)
            {
                // An already enabled highlighter is left as it is, so calling again with another
                // color has no effect until FlashingOff disables it.
                if (isNewAdd || (false == highLight.enabled))
                {
                    highLight.enabled = true;
                    highLight.FlashingOn(_Color, _Color);
                }
            }
        }

        /// <summary>
        /// 闪烁功能 on.
        /// </summary>
        /// <param name="goDest"></param>
        /// <param name="_Color"></param>
        public static void FlashingOn(GameObject goDest, Color _Color, float flashingFreq)
        {
            if (null == goDest)
            {
                return;
            }

            bool isNewAdd = false;
            var highLight = goDest.GetComponent<global::HighlightingSystem.Highlighter>();
            if (null == highLight)
            {
                highLight = goDest.AddComponent<global::HighlightingSystem.Highlighter>();
                isNewAdd = true;
            }

            if (highLight)
            {
                if (isNewAdd || (false == highLight.enabled))
                {
                    highLight.enabled = true;
                    // Flashing runs from the color fully transparent to fully opaque; for example,
                    // (1,0,0,0.5) gives from (1,0,0,0) and to (1,0,0,1).
                    Color FromColor = _Color;
                    FromColor.a = 0.0f;
                    _Color.a = 1.0f;
                    highLight.FlashingOn(FromColor, _Color, flashingFreq);
                }
            }

        }

        public static void FlashingOff(GameObject goDest)
        {
            if (null == goDest)
            {
                return;
            }

            var highLight = goDest.GetComponent<global::HighlightingSystem.Highlighter>();
            if (highLight)
            {
                // Disabling here is what lets the next FlashingOn pass its enabled check and
                // restart flashing.
                highLight.enabled = false;
                highLight.FlashingOff();
            }

            // A FlashingController on the same object, if there is one, is stopped as well.
            var fc = goDest.GetComponent<FlashingController>();
            if (fc != null)
                fc.FlashingOff();
            return;
        }

        public static void AddHighlighter(GameObject _Des)
        {
            if (_Des == null) return;

            var Highlighter = _Des.GetComponent<global::HighlightingSystem.Highlighter>();
            // On is called only for a freshly added highlighter; an existing one keeps its current
            // state.
            if (Highlighter == null)
            {
                Highlighter = _Des.AddComponent<global::HighlightingSystem.Highlighter>();
                Highlighter.On();
            }
        }

        public static void SetOutline(GameObject goDest, Color _Color, bool bEnable, float fTime = 0f)
        {
            if (m_bUseHighlightingSystem)
            {
                if (bEnable)
                {
                    // Uses the overload that passes the same color as both flashing endpoints.
                    MelreLix.HighlightingSystem.FlashingOn(goDest, _Color);
                }
                else
                {
                    MelreLix.HighlightingSystem.FlashingOff(goDest);
                }
            }
        }

        public static void SetOutlineFlashing(GameObject goDest, Color _Color, bool bEnable, float fTime)
        {
            if (m_bUseHighlightingSystem)
            {
                if (bEnable)
                {
                    // fTime is passed on as the flashing frequency.
                    MelreLix.HighlightingSystem.FlashingOn(goDest, _Color, fTime);
                }
                else
                {
                    MelreLix.HighlightingSystem.FlashingOff(goDest);
                }
            }
        }
    }
}

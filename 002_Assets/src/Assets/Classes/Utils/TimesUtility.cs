/*
 * Provides CDelayTime, a stopwatch-style timer measured against Time.realtimeSinceStartup. The
 * usual order is Set to store a duration, Play to record the start timestamp, then polling with
 * CheckTime, ProgressRate or RestTime. Stop and UnPause carry elapsed time across a pause by
 * saving it and shifting the start back. Every query computes elapsed time as now minus _fTime, so
 * anything that moves _fTime, DiminishTime included, changes every reading.
 */
using UnityEngine;

namespace MelreLix
{
    public class TimesUtility
    {
        public class CDelayTime
        {
            /// <summary>
            /// _fTime is the start timestamp, _fCheckTime is the target duration in seconds, and
            /// _fDotCheckTime is the elapsed time at which the next interval tick fires.
            /// </summary>
            float _fTime = 0.0f;
            float _fCheckTime = 0.0f;
            float _fDotCheckTime = 0.0f;
            float _fDotInterval = 0.0f;
            float _fPauseTime = 0.0f;
            bool _bPlay = false;
            bool _bSet = false;

            public void Set(float checkTime)
            {
                _bSet = true;
                _fCheckTime = checkTime;
            }

            public float GetCheckTime()
            {
                return _fCheckTime;
            }

            public void SetDotInterval(float time)
            {
                _fDotInterval = time;
                _fDotCheckTime = 0.0f;
            }

            public void Play()
            {
                // Play clears the Set flag, so IsSet reports true only between Set and Play.
                _bSet = false;
                _bPlay = true;
                _fTime = Time.realtimeSinceStartup;
            }

            /// <summary>
            /// Moves the start forward by fTime, which reduces elapsed time, but never past now,
            /// and returns true when it clamps. With start 10 and now 15, fTime 3 sets start to 13
            /// (elapsed 2) and returns false. fTime 7 sets start to 15 (elapsed 0) and returns
            /// true.
            /// </summary>
            public bool DiminishTime(float fTime)
            {
                bool bResult = false;

                float fTempTime = _fTime + fTime;

                if (Time.realtimeSinceStartup < fTempTime)
                {
                    _fTime = Time.realtimeSinceStartup;
                    bResult = true;
                }
                else
                {
                    _fTime = fTempTime;
                }

                return bResult;
            }

            /// <summary>
            /// Elapsed time is saved only while running. Calling Stop while already stopped resets
            /// _fPauseTime to 0.
            /// </summary>
            public void Stop()
            {
                _fPauseTime = 0.0f;
                if (_bPlay == true)
                {
                    _bPlay = false;
                    _fPauseTime = (Time.realtimeSinceStartup - _fTime);
                }
            }

            public void UnPause()
            {
                _bPlay = true;
                // Shifting the start back by the saved elapsed time resumes where Stop left off.
                // For example, 3 s elapsed at Stop and now at 20 gives a start of 17.
                _fTime = Time.realtimeSinceStartup - _fPauseTime;
            }

            public bool IsPause()
            {
                if (_bPlay == false && _fPauseTime > 0.0f)
                    return true;
                return false;
            }

            public float DelayTime()
            {
                if (_bPlay == false)
                    return 0.0f;
                return Time.realtimeSinceStartup - _fTime;
            }

            public bool IsSet()
            {
                return _bSet;
            }

            public bool CheckTime()
            {
                if (_bPlay == false)
                    return false;

                // The duration is divided by timeScale, so 2 s at timeScale 0.5 needs 4 real
                // seconds. At timeScale 0 a positive duration becomes infinite and never
                // completes.
                if ((Time.realtimeSinceStartup - _fTime) >= _fCheckTime / Time.timeScale)
                    return true;
                return false;
            }

            public bool CheckTime_RealTime()
            {
                if (_bPlay == false)
                    return false;

                if ((Time.realtimeSinceStartup - _fTime) >= _fCheckTime)
                    return true;
                return false;
            }

            /// <summary>
            /// Elapsed time divided by duration, not clamped, so it exceeds 1 after the deadline.
            /// It returns 1 when stopped or when the duration is 0.
            /// </summary>
            public float ProgressRate()
            {
                float fRate = 1.0f;

                if (_bPlay == false)
                    return fRate;

                if (_fCheckTime == 0f)
                    return fRate;

                fRate = (Time.realtimeSinceStartup - _fTime) / _fCheckTime;

                return fRate;
            }

            /// <summary>
            /// One minus ProgressRate, which goes negative past the deadline. It returns 0 when
            /// stopped or when the duration is 0.
            /// </summary>
            public float ProgressRateRvrs()
            {
                float fRate = 0.0f;

                if (_bPlay == false)
                    return fRate;

                if (_fCheckTime == 0f)
                    return fRate;

                fRate = 1.0f - ProgressRate();

                return fRate;
            }

            /// <summary>
            /// Right after SetDotInterval the first tick is due at elapsed 0, and each true result
            /// moves the next tick one interval later. With 0.5 it fires at 0, 0.5, 1.0 and so on,
            /// catching up one tick per call if polling lags. An interval of 0 makes every call
            /// return true.
            /// </summary>
            public bool CheckDotInterval()
            {
                if (_bPlay == false)
                    return false;

                if ((Time.realtimeSinceStartup - _fTime) >= _fDotCheckTime)
                {
                    _fDotCheckTime += _fDotInterval;
                    return true;
                }
                return false;
            }

            public bool isPlay()
            {
                return _bPlay;
            }

            /// <summary>
            /// Not gated by play state, so it goes negative once the duration has passed. It uses
            /// the unscaled duration, unlike CheckTime.
            /// </summary>
            public float RestTime()
            {
                return _fCheckTime - (Time.realtimeSinceStartup - _fTime);
            }
        }
    }
}

/*
 * Formats and substitutes strings through a small pool of reusable System.Text.StringBuilder
 * wrappers. Each static method acquires a _StringBuilder from ObjectPoolManager, calls the
 * matching instance method, copies out the result and releases the wrapper. If the pool yields
 * nothing, the method returns an empty string. The pooled wrapper keeps one builder and clears it
 * at the start of every call, so no text carries over between uses. Inside this namespace the
 * class name shadows System.Text.StringBuilder, which is why the inner field uses the fully
 * qualified name.
 */
using System;
using System.Text;
using System.Collections.Generic;

using Teldetec.Memory;

namespace MelreLix
{
    public class StringBuilder
    {
        /// <summary>
        /// The result is a separate string produced by ToString, so releasing the wrapper
        /// afterwards leaves it intact.
        /// </summary>
        public static string StringFormat(string format, params object[] args)
        {
            StringBuilder._StringBuilder _instance = null;
            _instance = ObjectPoolManager.Acquire<StringBuilder._StringBuilder>();
            if (_instance == null)
                return string.Empty;

            string szresult = _instance.StringFormat(format, args);
            ObjectPoolManager.Release<StringBuilder._StringBuilder>(_instance);
            return szresult;
        }

        /// <summary>
        /// strReplace is the text searched for and strTarget is its replacement, so Replace("a-b",
        /// "-", "+") returns "a+b".
        /// </summary>
        public static string Replace( string strFrom, string strReplace, string strTarget)
        {
            StringBuilder._StringBuilder _instance = null;
            _instance = ObjectPoolManager.Acquire<StringBuilder._StringBuilder>();
            if (_instance == null)
                return string.Empty;

            string szresult = _instance.Replace(strFrom, strReplace, strTarget);
            ObjectPoolManager.Release<StringBuilder._StringBuilder>(_instance);
            return szresult;
        }

        /// <summary>
        /// The replacements run in order on the running result, so the second pair also sees any
        /// text the first one produced.
        /// </summary>
        public static string Replace(string strFrom, string strReplace_1, string strTarget_1, string strReplace_2, string strTarget_2)
        {
            StringBuilder._StringBuilder _instance = null;
            _instance = ObjectPoolManager.Acquire<StringBuilder._StringBuilder>();
            if (_instance == null)
                return string.Empty;

            string szresult = _instance.Replace(strFrom, strReplace_1, strTarget_1, strReplace_2, strTarget_2);
            ObjectPoolManager.Release<StringBuilder._StringBuilder>(_instance);
            return szresult;
        }

        public static string Replace(string strFrom,
            string strReplace_1, string strTarget_1,
            string strReplace_2, string strTarget_2,
            string strReplace_3, string strTarget_3)
        {
            StringBuilder._StringBuilder _instance = null;
            _instance = ObjectPoolManager.Acquire<StringBuilder._StringBuilder>();
            if (_instance == null)
                return string.Empty;

            string szresult = _instance.Replace(
                strFrom, 
                strReplace_1, strTarget_1, 
                strReplace_2, strTarget_2, 
                strReplace_3, strTarget_3);

            ObjectPoolManager.Release<StringBuilder._StringBuilder>(_instance);
            return szresult;
        }

        /// <summary>
        /// Pooled worker that owns one reusable builder. The static methods above use it only
        /// between an Acquire and the matching Release.
        /// </summary>
        [ObjectPool(typeof(_StringBuilder), 8, 8, 64)]
        public class _StringBuilder : IPoolObject
        {
            /// <summary>
            /// Created once per wrapper and reused across calls. Clearing with Remove keeps its
            /// capacity, so it stays at the size of the largest string built.
            /// </summary>
            System.Text.StringBuilder _builder = new System.Text.StringBuilder();

            static object CreateInstanceStaicPrivate()
            {
                return new _StringBuilder();
            }

            /// <summary>
            /// The pool hooks are empty because no state needs resetting: every method clears the
            /// builder itself before use.
            /// </summary>
            public void OnCreate(object param)
            {
            }
            public void OnDelete()
            {
            }

            public string StringFormat(string format, params object[] args)
            {
                if (_builder == null)
                    return string.Empty;

                // Clears the builder before formatting; without this, the previous call's text
                // would prefix the result.
                _builder.Remove(0, _builder.Length);
                _builder.AppendFormat(format, args);
                return _builder.ToString();
            }

            public string Replace(string strFrom, string strReplace, string strTarget)
            {
                if (_builder == null)
                    return string.Empty;

                _builder.Remove(0, _builder.Length);
                _builder.Append(strFrom);
                // System.Text.StringBuilder.Replace throws when strReplace is null or empty, while
                // a null strTarget simply removes the matches.
                _builder.Replace(strReplace, strTarget);
                return _builder.ToString();
            }

            public string Replace(string strFrom,
                string strReplace_1, string strTarget_1,
                string strReplace_2, string strTarget_2)
            {
                if (_builder == null)
                    return string.Empty;

                _builder.Remove(0, _builder.Length);
                _builder.Append(strFrom);
                _builder.Replace(strReplace_1, strTarget_1);
                _builder.Replace(strReplace_2, strTarget_2);
                return _builder.ToString();
            }

            public string Replace(string strFrom,
                string strReplace_1, string strTarget_1,
                string strReplace_2, string strTarget_2,
                string strReplace_3, string strTarget_3)
            {
                if (_builder == null)
                    return string.Empty;

                _builder.Remove(0, _builder.Length);
                _builder.Append(strFrom);
                // The three pairs are chained in order. For example, "abc" with a→b, b→c and c→d
                // becomes "bbc", then "ccc", then "ddd".
                _builder.Replace(strReplace_1, strTarget_1);
                _builder.Replace(strReplace_2, strTarget_2);
                _builder.Replace(strReplace_3, strTarget_3);
                return _builder.ToString();
            }
        }
    }
}

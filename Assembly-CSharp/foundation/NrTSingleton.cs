using System;

namespace foundation
{
    /// <summary>
    /// One shared instance of T, created on first use. The managers and tables keep their constructors private,
    /// so the instance is made through the non-public constructor.
    /// </summary>
    public class NrTSingleton<T> where T : class
    {
        private static T _instance;
        private static readonly object _lock = new object();

        protected NrTSingleton()
        {
        }

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if (_instance == null)
                            _instance = (T)Activator.CreateInstance(typeof(T), true);
                    }
                }
                return _instance;
            }
        }
    }
}

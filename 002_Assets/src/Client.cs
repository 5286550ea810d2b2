/*
 * Keeps one shared Client. GetInstance creates it on the first call and returns that same object
 * on every later call.
 */
using UnityEngine;

namespace Global
{
    public class Client
    {
        private static Client instance = null;
        public static Client GetInstance()
        {
            // The object is created only when instance is still null, so the first caller pays for
            // construction.
            if (instance == null)
            {
                instance = new Client();
            }

            return instance;
        }


    }
}

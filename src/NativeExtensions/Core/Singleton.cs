/*
 * Lazily creates one T through Activator on the first Instance read.
 */
using System;

namespace NativeExtensions.Core
{
    public abstract class Singleton<T> where T : class, new()
    {
        #region Fields
        private static T _instance;
        #endregion Fields

        #region Properties
        public static T Instance
        {
            get
            {
                // Later reads return the cached object without creating another.
                if (_instance == null)
                {
                    _instance = Activator.CreateInstance<T>();
                }
                return _instance;
            }
        }
        #endregion Properties

    }
}

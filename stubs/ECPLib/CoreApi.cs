// Stand-in for ECPLib: the core connection it is started with and the start of its locale caches.
using System;
using UMKBCoreAPI.Interfaces;

namespace ECPLib.Common
{
    public static class CoreApi
    {
        public static IUmkbApiInterface UmkbApi { get; set; }
    }

    public static class Cache
    {
        /// <summary>
        /// Returns the error instead of throwing it; null means the locale is ready.
        /// </summary>
        public static Exception LocaleInit(string locale, bool force)
        {
            if (CoreApi.UmkbApi == null)
            {
                return new InvalidOperationException("CoreApi.UmkbApi is not set");
            }
            if (string.IsNullOrEmpty(locale))
            {
                return new ArgumentException("A locale is needed", nameof(locale));
            }
            return null;
        }
    }
}

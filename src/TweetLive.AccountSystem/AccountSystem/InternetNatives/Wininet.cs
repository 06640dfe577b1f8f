/*
 * Turns off persistence of WinINet cookies for the process with one InternetSetOption call.
 */
using System;
using System.Runtime.InteropServices;

namespace Tordadex.Applications.TweetLive.AccountSystem.InternetNatives
{
    public static class Wininet
    {
        private const int INTERNET_OPTION_SUPPRESS_BEHAVIOR = 81;
        private const int INTERNET_SUPPRESS_COOKIE_PERSIST = 3;

        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetSetOption(IntPtr hInternet, int dwOption, ref int lpBuffer, int dwBufferLength);

        public static void SuppressCookiePersistence()
        {
            int option = INTERNET_SUPPRESS_COOKIE_PERSIST;
            // A zero handle applies the option process-wide; the value is passed by reference as a
            // 4-byte int.
            InternetSetOption(IntPtr.Zero, INTERNET_OPTION_SUPPRESS_BEHAVIOR, ref option, sizeof(int));
        }
    }
}

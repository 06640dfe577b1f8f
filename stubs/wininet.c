/* Stand-in for Windows' wininet.dll, which Linux lacks: the one call TweetLive makes.
   There is no WinINet cookie store here, so suppressing its cookie persistence is accepted as done. */
#define INTERNET_OPTION_SUPPRESS_BEHAVIOR 81

int InternetSetOption(void *internet, int option, void *buffer, int length)
{
    return option == INTERNET_OPTION_SUPPRESS_BEHAVIOR && buffer != 0 && length == 4;
}

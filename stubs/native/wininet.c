/* Stand-in for the Windows wininet entry point that HdxWeb calls to hand its session cookies to the
 * browser control's cookie store. Under Mono on Linux that browser engine is not there, so there
 * is no store to fill: the call succeeds when it names a cookie for a URL. */
#include <stddef.h>

int InternetSetCookie(const char *lpszUrl, const char *lpszCookieName, const char *lpszCookieData)
{
    return lpszUrl != NULL && lpszCookieName != NULL;
}

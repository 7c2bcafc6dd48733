/*
 * Log appender that writes entries to the ASP.NET trace of the current HTTP request. It does
 * nothing outside a request or when tracing is off for that request.
 */
using System.Web;

namespace App
{
    public class WebTraceLogger : LogAppender
    {
        public WebTraceLogger()
        {
        }

        public override void Append(LogEntry entry)
        {
            HttpContext context = HttpContext.Current;
            if (context != null)
            {
                if (HttpContext.Current.Trace.IsEnabled)
                {
                    // Entries below Error go through Trace.Write; Error and higher go through
                    // Trace.Warn, which the ASP.NET trace output shows in red.
                    if (entry.Level < LogicNP.CryptoLogger.LogEntryLevel.Error)
                        HttpContext.Current.Trace.Write(entry.source, Format(entry));
                    else
                        HttpContext.Current.Trace.Warn(entry.source, Format(entry));
                }
            }
        }
    }
}

/*
 * Sends failures caught elsewhere in the logger to subscribers of the Error event, and swallows
 * anything a handler throws so that reporting an error never raises an exception itself.
 */
using System;
using System.Runtime.CompilerServices;

namespace LogicNP.CryptoLogger
{
    public sealed partial class Logger
    {
        private ErrorHandler errorHandler;

        public event ErrorHandler Error
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.errorHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.errorHandler -= value;
            }
        }

        internal void OnError(Exception ex)
        {
            try
            {
                // A handler that throws stops the handlers after it in the invocation list.
                if(errorHandler != null)
                    this.errorHandler(ex);
            }
            catch
            {
            }
        }
    }
}

/*
 * An IAsyncResult that signals completion only through a manual-reset event, which starts unset.
 * IsCompleted polls that event without blocking, and AsyncState is always null.
 */
using System;
using System.Threading;

namespace App {
#pragma warning disable 1591

internal class AsyncResult : IAsyncResult {
  internal System.Threading.ManualResetEvent completedEvent;
  
  internal AsyncResult() {
    completedEvent = new ManualResetEvent(false);
  }
    
  object IAsyncResult.AsyncState {
    get {return null;}
  }

  WaitHandle IAsyncResult.AsyncWaitHandle {
    get {return completedEvent;}
  }
  
  bool IAsyncResult.CompletedSynchronously {
    get {return false;}
  }
  
  bool IAsyncResult.IsCompleted {
    get {return completedEvent.WaitOne(0);}
  }
}
#pragma warning restore 1591
}

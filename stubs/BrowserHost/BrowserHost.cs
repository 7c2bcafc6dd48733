// Stand-in for the browser plug-in host that BrowserConsoleLogTarget calls: not a browser, just
// the page window, its script console and the host's UI dispatcher. The console's log method writes
// what it is given to standard output.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace System.Windows.Browser
{
    public class ScriptObject
    {
        // Calls the script method of that name; the host's only method is the console's "log".
        public virtual object Invoke(string name, params object[] args)
        {
            if (name != "log")
                throw new InvalidOperationException(name + " is not a function");
            Console.Out.WriteLine(string.Join(" ", args));
            Console.Out.Flush();
            return null;
        }
    }

    public sealed class HtmlWindow : ScriptObject
    {
        private readonly ScriptObject console = new ScriptObject();

        // The host has no script engine: "console" is its console object, and every other
        // expression (such as a check that the console may be used) evaluates to true.
        public object Eval(string code)
        {
            if (code == "console")
                return console;
            return true;
        }
    }

    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }
}

namespace System.Windows.Threading
{
    // The host's UI thread: actions handed to BeginInvoke run there, one after another.
    public sealed class Dispatcher
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private readonly Thread thread;

        internal Dispatcher()
        {
            thread = new Thread(() => { foreach (Action a in queue.GetConsumingEnumerable()) a(); });
            thread.IsBackground = true;
            thread.Start();
        }

        public bool CheckAccess()
        {
            return Thread.CurrentThread == thread;
        }

        public void BeginInvoke(Action a)
        {
            queue.Add(a);
        }
    }
}

namespace System.Windows
{
    public sealed class Deployment
    {
        public static Deployment Current { get; } = new Deployment();
        public System.Windows.Threading.Dispatcher Dispatcher { get; } = new System.Windows.Threading.Dispatcher();
    }
}

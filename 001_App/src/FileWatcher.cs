using System;
using System.IO;
using System.Threading;

namespace App
{
    internal class FileWatcher : IDisposable
    {
        private string fileName;
        private DateTime lastMod;
        private object tl;
        private Timer timer;
        private FileNameHandler okhit;
        public FileWatcher(FileNameHandler aa, string pp, int dd)
        {
            okhit = aa;
            tl = new object();

            fileName = pp;
            lastMod = GetFileModification(pp);
            timer = new Timer(new TimerCallback(TimerElapsed), null, dd, dd);
        }

        void TimerElapsed(object state)
        {
            try
            {
                DateTime newDate = GetFileModification(fileName);
                lock (tl)
                {
                    if (newDate > lastMod)
                    {
                        lastMod = newDate;
                        okhit(fileName);
                    }
                }
            }
            catch
            {
            }
        }

        public void Dispose()
        {
            try
            {
                lock (tl)
                {
                    if (timer != null)
                    {
                        timer.Dispose();
                        timer = null;
                    }
                }
            }
            catch
            {
            }
        }

        private DateTime GetFileModification(string path)
        {
            try
            {
                FileInfo fi = new FileInfo(path);
                return fi.LastWriteTime;
            }
            catch
            {
            }
            return DateTime.MinValue;
        }
    }
}

/*
 * Loads the entries of a log file on a background thread and hands each one to the main form.
 * PageLoader.Start runs on the caller's thread. It creates and opens the reader, and for encrypted
 * files it loops over passwords until one unlocks the file or the user gives up. ReadEntries then
 * reads entries until the source's stop event is set or reading throws, and it closes the reader
 * in every case. Close signals that event and joins the worker. The base classes define virtual
 * members that do nothing or return null or false.
 */
using System;
using System.Threading;
using System.IO;
using System.Windows.Forms;

namespace App
{
    class ContentSource
    {
        /// <summary>
        /// Stop signal polled by the reader thread between entries; it starts unset.
        /// </summary>
        internal ManualResetEvent stopEvent = new ManualResetEvent(false);

        public ContentSource()
        {
        }

        internal virtual ContentReader CreateReader()
        {
            return null;
        }
    }

    class FileSource : ContentSource
    {
        /// <summary>
        /// Static, so a password that unlocks one file is tried first for every later FileSource.
        /// </summary>
        internal static string CachedPassword;
        string _fileName;
        bool _encrypted;

        public FileSource()
        {
        }

        public string FileName
        {
            get { return this._fileName; }
            set { this._fileName = value; }
        }

        public bool Encrypted
        {
            get { return this._encrypted; }
            set { this._encrypted = value; }
        }

        internal override ContentReader CreateReader()
        {
            return new EncryptedFileReader(this);
        }
    }

    public class ContentReader
    {
        public ContentReader()
        {
        }

        protected internal virtual IAsyncResult Open()
        {
            return null;
        }

        protected internal virtual void Close()
        {
        }

        protected internal virtual bool IsAvailable()
        {
            return false;
        }

        internal virtual void ReadContent(LogEntry e)
        {
        }
    }

    class WorkerBase
    {
        public WorkerBase()
        {
        }

        internal virtual void Start()
        {
        }

        internal virtual void Close()
        {
        }
    }

    class PageLoader : WorkerBase
    {
        internal MainForm viewer;
        FileSource _file;
        internal Thread worker;
        internal PageLoader(MainForm form, FileSource file)
        {
            this._file = file;
            this.viewer = form;
        }

        internal override void Start()
        {
            // The cast assumes the source's reader is an EncryptedFileReader, which is what
            // FileSource creates.
            EncryptedFileReader r = this._file.CreateReader() as EncryptedFileReader;
            // Open reads the header and sets this._file.Encrypted, so the check below sees the
            // real file state.
            r.Open();
            if (this._file.Encrypted)
            {
                for (; ; )
                {
                    string pwd = null;
                    bool bIsInputPassword = false;

                    // get password
                    if (!string.IsNullOrEmpty(FileSource.CachedPassword))
                    {
                        pwd = FileSource.CachedPassword;
                    }
                    else
                    {
                        bIsInputPassword = true;
                        pwd = InputDialog.Prompt(string.Format("Enter password to open logfile '{0}'", Path.GetFileName(this._file.FileName)), string.Empty, true);
                    }

                    // open file
                    if (r.TryUnlock(pwd))
                    {
                        FileSource.CachedPassword = pwd;
                        break;
                    }
                    else
                    {
                        // A failed cached password is cleared and the loop repeats, which leads
                        // straight to a prompt. For example, a password cached from another file
                        // that fails here is dropped, and the user is asked once.
                        if (!bIsInputPassword)
                        {
                            FileSource.CachedPassword = null;
                            continue;
                        }
                        DialogResult res = MessageBox.Show("Passwords doesn't match. Try again?", "Logging", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                        if (res == DialogResult.No)
                        {
                            // When the user declines to retry, the reader is closed and no worker
                            // thread is started.
                            r.Close();
                            return;
                        }
                    }
                }
            }

            this.worker = new Thread(new ParameterizedThreadStart(this.ReadEntries));
            this.worker.Start(r);
        }

        internal void ReadEntries(object oIn)
        {
            ContentReader reader = oIn as ContentReader;
            LogEntry e;

            try
            {
                while (true)
                {
                    // A zero timeout only tests the event, so the loop never blocks here.
                    if (this._file.stopEvent.WaitOne(0, false))
                    {
                        return;
                    }

                    e = new LogEntry();
                    reader.ReadContent(e);
                    // BeginInvoke queues the entry to the form's UI thread and returns without
                    // waiting for it to be handled.
                    this.viewer.BeginInvoke(this.viewer.entryHandler, new object[] { e });
                }
            }
            catch
            {
            }
            finally
            {
                reader.Close();
            }
        }

        internal void WaitForCompletion()
        {
            if (this.worker != null)
            {
                this.worker.Join();
            }
        }

        internal override void Close()
        {
            // The worker sees the signal only between entries, so Join waits for the current read
            // to return.
            this._file.stopEvent.Set();
            if (this.worker != null)
            {
                this.worker.Join();
            }
            this._file.stopEvent.Close();
        }
    }
}

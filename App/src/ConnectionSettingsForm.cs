namespace App
{
    /// <summary>
    /// Connection options: edits a copy of the project's settings; on OK the caller takes them
    /// over with CopyFrom, which reports what changed.
    /// </summary>
    internal class ConnectionSettingsForm : PropertyDialog
    {
        internal SettingsFile Options;

        internal ConnectionSettingsForm(MainForm form)
            : base("Connection")
        {
            Options = new SettingsFile(form);
            Options.CopyFrom(form.project);
            Selected = new ConnectionProperties(Options);
            AddOkCancel();
        }

        internal class ConnectionProperties
        {
            SettingsFile options;

            internal ConnectionProperties(SettingsFile options)
            {
                this.options = options;
            }

            public string PipeName { get { return options.PipeName; } set { options.PipeName = value; } }

            public int Port { get { return options.Port; } set { options.Port = value; } }

            public string Hosts { get { return options.Hosts; } set { options.Hosts = value; } }
        }
    }
}

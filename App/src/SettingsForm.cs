namespace App
{
    /// <summary>
    /// The host list editor: the addresses to listen on, separated by '#'.
    /// </summary>
    internal class SettingsForm : PropertyDialog
    {
        HostProperties hosts = new HostProperties();

        internal SettingsForm(MainForm form)
            : base("Hosts")
        {
            hosts.Hosts = form.project.Hosts;
            Selected = hosts;
            AddOkCancel();
        }

        internal string HostList
        {
            get { return hosts.Hosts; }
        }

        internal class HostProperties
        {
            public string Hosts { get; set; }
        }
    }

    internal static class Setting
    {
        /// <summary>
        /// Trims each '#'-separated host; null or empty gives an empty list.
        /// </summary>
        internal static string Parse(string hostList)
        {
            return string.Join("#", LogHelper.SplitTrimmed(hostList, '#'));
        }
    }
}

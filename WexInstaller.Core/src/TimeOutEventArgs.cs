using System;

namespace WexInstaller.Core
{
    /// <summary>
    /// Event data for a timeout, carrying a title, a description and extra detail text, all set
    /// once in the constructor.
    /// </summary>
    public class TimeOutEventArgs : EventArgs
    {
        public TimeOutEventArgs(string reasonTitle, string reasonDescription, string extendedInformation)
        {
            ReasonTitle = reasonTitle;
            ReasonDescription = reasonDescription;
            ExtendedInformation = extendedInformation;
        }

        public string ReasonTitle { get; private set; }
        public string ReasonDescription { get; private set; }
        public string ExtendedInformation { get; private set; }
    }
}

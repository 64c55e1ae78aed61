/*
 * Carries one configuration report: its kind, the percent complete and a text, all set once by the
 * constructor.
 */
using System;

namespace WexInstaller.Core
{
    public class ConfigurationEventArgs : EventArgs
    {
        public ConfigurationEventArgs(ConfigurationEventType type, int percentComplete, string details)
        {
            Type = type;
            PercentComplete = percentComplete;
            Details = details;
        }

        public ConfigurationEventType Type { get; private set; }
        public int PercentComplete { get; private set; }
        public string Details { get; private set; }
    }
}

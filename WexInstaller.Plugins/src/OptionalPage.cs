/*
 * Defines an enumeration of optional pages whose only value is Logs.
 */
using WexInstaller.Core;
using System.Windows.Forms;

namespace WexInstaller.Plugins {
    public enum OptionalPage {
        Logs
    }
}

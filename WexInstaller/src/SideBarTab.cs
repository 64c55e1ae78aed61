/*
 * Describes one sidebar tab by name and its visible, selected and enabled flags, with defaults
 * declared for serialization.
 */
using System.ComponentModel;

namespace WexInstaller
{
    public class SideBarTab
    {
        /// <summary>
        /// Tabs start visible and enabled, and not selected, matching the declared defaults.
        /// </summary>
        public SideBarTab()
        {
            Visible = true;
            Enabled = true;
        }

        public SideBarTab(string name, bool selected, bool visible, bool enabled)
        {
            Name = name;
            Selected = selected;
            Visible = visible;
            Enabled = enabled;
        }

        public string Name { get; set; }

        /// <summary>
        /// The default values only tell serializers and designers which values they may omit; they
        /// do not set the properties.
        /// </summary>
        [DefaultValueAttribute(true)]
        public bool Visible { get; set; }

        [DefaultValueAttribute(false)]
        public bool Selected { get; set; }

        [DefaultValueAttribute(true)]
        public bool Enabled { get; set; }

    }
}

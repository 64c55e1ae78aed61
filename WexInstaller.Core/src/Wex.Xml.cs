/*
 * Maps one requirement of a package to XML attributes, so XmlSerializer fills its type,
 * description, location, link and size from a requirement element.
 */
using System;
using System.Xml.Serialization;

namespace WexInstaller.Core
{
    /// <summary>
    /// A requirement for installing a package.
    /// </summary>
    public class PackageRequirement
    {
        [XmlAttribute("type")]
        public RequirementType Type { get; set; }

        [XmlAttribute("description")]
        public string Description { get; set; }

        [XmlAttribute("location")]
        public string Location { get; set; }

        [XmlAttribute("officialLink")]
        public string OfficialLink { get; set; }

        [XmlAttribute("size")]
        public long Size { get; set; }

        /// <summary>
        /// Excluded from serialization, so this flag is never read from or written to the XML and
        /// holds only state set at run time.
        /// </summary>
        [XmlIgnore]
        public bool IsPendingManualInstallation { get; set; }
    }
}

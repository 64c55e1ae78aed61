/*
 * Maps one package entry of the manifest through XmlSerializer: three attributes, plus the
 * repeated Requirement and Feature child elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WexInstaller.Core
{
    /// <summary>
    /// One Windows Installer package of a product, as the manifest lists it.
    /// </summary>
    public class Package
    {
        [XmlAttribute("file")]
        public string FileName { get; set; }

        [XmlAttribute("thisVersion")]
        public string ThisVersion { get; set; }

        [XmlAttribute("architecture")]
        public PackageArchitecture Architecture { get; set; }

        [XmlElement("Requirement")]
        public List<PackageRequirement> Requirements { get; set; }

        [XmlElement("Feature")]
        public List<ProductFeature> Features { get; set; }

        /// <summary>
        /// Features starts empty; Requirements gets no list here, and
        /// Product.GetProductRequirements skips packages where it is null.
        /// </summary>
        public Package()
        {
            Features = new List<ProductFeature>();
        }
    }
}

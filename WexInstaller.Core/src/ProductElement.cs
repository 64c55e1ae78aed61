/*
 * Base for product elements read from XML: name, title and description map to XML attributes,
 * while the parent link and both icons are excluded from serialization. Icons load lazily from the
 * resource manager, keyed on the element's name. When no resource matches, they fall back to the
 * parent's icons, which SetParent supplies.
 */
using System.Drawing;
using System.Resources;
using System.Xml.Serialization;
using WexInstaller.Core.Properties;

namespace WexInstaller.Core
{    
    /// <summary>
    /// When overriding this class, remember to use at least the System.Xml.Serilization.XmlInclude attribute
    /// on any derived class.
    /// </summary>
    public abstract class ProductElement
    {
        /// <summary>
        /// Lazy icon caches, where null means "not found yet", so every getter call retries the
        /// lookup until a value sticks.
        /// </summary>
        private Image largeIcon, smallIcon;

        /// <summary>
        /// Only assigned through SetParent, so it stays null on a freshly deserialized element
        /// until SetParent is called.
        /// </summary>
        [XmlIgnore]
        public ProductElement Parent
        {
            get;
            private set;
        }

        [XmlAttribute("name")]
        public string Name
        {
            get;
            set;
        }

        [XmlAttribute("title")]
        public string Title
        {
            get;
            set;
        }

        [XmlAttribute("description")]
        public string Description
        {
            get;
            set;
        }

        [XmlIgnore]
        public Image LargeIcon
        {
            get
            {
                EnsureIconsAreLoaded();
                return largeIcon;
            }
        }

        [XmlIgnore]
        public Image SmallIcon
        {
            get
            {
                EnsureIconsAreLoaded();
                return smallIcon;
            }
        }

        /// <summary>
        /// For Name "server", the keys are "server_Icon" and "server_Icon24". The as-cast leaves a
        /// field null when the resource is not an Image.
        /// </summary>
        private void EnsureIconsAreLoaded()
        {
            if (Name != null)
            {
                if (largeIcon == null)
                {
                    object obj = Resources.ResourceManager.GetObject(Name + "_Icon", Resources.Culture);
                    if (obj != null)
                    {
                        largeIcon = (obj as Image);
                    }
                }
                if (smallIcon == null)
                {
                    object obj = Resources.ResourceManager.GetObject(Name + "_Icon24", Resources.Culture);
                    if (obj != null)
                    {
                        smallIcon = (obj as Image);
                    }
                }
            }

            // This also runs when Name is null, and it reads the parent's getters, so the lookup
            // climbs the whole ancestor chain.
            if (largeIcon == null && Parent != null) largeIcon = Parent.LargeIcon;
            if (smallIcon == null && Parent != null) smallIcon = Parent.SmallIcon;
        }

        /// <param name="parent">The element containing this element.</param> 
        public virtual void SetParent(ProductElement parent)
        {
            Parent = parent;
        }
    }
}

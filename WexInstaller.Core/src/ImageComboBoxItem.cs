using System;
using System.Windows.Forms;

namespace WexInstaller.Core
{
    /// <summary>
    /// One drop-down list entry: an image with a title and description, plus any tag the caller
    /// needs.
    /// </summary>
    public class ImageComboBoxItem
    {
        /// <summary>
        /// Gets the item image.
        /// </summary>
        /// <value>The item image.</value>
        public System.Drawing.Image ItemImage { get; private set; }
        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public string ItemTitle { get; private set; }
        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public string ItemDescription { get; private set; }
        /// <summary>
        /// Gets or sets the height of the item.
        /// </summary>
        /// <value>The height of the item.</value>
        public int ItemHeight { get; set; }
        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>The tag.</value>
        public object Tag { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageComboBoxItem"/> class.
        /// </summary>
        /// <param name="Image">The image.</param>
        /// <param name="Title">The title.</param>
        /// <param name="Description">The description.</param>
        /// <param name="tag">The tag.</param>
        public ImageComboBoxItem(System.Drawing.Image Image, string Title, string Description, object tag)
        {
            ItemImage       = Image;
            ItemTitle       = Title;
            ItemDescription = Description;
            // The image must not be null, because its height sets the starting item height;
            // callers may change it later.
            ItemHeight      = Image.Height;
            Tag             = tag;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            // The title is the text shown when the list draws the item as plain text.
            return ItemTitle;
        }
    }
}

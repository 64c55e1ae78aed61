/*
 * Draws a details-style list in which the second cell of a row can show a product icon, optionally
 * washed out toward white. Any cell whose text is wrapped in LinkMarker characters is drawn as a
 * blue link. The link is underlined while the mouse rests on it, and pressing the mouse then
 * raises LinkActivate. OnMouseHover records hotItem and hotSubItem; OnDrawSubItem reads them to
 * pick the underline and OnMouseDown reads them to build the event. A ProgressBar child created on
 * first use sits over one cell chosen by ProgressBarRow and ProgressBarCol, and
 * PositionProgressBar moves it each time a cell is painted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WexInstaller.Core
{
  public class ListViewWex : ListView
  {
    /// <summary>
    /// A cell's text counts as a link only when it starts and ends with this character and has at
    /// least one character between them; both markers are stripped before drawing.
    /// </summary>
    public const char LinkMarker = (char)31;

    private int progressbarrow;
    private int progressbarcol;
    private bool _showProgressbar;
    private ImageList dummyList;
    private Point lastMousePosition;
    /// <summary>
    /// Both hot fields come from the last hover hit test; hotSubItem can also hold a non-link cell,
    /// so readers check IsLink before acting on it.
    /// </summary>
    private ListViewItem hotItem;
    private ListViewItem.ListViewSubItem hotSubItem;

        public ListViewWex()
        {
          OwnerDraw = true;
          this.SetStyle(ControlStyles.DoubleBuffer, true);
          this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
          this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
          this.UpdateStyles();

          // Holds no images; assigning it as SmallImageList makes rows tall enough for 24-pixel
          // images, leaving room for the product icons drawn by hand in OnDrawSubItem.
          dummyList = new ImageList();
          dummyList.ImageSize = new Size(24, 24);

          SmallImageList = dummyList;

          GhostProductImages = true;
          ShowItemToolTips = true;
        }

        public bool GhostProductImages { get; set; }

        public int ProgressBarRow 
        {
            get
            {
                return progressbarrow;
            }
            set
            {
                // Clamped to 0..Items.Count, so with 3 items a value of 10 stores 3 and -2 stores
                // 0; a stored value equal to Items.Count makes PositionProgressBar leave the bar
                // where it is.
                progressbarrow = (value < base.Items.Count) ? value : base.Items.Count;
                if (progressbarrow < 0)
                {
                    progressbarrow = 0;
                }
            }
        }

        public int ProgressBarCol
        {
            get
            {
                return progressbarcol;
            }
            set
            {

                // Clamped the same way to 0..Columns.Count; PositionProgressBar matches it against
                // ColumnHeader.DisplayIndex, not the collection index.
                progressbarcol = (value < base.Columns.Count) ? value : base.Columns.Count;
                if (progressbarcol < 0)
                {
                    progressbarcol = 0;
                }
            }
        }

        public ProgressBar ProgressBar { get; set; }

        public bool ShowProgressBar
        {
            get
            {
                return _showProgressbar;
            }
            set
            {
                // The bar is created here on first use and added as a child control; until then
                // ProgressBar stays null unless a caller assigns one, and OnDrawSubItem skips
                // positioning.
                if (ProgressBar == null)
                {
                    ProgressBar = new ProgressBar();
                    ProgressBar.BackColor = this.BackColor;
                    ProgressBar.Name = "ListViewProgressBar";
                    ProgressBar.Style = ProgressBarStyle.Continuous;
                    this.Controls.Add(ProgressBar);
                }
                PositionProgressBar();
                // Visible is set after positioning, so the new value replaces the row-top test
                // PositionProgressBar just made with the old flag; that test applies again on the
                // next cell paint.
                _showProgressbar = value;
                ProgressBar.Visible = _showProgressbar;
            }
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
          e.DrawDefault = true;

          base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
          // Rows are painted cell by cell in OnDrawSubItem instead.
          e.DrawDefault = false;

          base.OnDrawItem(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
          Rectangle bounds = e.Bounds;
          
          if (ProgressBar != null)
          {
            // Repositioned on every cell paint so the bar follows row and column geometry whenever
            // the list repaints.
            PositionProgressBar();
          }

          if (e.SubItem == e.Item.SubItems[0])
          {
            e.DrawDefault = true;

            base.OnDrawSubItem(e);
          }

          if (e.SubItem == e.Item.SubItems[1])
          {
            e.DrawDefault = false;

            if (e.Item.Tag is Product)
            {
              Product p = e.Item.Tag as Product;

              Image icon = p.SmallIcon;

              if (icon != null)
              {
                // With ghosting on, a StateImageIndex other than 0 draws a washed-out copy; index
                // 0 keeps the full-colour icon.
                if (GhostProductImages && e.Item.StateImageIndex != 0)
                {
                  icon = GhostIcon(p.SmallIcon);
                }

                // The icon sits 4 pixels in and is centred vertically, and the text rectangle then
                // starts icon width plus 9 further right: a 16-pixel icon in a 24-pixel row is
                // drawn at top plus 4, and its text begins 25 pixels in.
                Point imageOrigin = new Point(bounds.Left + 4, bounds.Top + (e.Bounds.Height - icon.Height) / 2);

                e.Graphics.DrawImage(icon, imageOrigin);

                bounds.X += icon.Width + 9;
                bounds.Width -= icon.Width + 9;
                // The ghosted copy is made for this paint alone.
                if (icon != p.SmallIcon)
                  icon.Dispose();
              }
            }
          }

          string text = e.SubItem.Text;

          bool isLink = IsLink(e.SubItem);
          if (isLink)
          {
            // Drops the leading and trailing LinkMarker, so a 7-character value of marker, Notes,
            // marker becomes Notes.
            text = text.Substring(1, text.Length - 2);
          }

          bool isHotLink = isLink && hotSubItem == e.SubItem;

          // No wrapping, horizontal alignment taken from the column header, vertical centring, and
          // an ellipsis when the text is wider than the cell.
          StringFormat format = new StringFormat(StringFormatFlags.NoWrap);

          switch (e.Header.TextAlign)
          {
            case HorizontalAlignment.Right:
              format.Alignment = StringAlignment.Far;
              break;
            case HorizontalAlignment.Center:
              format.Alignment = StringAlignment.Center;
              break;
            default:
              format.Alignment = StringAlignment.Near;
              break;
          }
          format.LineAlignment = StringAlignment.Center;

          format.Trimming = StringTrimming.EllipsisCharacter;

          Color textColor = e.SubItem.ForeColor;
          if (isLink)
          {
            textColor = Color.Blue;
          }

          using (Brush textBrush = new SolidBrush(textColor))
          {
            Font useFont = e.SubItem.Font;
            if (isHotLink)
            {
              // The underlined font is a new object and is disposed after drawing; the cell's own
              // font is left alone.
              useFont = new Font(useFont, FontStyle.Underline);
            }

            e.Graphics.DrawString(text, useFont, textBrush, bounds, format);

            if (isHotLink)
            {
              useFont.Dispose();
            }
          }        
          format.Dispose();
        }

        protected override void OnMouseHover(EventArgs e)
        {
          base.OnMouseHover(e);

          // Uses the cursor position converted to client coordinates, and does nothing when it
          // matches the point from the previous hover.
          Point p = Cursor.Position;
          Point lpt = this.PointToClient(p);
          if (lastMousePosition != lpt)
          {
            lastMousePosition = lpt;
            ListViewHitTestInfo info = HitTest(lpt);
            // Only a change of cell triggers repaints: the old cell is invalidated to lose its
            // underline, and the new one is invalidated and gets a hand cursor only if it is a
            // link.
            if (hotSubItem != info.SubItem)
            {
              hotItem = info.Item;
              // Remove highlight from previous hotSubItem
              if (hotSubItem != null)
              {
                Invalidate(hotSubItem.Bounds);
              }

              // Update the rectangle of the hot item and apply the highlight to it.
              hotSubItem = info.SubItem;
              if (hotSubItem != null && IsLink(hotSubItem))
              {
                Invalidate(hotSubItem.Bounds);

                Cursor = Cursors.Hand;
              }
              else
              {
                Cursor = Cursors.Default;
              }
            }
          }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
          base.OnMouseLeave(e);

          // Hot state is cleared here only for a link cell; a non-link hot cell stays until a
          // later hover changes it.
          if (hotSubItem != null && IsLink(hotSubItem))
          {
            // Remove the highlight of the previous hot item.
            Invalidate(hotSubItem.Bounds);
            hotSubItem = null;

            Cursor = Cursors.Default;
          }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
          // The event uses the cell recorded by the last hover, not a hit test at the press point,
          // and fires before base handling.
          if (hotSubItem != null && IsLink(hotSubItem))
          {
            LinkActivationEventArgs args = new LinkActivationEventArgs();
            args.Item = hotItem;
            args.SubItem = hotSubItem;

            OnLinkActivate(args);
          }

          base.OnMouseDown(e);
        }

        public event EventHandler<LinkActivationEventArgs> LinkActivate;

        protected virtual void OnLinkActivate(LinkActivationEventArgs e)
        {
          if (LinkActivate != null)
          {
            LinkActivate(this, e);
          }
        }


        /// <summary>
        /// Returns a new bitmap that the caller must dispose. Each channel moves three quarters of
        /// the way to 255, so 0 becomes 191 and 100 becomes 216. FromArgb with three values makes
        /// every pixel fully opaque.
        /// </summary>
        private Image GhostIcon(Image image)
        {
          Bitmap bmp = new Bitmap(image);

          for (int y = 0; y < bmp.Height; y++)
          {
            for (int x = 0; x < bmp.Width; x++)
            {
              Color pixel = bmp.GetPixel(x, y);
              int r = pixel.R + ((255 - pixel.R) * 3 / 4);
              int g = pixel.G + ((255 - pixel.G) * 3 / 4);
              int b = pixel.B + ((255 - pixel.B) * 3 / 4);
              bmp.SetPixel(x, y, Color.FromArgb(r, g, b));
            }
          }

          return bmp;
        }

        private bool IsLink(ListViewItem.ListViewSubItem subItem)
        {
          if (subItem.Text.Length > 2)
          {
            if (subItem.Text.StartsWith(LinkMarker.ToString()))
            {
              return subItem.Text.EndsWith(LinkMarker.ToString());
            }
          }

          return false;
        }

    private void PositionProgressBar()
    {
      // Skipped when the list is empty or ProgressBarRow equals Items.Count.
      if (base.Items.Count > ProgressBarRow)
      {
        Rectangle rect = GetItemRect(ProgressBarRow, ItemBoundsPortion.Entire);
        int w = 0;
        int colWidth = 0;

        // Columns are walked in collection order, and w sums the widths met before the one whose
        // DisplayIndex matches; with widths 100 and 150 and ProgressBarCol 1, the bar is 146 wide
        // at rect.Left plus 102.
        foreach (ColumnHeader col in Columns)
        {
          if (col.DisplayIndex == ProgressBarCol)
          {
            colWidth = col.Width;
            break;
          }

          w += col.Width;
        }

        ProgressBar.Height = 17;
        // Hidden when the row's top is 17 pixels or less from the client top; in a 24-pixel row
        // the 17-pixel bar sits 3 pixels below the row top.
        ProgressBar.Visible = _showProgressbar && (rect.Top > ProgressBar.Height);
        ProgressBar.Width = colWidth - 4;
        ProgressBar.Location = new Point(rect.Left + w + 2, rect.Top + (rect.Height - ProgressBar.Height) / 2);
      }
    }
  }  
}

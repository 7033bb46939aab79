/*
 * Places overlay items such as legends on a view without letting them overlap, and stores each
 * position as a whole percentage of the view's width and height. AddLayoutItem registers an item
 * by Id after PlaceItem has chosen its spot. PlaceItem builds candidate pixel coordinates from the
 * padded edges of the items already placed. It scans them row by row, starting at the corner the
 * item's anchor names. The first spot whose padded box meets no other item wins. Removing an item
 * does not move the others.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    public class LayoutManager
    {
        private ISize m_size;
        private Dictionary<Guid,ILayoutItem> m_items = new Dictionary<Guid,ILayoutItem>();

        /// <summary>
        /// Gap in pixels kept between items and from the view edges. The top offset uses twice this
        /// value.
        /// </summary>
        private int m_padding = 20;

        public LayoutManager(ISize size)
        {
            m_size = size;
        }

        public int Padding
        {
            get { return m_padding; }
            set { m_padding = value; }
        }

        /// <summary>
        /// Items are keyed by Id, so adding an item whose Id is already present is ignored and the
        /// stored item keeps its place. The item is placed before it is stored, so it is never
        /// tested against itself.
        /// </summary>
        public void AddLayoutItem(ILayoutItem item)
        {
            if (item == null)
                return;

            if (m_items.ContainsKey(item.Id))
                return;
            
            PlaceItem(item);
            m_items.Add(item.Id, item);            
        }

        /// <summary>
        /// Only forgets the item. The remaining items keep their positions, and the freed space is
        /// used only by later placements.
        /// </summary>
        public void RemoveItem(ILayoutItem item)
        {
            if (item == null)
                return;

            if (m_items.ContainsKey(item.Id))
                 m_items.Remove(item.Id);          
        }

        /// <summary>
        /// Works in pixels and writes the result as percentages. Positions are rounded by
        /// Convert.ToInt32 to the nearest integer, with halves going to the even number, so a
        /// stored position can drift by up to half a percent.
        /// </summary>
        public void PlaceItem(ILayoutItem itemToPlace)
        {
            // width and height of view port can be zero; 
            // if size is 0, we set it to 1.
            int width = 1;
            if(m_size.Width != 0)
               width = m_size.Width;

            int height = 1;
            if (m_size.Height != 0)
                height = m_size.Height;

            // With no items yet, the item goes straight to the top left or top right. For example,
            // in an 800 by 600 view with padding 20, a TopRight item 150 wide gets X = (800 - 150
            // - 20) / 800 * 100 = 78.75, which rounds to 79, and Y = 40 / 600 * 100 = 6.67, which
            // rounds to 7. Bottom anchors take the top-left branch here.
            if (m_items.Count == 0)
            {
                if (itemToPlace.Anchor == Anchor.TopRight)
                {
                    itemToPlace.LayoutX = Convert.ToInt32((double)(m_size.Width - itemToPlace.LayoutWidth - Padding) / (double)width * (double)100);
                    itemToPlace.LayoutY = Convert.ToInt32((double)(Padding * 2) / (double)height * (double)100);
                }                
                else
                {
                    itemToPlace.LayoutX = Convert.ToInt32((double)Padding / (double)width * (double)100);
                    itemToPlace.LayoutY = Convert.ToInt32((double)(Padding * 2) / (double)height * (double)100);
                }
                return;
            }

            List<int> x_list = new List<int>();
            List<int> y_list = new List<int>();

            // The anchor's own edge is the first x candidate, and 2 × padding from the top is the
            // first y candidate. The loop below adds the padded near and far edges of every other
            // laid-out item.
            if (itemToPlace.Anchor == Anchor.TopLeft || itemToPlace.Anchor == Anchor.BottomLeft)
                x_list.Add(Convert.ToInt32(Padding));
            else
                x_list.Add(Convert.ToInt32(m_size.Width - itemToPlace.LayoutWidth - Padding));
            y_list.Add(Convert.ToInt32(Padding * 2));           
           
            int x,y = 0;

            foreach (ILayoutItem item in m_items.Values)
            {
                if (item.IgnoreDuringLayout)
                    continue;

                if (item == itemToPlace)
                    continue;
                    
                // Stored percentages are turned back into pixels with the raw view size, not the
                // guarded width and height.
                x = Convert.ToInt32(((double)item.LayoutX / (double)100) * (double)m_size.Width);
                y = Convert.ToInt32(((double)item.LayoutY / (double)100) * (double)m_size.Height);

                x_list.Add(x + m_padding);
                x_list.Add(x + item.LayoutWidth + m_padding);
                
                y_list.Add(y + m_padding);
                y_list.Add(y + item.LayoutHeight + m_padding);
            }

            // Right anchors try the largest x first and bottom anchors the largest y first, so the
            // search starts from the anchored corner. Rows (y) are tried in the outer loop, so a
            // free spot on an earlier row beats a closer x on a later one.
            x_list.Sort();
            if (itemToPlace.Anchor == Anchor.TopRight || itemToPlace.Anchor == Anchor.BottomRight)
                x_list.Reverse();
        
            y_list.Sort();
            if(itemToPlace.Anchor == Anchor.BottomLeft || itemToPlace.Anchor == Anchor.BottomRight)
                y_list.Reverse();
          
            bool validLocation = false;
            foreach (int y_val in y_list)
            {
                foreach (int x_val in x_list)
                {
                    // Skips any x where the item plus padding would pass the right edge of the
                    // view.
                    if (x_val + itemToPlace.LayoutWidth + m_padding > m_size.Width)
                        continue;

                    // The flag is set to true when an overlap is found. The spot is taken only if
                    // it stays false for every item.
                    validLocation = false;
                    foreach (ILayoutItem currentItem in m_items.Values)
                    {
                        if (currentItem.IgnoreDuringLayout)
                            continue;

                        if (currentItem == itemToPlace)
                            continue;
                        
                        x = Convert.ToInt32(((double)currentItem.LayoutX / (double)100) * (double)m_size.Width);
                        y = Convert.ToInt32(((double)currentItem.LayoutY / (double)100) * (double)m_size.Height);

                        // A standard rectangle intersection test, with the other item grown by the
                        // padding on each side.
                        if (x_val < x + currentItem.LayoutWidth + m_padding &&
                            x_val + itemToPlace.LayoutWidth > x - m_padding &&
                            y_val < y + currentItem.LayoutHeight + m_padding &&
                            y_val + itemToPlace.LayoutHeight > y - m_padding)
                        {
                            validLocation = true;
                            break;
                        }                        
                    }

                    if (validLocation == false)
                    {
                        itemToPlace.LayoutX = Convert.ToInt32((double)x_val / (double)width * (double)100);
                        itemToPlace.LayoutY = Convert.ToInt32((double)y_val / (double)height * (double)100);
                        return;
                    }                    
                }
            }

            // If no candidate fits, the item falls back to the top-left position whatever its
            // anchor, and may overlap others.
            itemToPlace.LayoutX = Convert.ToInt32((double)Padding / (double)width * (double)100);
            itemToPlace.LayoutY = Convert.ToInt32((double)(Padding * 2) / (double)height * (double)100);
        }
    }
}

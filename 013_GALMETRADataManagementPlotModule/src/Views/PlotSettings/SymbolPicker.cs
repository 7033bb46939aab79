/*
 * Shows every shape from Shapes.GetAll as a tile and records the chosen one in SelectedShape. Load
 * builds two images per shape in one image list, a gray one keyed by the shape name and a blue one
 * keyed by the name plus "_s". Selection changes swap an item's ImageKey between the two, so the
 * selected tile shows the blue image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.DataManagement.PlotModule.Properties;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
    public partial class SymbolPicker : UserControl
    {
        /// <summary>
        /// Read in Load to preselect the tile with this name, and updated whenever the user selects
        /// a tile.
        /// </summary>
        public string SelectedShape { get; set; } = "A";
        public SymbolPicker()
        {
            InitializeComponent();
        }
        private void ListViewShapes_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            try
            {
                if(e.Item.Selected == true)
                {
                    // Switches to the blue "_s" image built in Load for this shape.
                    e.Item.ImageKey = e.Item.ImageKey + "_s";
                    SelectedShape = e.Item.Name;
                }
                else
                {
                    // Keeping only the first character restores the plain key, which relies on
                    // shape names one character long.
                    e.Item.ImageKey = e.Item.ImageKey.Substring(0, 1);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        private void SymbolPicker_Load(object sender, EventArgs e)
        {
            try
            {
                List<string> shapes = Shapes.GetAll();
                ImageList imageList1 = new ImageList();
                listViewShapes.SmallImageList = imageList1;
                listViewShapes.LargeImageList = imageList1;
                Color outlineColor = Color.FromArgb(70, 70, 70);
                foreach (string shape in shapes)
                {
                    Symbol symbol1 = new Symbol
                    {
                        Shape = shape,
                        Size = 20,
                        FillColor = Color.LightGray,
                        OutlineColor = outlineColor,
                        OutlineThickness = 2
                    };
                    // The plain image is added before the colours change, so the same Symbol
                    // yields both the gray and the blue variant.
                    imageList1.Images.Add(shape, symbol1.GetImage());
                    symbol1.FillColor = Color.LightBlue;
                    symbol1.OutlineColor = Color.Navy;
                    imageList1.Images.Add(shape + "_s", symbol1.GetImage());
                    ListViewItem item = listViewShapes.Items.Add(new ListViewItem()
                    {
                        Name = shape,
                        ImageKey = shape
                    });
                    if (item.Name.Equals(SelectedShape))
                    {
                        item.Selected = true;
                    }
                }
                // If no tile matches SelectedShape, the first tile is selected instead.
                if (listViewShapes.SelectedItems.Count == 0)
                {
                    listViewShapes.Items[0].Selected = true;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}

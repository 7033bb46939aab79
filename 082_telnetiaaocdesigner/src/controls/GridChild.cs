/*
 * Wraps one check list box that fills the control, so callers can load its items, check some of
 * them from a semicolon-separated string and read the checked ones back as a list or as a string.
 * Call SetItemList before SetCheckList, because checking looks each name up by its exact text
 * among the items currently loaded. Every public method except SetItemList passes an
 * AquaChartingException through unchanged and wraps any other exception in a new
 * AquaChartingException under a designer.controls.Grid key.
 */
namespace telnetia.aoc.designer.controls {
    using System;
    using System.Drawing;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;
    using telnetia.aoc.business;

    /// <summary>
    /// Summary description for Grid.
    /// </summary>
    public class GridChild : System.Windows.Forms.UserControl {
        private System.Windows.Forms.CheckedListBox checkedListBox1;
        private System.ComponentModel.Container components = null;

        public GridChild() {
            InitializeComponent();
        }

        /// <summary>
        /// Atualiza a lista dos itens que puderam ser checados.
        /// </summary>
        public void SetItemList(string[] ItemList) {
            // Clearing first also drops every check made earlier, so SetCheckList has to be called
            // again after a reload.
            checkedListBox1.Items.Clear();
            checkedListBox1.Items.AddRange(ItemList);
			checkedListBox1.Sorted = false;
        }

        /// <summary>
        /// Retornas o itens checados na grid e setar na mesma.
        /// </summary>
        public void SetCheckList(string items) {			
			try {
				string itemsAux = (string) items.Clone();
				int separatorIndex = -1;
				// Each pass cuts off one name. For "a; b;c" it checks "a", then "b", and then "c",
				// which has no separator and empties the string to end the loop. A trailing ";"
				// leaves nothing but blanks, which also ends the loop. Names that are not found
				// are skipped, and items already checked stay checked.
				while (!itemsAux.Trim().Equals("")){
					separatorIndex = itemsAux.IndexOf(";");
					if (separatorIndex == -1){
						int indice = GetItemCheckedIndex(itemsAux.Trim());
						if (indice != -1)
							checkedListBox1.SetItemChecked(indice, true);
              itemsAux = "";
					}else{
						int indice = GetItemCheckedIndex(itemsAux.Substring(0, separatorIndex).Trim());
						if (indice != -1)
							checkedListBox1.SetItemChecked(indice, true);
						itemsAux = itemsAux.Substring( separatorIndex + 1);
					}
				}
			} catch ( AquaChartingException ace ) {
				throw ace;
            } catch (Exception e) {
				// A null items argument fails at Clone and ends up here as an
				// AquaChartingException.
				throw new AquaChartingException("designer.controls.Grid.ErrorCheckingColumnList", e.Message);
            }
        }

        /// <summary>
        /// Retorna os itens checados da grid.
        /// </summary>
        public IList GetCheckedItems() {
            try {
                // The collection returned belongs to the list box.
                return checkedListBox1.CheckedItems;
			} catch ( AquaChartingException e ) {
				throw e;
            } catch (Exception e) {
				throw new AquaChartingException("designer.controls.Grid.ErrorGettingCheckColumnList", e.Message);
            }
        }

        /// <summary>
        /// Retorna os itens checados da grid em string.
        /// </summary>
        public String GetItemsCheckedInString() {
            try {
				string checkedItems = "";
				// One checked item is returned bare. Otherwise every item gets "; " after it, so
				// "a" and "b" give "a; b; ", and no checked items give "". SetCheckList accepts
				// both forms back.
				if (checkedListBox1.CheckedItems.Count == 1)
					checkedItems = checkedListBox1.CheckedItems[0].ToString();
				else{
					foreach (Object item in checkedListBox1.CheckedItems) {
						checkedItems = checkedItems + item.ToString() + "; ";
					}
				}
				return checkedItems;
			} catch ( AquaChartingException e ) {
				throw e;
			} catch ( Exception e ) {
				throw new AquaChartingException("designer.controls.Grid.ErrorGettingCheckColumnList", e.Message);
            }
        }

        /// <summary>
        /// Atualiza a lista dos itens que puderam ser checados.
        /// </summary>
        public void Items(Array[] ItemList) {
            try {
                // Unlike SetItemList, this appends to the current items without clearing them.
                checkedListBox1.Items.AddRange(ItemList);
			} catch ( AquaChartingException e ) {
				throw e;
            } catch (Exception e) {
				throw new AquaChartingException("designer.controls.Grid.ErrorAddingCheckColumnList", e.Message);
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		
		/// <summary>
		/// Returns the index of the first item whose text equals name exactly. When nothing matches
		/// it returns -1, so an unknown name checks nothing.
		/// </summary>
		private int GetItemCheckedIndex(String name){
			// The match is case-sensitive on each item's ToString, so callers must trim the name
			// first, as SetCheckList does.
			for (int i=0; i < checkedListBox1.Items.Count; i++){
				if (checkedListBox1.Items[i].ToString().Equals(name))
					return i;
			}
			return -1;
		}

		#region Component Designer generated code
        /// <summary>
        /// CheckOnClick makes a single click toggle an item's check.
        /// </summary>
        private void InitializeComponent() {
            this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
            this.SuspendLayout();
            // 
            // checkedListBox1
            // 
            this.checkedListBox1.CheckOnClick = true;
            this.checkedListBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkedListBox1.HorizontalScrollbar = true;
            this.checkedListBox1.Location = new System.Drawing.Point(0, 0);
            this.checkedListBox1.Name = "checkedListBox1";
            this.checkedListBox1.Size = new System.Drawing.Size(144, 184);
            this.checkedListBox1.TabIndex = 1;
            this.checkedListBox1.ThreeDCheckBoxes = true;
            // 
            // GridChild
            // 
            this.Controls.Add(this.checkedListBox1);
            this.Name = "GridChild";
            this.Size = new System.Drawing.Size(144, 184);
            this.ResumeLayout(false);
        }
        #endregion

    }
}

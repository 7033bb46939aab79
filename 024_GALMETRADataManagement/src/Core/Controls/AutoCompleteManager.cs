/*
 * Shows a popup of keyword suggestions under the caret of a RichTextBox, taking the keywords from
 * the node hierarchy of a TreeView whose node paths are joined with ".". Key presses in the text
 * box drive the popup. A period or other typing reads the dotted path before the caret and finds
 * the tree node whose FullPath matches it. The popup is then filled with that node's children,
 * sorted by text, and placed below the caret. Arrow keys move the highlight, and Enter, Tab, Space
 * or a double-click replace the word before the caret with the chosen item. The handlers share
 * m_wordIsMatched, which decides whether an insertion happens, and m_findNodeResult, which carries
 * the recursive search result back to the caller. The list box must be created before the text box
 * and tree view are assigned.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.Core.Controls
{
    // AutoCompleteManager class
    // A class that manages keyword suggestions for a rich text box from a tree view containing keywords
    // The user needs to assign tree view nodes and the rich text box to the class during initialization
    public class AutoCompleteManager
    {
        #region Private Members
        private RichTextBox     m_richTextBox = null;
        private ImagedListBox   m_listBoxAutoComplete = null;
        /// <summary>
        /// Keyword source; each node's FullPath is compared with the dotted text typed before the
        /// caret.
        /// </summary>
        private TreeView        m_treeViewItems = null;
        private ImageList       m_imageList = null;
        /// <summary>
        /// Output slot for the recursive FindNode search; PopulateListBox sets it to null before
        /// each search so a stale node is not reused.
        /// </summary>
        private TreeNode        m_findNodeResult = null;
        /// <summary>
        /// Gate for SelectItem: it inserts only when this is true. Typing sets it when the typed
        /// prefix matches an item, and arrow keys or a double-click set it when the user picks an
        /// item.
        /// </summary>
        private bool            m_wordIsMatched = false;
        private bool            m_caseSensitive = false;
        private Boolean         m_enabled = true;
        #endregion
        #region Public Members
        /// <summary>
        /// Copies the tree's ImageList into the popup so a node's ImageIndex shows the same icon
        /// there. Setting PathSeparator to "." makes FullPath of node "Child" under "Root" read
        /// "Root.Child", which matches the typed text. A null value is stored without touching the
        /// image list.
        /// </summary>
        public TreeView TreeViewKeyWords
        {
            set
            {
                m_treeViewItems = value;
                if (m_treeViewItems != null)
                {
                    m_imageList = m_treeViewItems.ImageList;
                    m_listBoxAutoComplete.ImageList = m_imageList;
                    m_treeViewItems.PathSeparator = ".";
                }
            }
        }
        /// <summary>
        /// The value must be non-null and already have a Parent, because the popup is added to the
        /// parent's Controls and positioned in the parent's coordinates.
        /// </summary>
        public RichTextBox RichTextBox
        {
            set
            {
                m_richTextBox = value;
                m_richTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RichTextBox_KeyDown);
                m_richTextBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.RichTextBox_MouseDown);
                m_richTextBox.LostFocus += new System.EventHandler(this.RichTextBox_LostFocus);
                m_richTextBox.Parent.Controls.Add(m_listBoxAutoComplete);
            }
        }
        /// <summary>
        /// Characters that end a word. GetLastWord stops at any of them, while GetLastPath skips
        /// '.' so a dotted path stays whole.
        /// </summary>
        public char[] ExpressionDelimiters { get; set; } = new char[] { ' ', '[', ']', '(', ')', '\t', '\r', '\n', '.' };
        /// <summary>
        /// Used only for the FullPath comparison in FindNode; prefix matching while typing always
        /// lowercases both sides.
        /// </summary>
        public bool CaseSensitive
        {
            get { return m_caseSensitive; }
            set { m_caseSensitive = value; }
        }

        /// <summary>
        /// Only the text box KeyDown handler checks this; the mouse, focus and list handlers still
        /// run when it is false.
        /// </summary>
        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }
        
        /// <summary>
        /// When true, SelectItem appends "." after an item whose node has children, which triggers
        /// a repopulation, or " " after a leaf. When false, the item is inserted bare and the popup
        /// closes.
        /// </summary>
        public Boolean InsertSpace
        {
            get;
            set;
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Initialize creates placeholder controls so the fields are not null. The real text box
        /// and tree view still have to be assigned through the properties.
        /// </summary>
        public AutoCompleteManager()
        {
            Initialize();
        }

        public AutoCompleteManager(TreeView keyWords, RichTextBox textBox)
        {
            // Initialize must run first: the property setters use m_listBoxAutoComplete, which is
            // created there. RichTextBox is set before TreeViewKeyWords.
            Initialize();
            RichTextBox = textBox;
            TreeViewKeyWords = keyWords;
        }
        #endregion
        #region Private Functions
        /// <summary>
        /// Creates the hidden popup and wires its handlers once. The Location and Size set here are
        /// only initial; CaretPopupPosition replaces Location before each Show.
        /// </summary>
        private void Initialize()
        {
            // Create a new listbox control
            m_richTextBox = new RichTextBox();
            m_listBoxAutoComplete = new ImagedListBox();
            m_imageList = new ImageList();
            m_treeViewItems = new TreeView();

            // Adjust popup window set its initial visibility to false
            // and assign event handlers
            m_listBoxAutoComplete.BorderStyle = BorderStyle.FixedSingle;
            m_listBoxAutoComplete.DrawMode = DrawMode.OwnerDrawFixed;
            m_listBoxAutoComplete.ImageList = m_imageList;
            m_listBoxAutoComplete.Location = new System.Drawing.Point(136, 288);
            m_listBoxAutoComplete.Name = "listBoxAutoComplete";
            m_listBoxAutoComplete.Size = new System.Drawing.Size(208, 54);
            m_listBoxAutoComplete.TabIndex = 3;
            m_listBoxAutoComplete.Visible = false;
            m_listBoxAutoComplete.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ListBoxAutoComplete_KeyDown);
            m_listBoxAutoComplete.DoubleClick += new System.EventHandler(this.ListBoxAutoComplete_DoubleClick);
            m_listBoxAutoComplete.SelectedIndexChanged += new System.EventHandler(this.ListBoxAutoComplete_SelectedIndexChanged);
        }

        /// <summary>
        /// Runs before the key's character reaches the text, so Text and SelectionStart still show
        /// the state before this keystroke. Pressing '.' after "Root" therefore looks up the node
        /// "Root" and lists its children. Exceptions are logged and shown instead of escaping the
        /// event.
        /// </summary>
        private void RichTextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                if (!m_enabled)
                    return;

                // prevChar is the character the caret sits just after, which is the one Backspace
                // would delete when nothing is selected.
                int startIndex = m_richTextBox.SelectionStart;
                string prevChar = "";
                if (startIndex > 0)
                    prevChar = m_richTextBox.Text.Substring(startIndex - 1, 1);

                GALMETRA.Common.Logger.LogVerbose(prevChar.ToString() + " - " + Enum.GetName(typeof(Keys), e.KeyCode));
                // Handle key period key was pressed
                if (e.KeyData == System.Windows.Forms.Keys.OemPeriod)
                {
                    // KeyData, unlike KeyCode, includes modifiers, so only an unmodified period
                    // key gets here. The popup appears only when the path names a node that has
                    // children.
                    if (PopulateListBox())
                    {
                        m_listBoxAutoComplete.Location = CaretPopupPosition();
                        m_listBoxAutoComplete.BringToFront();
                        m_listBoxAutoComplete.Show();
                    }
                }
                // Handle key escape key was pressed
                else if (e.KeyCode == System.Windows.Forms.Keys.Escape)
                {
                    m_listBoxAutoComplete.Hide();
                }
                // Handle key back space key was pressed
                else if (e.KeyCode == System.Windows.Forms.Keys.Back)
                {
                    // Backspace over a "." or " " ends the current word, so the popup closes.
                    // Otherwise it stays open with its current items and is not refiltered.
                    if (prevChar == "." || prevChar == " " || m_richTextBox.Text.Length == 0)
                    {
                        m_listBoxAutoComplete.Hide();
                    }
                }
                // Handle up arrow key was pressed
                else if (e.KeyCode == System.Windows.Forms.Keys.Up)
                {
                    if (m_listBoxAutoComplete.Visible)
                    {
                        // Marking the word as matched lets Enter insert the highlighted item even
                        // when the typed prefix matched nothing.
                        m_wordIsMatched = true;
                        // With no selection the index is -1, and it stays -1 because the test
                        // fails; index 0 also stays at 0.
                        if (m_listBoxAutoComplete.SelectedIndex > 0)
                        {
                            m_listBoxAutoComplete.SelectedIndex -= 1;
                        }
                        // Handled keeps the text box from also acting on the arrow while the popup
                        // is open.
                        e.Handled = true;
                    }
                }
                // Handle down arrow key was pressed
                else if (e.KeyCode == System.Windows.Forms.Keys.Down)
                {
                    if (m_listBoxAutoComplete.Visible)
                    {
                        m_wordIsMatched = true;
                        // From -1 this moves to 0 whenever the list has items, and it stops at the
                        // last item.
                        if (m_listBoxAutoComplete.SelectedIndex < m_listBoxAutoComplete.Items.Count - 1)
                        {
                            m_listBoxAutoComplete.SelectedIndex += 1;
                        }
                        e.Handled = true;
                    }
                }
                // Ignore the follow keys
                else if (e.KeyCode == System.Windows.Forms.Keys.ShiftKey ||
                    e.KeyCode == System.Windows.Forms.Keys.Control ||
                    e.KeyCode == System.Windows.Forms.Keys.Menu ||
                    e.KeyCode == System.Windows.Forms.Keys.Delete ||
                    e.KeyCode == System.Windows.Forms.Keys.End || 
                    e.KeyCode == System.Windows.Forms.Keys.Home)
                {
                    // These keys leave the popup and m_wordIsMatched as they are, so Home, End or
                    // Delete do not close it.
                    return;
                }
                // Handle enter, tab and space key was pressed
                else if (e.KeyCode == System.Windows.Forms.Keys.Return || e.KeyCode == System.Windows.Forms.Keys.Tab || e.KeyCode == System.Windows.Forms.Keys.Space)
                {
                    // Only intercepted while the popup is visible; otherwise the key types
                    // normally. SuppressKeyPress stops the newline, tab or space from also being
                    // typed after the inserted item.
                    if (m_listBoxAutoComplete.Visible)
                    {
                        // SelectItem returns true only after appending "." to an item with
                        // children. PopulateListBox(1) then reads the path without that "." (for
                        // example "Root.Child") and shows its children. Any other outcome closes
                        // the popup.
                        if (SelectItem() && PopulateListBox(1))
                        {
                            m_listBoxAutoComplete.Location = CaretPopupPosition();
                            m_listBoxAutoComplete.BringToFront();
                            m_listBoxAutoComplete.Show();
                        }
                        else
                        {
                            m_wordIsMatched = false;
                            m_listBoxAutoComplete.Hide();
                        }
                        e.Handled = true;
                        e.SuppressKeyPress = true;
                    }
                }
                // Handle alpha-numeric or other keys
                else
                {
                    // KeyValue is the key code, so letter keys give their uppercase character
                    // whatever the Shift state. Case does not matter for the lowercased comparison
                    // below.
                    char pressChar = (char)e.KeyValue;

                    // With the popup hidden, the path before the caret picks the list. An empty
                    // path, such as at the start of a line, lists the top-level nodes.
                    if (!m_listBoxAutoComplete.Visible)
                    {
                        if (PopulateListBox())
                        {
                            m_listBoxAutoComplete.Location = CaretPopupPosition();
                            m_listBoxAutoComplete.BringToFront();
                            m_listBoxAutoComplete.Show();
                        }
                    }

                    // The search word is the last word before the caret plus the pressed key. For
                    // example, "Ro" plus 'O' looks for items starting with "roo". Because the list
                    // is sorted, the first alphabetical match is highlighted. With no match the
                    // flag stays false, so Enter inserts nothing.
                    m_wordIsMatched = false;
                    string word = GetLastWord();
                    word += pressChar.ToString();
                    GALMETRA.Common.Logger.LogVerbose("Searching for word matching [" + word + "]");

                    for (int i = 0; i < m_listBoxAutoComplete.Items.Count; i++)
                    {
                        if (m_listBoxAutoComplete.Items[i].ToString().ToLower().StartsWith(word.ToLower()))
                        {
                            m_wordIsMatched = true;
                            m_listBoxAutoComplete.SelectedIndex = i;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
        private void RichTextBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                // Clicking in the text box moves the caret away from the word being completed, so
                // the popup is closed.
                m_listBoxAutoComplete.Hide();
            }
            catch(Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RichTextBox_LostFocus(object sender, System.EventArgs e)
        {
            try
            {
                // Clicking the popup takes focus from the text box. The popup is kept open when
                // the mouse is over it so the click can still select an item. The screen mouse
                // position is converted to the list's client coordinates for the test.
                if (!m_listBoxAutoComplete.ClientRectangle.Contains(m_listBoxAutoComplete.PointToClient(Control.MousePosition)))
                    m_listBoxAutoComplete.Hide();
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
        private void ListBoxAutoComplete_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Sends keys typed while the list has focus back to the text box, so typing
                // continues there.
                m_richTextBox.Focus();
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Follows the same path as Enter, but forces the matched flag so the double-clicked item
        /// is inserted even if nothing was typed. The single-selection check ensures exactly one
        /// item is chosen.
        /// </summary>
        private void ListBoxAutoComplete_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (m_listBoxAutoComplete.SelectedItems.Count == 1)
                {
                    m_wordIsMatched = true;
                    if (SelectItem() && PopulateListBox(1))
                    {
                        m_listBoxAutoComplete.Location = CaretPopupPosition();
                        m_listBoxAutoComplete.BringToFront();
                        m_listBoxAutoComplete.Show();
                    }
                    else
                    {
                        m_listBoxAutoComplete.Hide();
                        m_richTextBox.Focus();
                        m_wordIsMatched = false;
                    }
                }

            }
            catch (Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
        private void ListBoxAutoComplete_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Returns focus to the text box after a click changes the highlight, so the caret
                // stays ready for typing.
                m_richTextBox.Focus();
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Depth-first search that compares each node's FullPath with path, ignoring case unless
        /// CaseSensitive is set. The return exits only the current level, and outer levels keep
        /// scanning their siblings. If two nodes share a FullPath, a later one can therefore
        /// replace the earlier result.
        /// </summary>
        private void FindNode(string path, TreeNodeCollection treeNodes)
        {
            for (int i = 0; i < treeNodes.Count; i++)
            {
                if (string.Compare(treeNodes[i].FullPath, path, !m_caseSensitive) == 0)
                {
                    m_findNodeResult = treeNodes[i];
                    return;
                }
                else if (treeNodes[i].Nodes.Count > 0)
                {
                    FindNode(path, treeNodes[i].Nodes);
                }
            }
        }

        /// <summary>
        /// Returns true only when it has filled the list with at least one item. A found node with
        /// no children clears the list and returns false. A path that matches no node leaves the
        /// previous items in the list and returns false.
        /// </summary>
        private bool PopulateListBox(int offset = 0)
        {
            bool foundNodes = false;
            string nodePath= GetLastPath(offset);
            if (nodePath != "")
            {
                m_findNodeResult = null;
                FindNode(nodePath, m_treeViewItems.Nodes);
                if(m_findNodeResult != null)
                {
                    GALMETRA.Common.Logger.LogVerbose("Populating suggestions from node: " + m_findNodeResult.Text);
                    m_listBoxAutoComplete.Items.Clear();
                    if (m_findNodeResult.Nodes.Count > 0)
                    {
                        foundNodes = true;
                        // Nodes are copied into MemberItem holders so Array.Sort can order them by
                        // text. Each list entry keeps its TreeNode in Tag so SelectItem can tell
                        // whether it has children.
                        MemberItem[] items = new MemberItem[m_findNodeResult.Nodes.Count];
                        for (int i = 0; i < m_findNodeResult.Nodes.Count; i++)
                        {
                            MemberItem item = new MemberItem();
                            item.DisplayText = m_findNodeResult.Nodes[i].Text;
                            item.Tag = m_findNodeResult.Nodes[i].Tag;
                            item.ImageIndex = m_findNodeResult.Nodes[i].ImageIndex;
                            item.Node = m_findNodeResult.Nodes[i];
                            items[i] = item;
                        }
                        Array.Sort(items);
                        for (int i = 0; i < items.Length; i++)
                        {
                            m_listBoxAutoComplete.Items.Add(new ImagedListBoxItem(items[i].DisplayText, items[i].ImageIndex) { Tag = items[i].Node });
                        }
                    }
                }
            }
            else if(m_treeViewItems.Nodes.Count > 0)
            {
                //Populate the first node
                m_listBoxAutoComplete.Items.Clear();
                // An empty path lists the root nodes with the same sort. This returns true
                // whenever the tree has any root node.
                foundNodes = true;
                MemberItem[] items = new MemberItem[m_treeViewItems.Nodes.Count];
                for (int i = 0; i < m_treeViewItems.Nodes.Count; i++)
                {
                    MemberItem item = new MemberItem();
                    item.DisplayText = m_treeViewItems.Nodes[i].Text;
                    item.Tag = m_treeViewItems.Nodes[i].Tag;
                    item.ImageIndex = m_treeViewItems.Nodes[i].ImageIndex;
                    item.Node = m_treeViewItems.Nodes[i];
                    items[i] = item;
                }
                Array.Sort(items);
                for (int i = 0; i < items.Length; i++)
                {
                    m_listBoxAutoComplete.Items.Add(new ImagedListBoxItem(items[i].DisplayText, items[i].ImageIndex) { Tag = items[i].Node });
                }
            }
            return foundNodes;
        }

        /// <summary>
        /// Replaces the word before the caret with the highlighted item and puts the caret after
        /// it. Example: with "Root.Ch" and the caret at the end, the word "Ch" (length 2) is cut,
        /// giving start "Root.". Choosing "Child", which has children, with InsertSpace on gives
        /// "Root.Child." and returns true.
        /// </summary>
        private bool SelectItem()
        {
            bool repopulate = false;
            if (m_wordIsMatched)
            {
                int startIndex = m_richTextBox.SelectionStart - GetLastWord().Length;
                int endIndex = m_richTextBox.SelectionStart;
                // Keeps the text after the caret within range before it is cut into end.
                if (endIndex >= m_richTextBox.Text.Length)
                {
                    endIndex = m_richTextBox.Text.Length;
                }
                string start = m_richTextBox.Text.Substring(0, startIndex);
                // With no selection, selectedItem is null and nothing is inserted.
                ImagedListBoxItem selectedItem = m_listBoxAutoComplete.SelectedItem as ImagedListBoxItem;
                if (selectedItem == null)
                    return repopulate;
                string item = selectedItem.ToString();

                if (InsertSpace)
                {
                    var currentNode = selectedItem.Tag as TreeNode;
                    if (currentNode != null && currentNode.Nodes.Count > 0)
                    {
                        item += ".";
                        repopulate = true;
                    }
                    else
                    {
                        item += " ";
                    }
                }
                string end = m_richTextBox.Text.Substring(endIndex, m_richTextBox.Text.Length - endIndex);
                m_richTextBox.Text = start + item + end;
                // Assigning Text moves the caret, so it is set explicitly to the end of the
                // inserted item.
                m_richTextBox.SelectionStart = start.Length + item.Length;
            }
            return repopulate;
        }

        /// <summary>
        /// Walks left from the caret, collecting characters until it has read a delimiter or
        /// reached the start. The string is built backwards, so it is reversed, and the delimiter
        /// it stopped on is trimmed. Example: "foo(bar" gives "(bar" and then "bar". The '\n' test
        /// still applies if ExpressionDelimiters is replaced with a set that lacks it.
        /// </summary>
        private string GetLastWord()
        {
            string sb = "";
            int currentStartIndex = m_richTextBox.SelectionStart;

            if (currentStartIndex > 0)
            {
                char prevChar = '\0';
                while (!this.ExpressionDelimiters.Contains(prevChar) && prevChar != '\n' && currentStartIndex > 0)
                {
                    currentStartIndex--;
                    prevChar = m_richTextBox.Text.Substring(currentStartIndex, 1)[0];
                    sb += prevChar.ToString();
                }
                char[] charArray = sb.ToCharArray();
                Array.Reverse(charArray);
                sb = new string(charArray);
            }
            // Returns an empty string when the caret is at position 0 or only delimiters precede
            // it.
            return sb.Trim(this.ExpressionDelimiters);
        }

        /// <summary>
        /// Places the popup, in the text box parent's coordinates, about two text lines plus 10
        /// pixels below the caret and 5 pixels to the right. Example: a font height of 13.2 gives
        /// ceil 14, so Y grows by 14*2+10 = 38.
        /// </summary>
        private Point CaretPopupPosition()
        {
            // GetPositionFromCharIndex gives the caret in the text box's client coordinates. It is
            // converted to screen coordinates and then to the parent's coordinates, because the
            // popup is a child of the parent.
            Point position = m_richTextBox.Parent.PointToClient(m_richTextBox.PointToScreen(m_richTextBox.GetPositionFromCharIndex(m_richTextBox.SelectionStart)));
            position.Y += (int)Math.Ceiling(m_richTextBox.Font.GetHeight()) * 2 + 10;
            position.X = position.X + 5;
            return position;
        }

        private string GetLastPath(int offset)
        {
            // Like GetLastWord, but keeps "." so a dotted path such as "A.B" is returned whole.
            // A positive offset starts the scan that many characters left of the caret.
            // PopulateListBox(1) uses this to skip the "." or " " that SelectItem has just
            // appended. PopulateListBox treats an empty result as a request for the top-level
            // nodes.
            string text = m_richTextBox.Text.Substring(0, Math.Max(0, m_richTextBox.SelectionStart - offset));
            // Example: for "x (Root.Child" the last non-dot delimiter is "(" at index 2, so the
            // path starts at 3 and gives "Root.Child". With no delimiter, LastIndexOfAny gives -1
            // and the start is 0. The trim turns "Root." into "Root".
            int start = text.LastIndexOfAny(this.ExpressionDelimiters.Where(c => c != '.').ToArray()) + 1;
            return text.Substring(start).Trim(this.ExpressionDelimiters);
        }
        #endregion
    } // End AutoCompleteManager class

    /// <summary>
    /// Sortable holder for a tree node's text, tag, icon and node. CompareTo orders by DisplayText
    /// with string.CompareTo. A null argument sorts this item after it (returns 1), and any other
    /// type throws ArgumentException.
    /// </summary>
    public class MemberItem : System.IComparable
    {
        public string DisplayText;
        public object Tag;
        public int ImageIndex;
        public TreeNode Node;

        public int CompareTo(object obj)
        {
            int ret = 1;
            if (obj != null)
            {
                MemberItem member = obj as MemberItem;
                if (member != null)
                {
                    return this.DisplayText.CompareTo(member.DisplayText);
                }
                else
                    throw new System.ArgumentException();
            }
            return ret;
        }
    }


    /// <summary>
    /// Panel with DoubleBuffered set, so it paints through an off-screen buffer to reduce flicker.
    /// </summary>
    public class DoubleBufferedPanel : System.Windows.Forms.Panel
    {
        public DoubleBufferedPanel()
        {
            this.DoubleBuffered = true;
        }
    }


    /// <summary>
    /// Entry for ImagedListBox: display text plus an index into the list's ImageList.
    /// PopulateListBox stores the source TreeNode in Tag.
    /// </summary>
    public class ImagedListBoxItem
    {
        private string _text;
        private int _imageIndex;

        public System.String Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }

        public int ImageIndex
        {
            get
            {
                return _imageIndex;
            }
            set
            {
                _imageIndex = value;
            }
        }

        public object Tag { get; set; }

        public ImagedListBoxItem(System.String text, int index)
        {
            _text = text;
            _imageIndex = index;
        }

        /// <summary>
        /// A text-only item gets image index -1.
        /// </summary>
        public ImagedListBoxItem(System.String text)
            : this(text, -1)
        {
        }

        public ImagedListBoxItem()
            : this("")
        {
        }

        /// <summary>
        /// The text returned here is what the prefix search in RichTextBox_KeyDown compares and
        /// what SelectItem inserts into the text box.
        /// </summary>
        public override string ToString()
        {
            return _text;
        }
    }
}

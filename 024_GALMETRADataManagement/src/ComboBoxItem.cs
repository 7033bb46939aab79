namespace GALMETRA.DataManagement
{
    /// <summary>
    /// A combo box (or list box) entry: the text shown and the value it stands for.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    public class ComboBoxItem<T>
    {
        public ComboBoxItem()
        {
        }

        public ComboBoxItem(string text, T value)
        {
            Text = text;
            Value = value;
        }

        public string Text { get; set; }

        public T Value { get; set; }

        /// <summary>
        /// The combo box shows this text.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}

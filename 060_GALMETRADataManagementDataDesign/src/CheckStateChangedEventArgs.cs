/*
 * Pairs a template component with a checked flag; both values are set once in the constructor, and
 * private setters keep them read-only to outside callers.
 */
namespace GALMETRA.DataManagement.Data.Design
{
    public class CheckStateChangedEventArgs
    {
        public ITemplateComponent TemplateComponent
        {
            get;
            private set;
        }

        public bool Checked
        {
            get;
            private set;
        }

        public CheckStateChangedEventArgs(ITemplateComponent templateComponent, bool isChecked)
        {
            TemplateComponent = templateComponent;
            Checked = isChecked;
        }
    }
}

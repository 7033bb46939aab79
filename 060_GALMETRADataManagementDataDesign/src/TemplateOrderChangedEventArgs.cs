/*
 * Carries the template component whose order changed, set once in the constructor; it holds no
 * position or index, only the component.
 */
namespace GALMETRA.DataManagement.Data.Design
{
    public class TemplateOrderChangedEventArgs
    {
        public ITemplateComponent TemplateComponent
        {
            get;
            private set;
        }

        public TemplateOrderChangedEventArgs(ITemplateComponent aTemplateComponent)
        {
            TemplateComponent = aTemplateComponent;
        }
    }
}

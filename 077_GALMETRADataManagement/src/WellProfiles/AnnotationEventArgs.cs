/*
 * Wraps an annotation as event data; the constructor stores it and the private setter keeps
 * handlers from replacing it.
 */
namespace GALMETRA.DataManagement.WellProfiles
{
    using System;
    using GALMETRA.DataManagement.Core.WellProfiles;

    public class AnnotationEventArgs : EventArgs
    {
        public AnnotationEventArgs(IAnnotation annotation)
        {
            this.Annotation = annotation;
        }

        public IAnnotation Annotation { get; private set; }
    }
}

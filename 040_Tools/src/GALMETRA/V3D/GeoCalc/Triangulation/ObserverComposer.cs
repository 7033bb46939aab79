/*
 * Wires an observer to a reading processor and runs one read: Run attaches the observer's
 * handlers, calls Read, then disposes the handle Attach returned. The using block detaches the
 * observer even when Read throws, so the handlers never outlive the run.
 */
using GALMETRA.IO;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Tools;

namespace GALMETRA.V3D.GeoCalc.Triangulation
{
    public class ObserverComposer<O, P, IPEvents> where O : IDetachableObserver<IPEvents> where P : IPEvents, IReader
    {
        private O m_observer;
        private P m_processor;

        public O Observer
        {
            get
            {
                return m_observer;
            }
        }

        public P Processor
        {
            get
            {
                return m_processor;
            }
        }

        public ObserverComposer(O observer, P processor)
        {
            m_observer = observer;
            m_processor = processor;
        }

        public void Run()
        {
            using (m_observer.Attach(m_processor))
            {
                m_processor.Read();
            }
        }
    }
}

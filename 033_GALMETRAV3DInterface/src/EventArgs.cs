/*
 * Wraps one value of any type in an EventArgs so that events can carry a typed payload.
 */
using System;

namespace GALMETRA.V3D.Interface
{
    public class EventArgs<T> : EventArgs
    {
        private T _data;
        public EventArgs(T data)
        {
            _data = data;
        }
        public T Data
        {
            get { return _data; }
        }
    }
}

/*
 * Generic event arguments that carry a single read-only payload value.
 */
using System;

namespace GALMETRA.DataManagement.Core
{
  public class EventArgs<T>:EventArgs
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

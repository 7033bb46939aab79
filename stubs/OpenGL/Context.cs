// Stands in for the OpenGL binding's rendering Context. No GL context can be created here
// (no GPU): DC and RC stay 0 and MakeCurrent does nothing.
using System;
using System.Windows.Forms;

namespace OpenGL
{
    public class Context : IDisposable
    {
        public Context(Control control, byte colorBits, byte depthBits, byte stencilBits, bool doubleBuffer) { }
        public Context(int dc, byte colorBits, byte depthBits) { DC = dc; }
        public int DC { get; private set; }
        public int RC { get { return 0; } }
        public void MakeCurrent() { }
        public void Dispose() { }
    }
}

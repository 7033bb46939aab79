// Stands in for the same OpenGL binding as seen under the name GALMETRA.OpenGL (some files name it so):
// the same classes, reached through derived names.
namespace GALMETRA.OpenGL
{
    public class gl : global::OpenGL.gl { protected gl() { } }
    public class glu : global::OpenGL.glu { protected glu() { } }
    public class wgl : global::OpenGL.wgl { protected wgl() { } }
    public class Windows : global::OpenGL.Windows { protected Windows() { } }
    public class Gl : global::OpenGL.Gl { protected Gl() { } }
    public class GL : global::OpenGL.GL { protected GL() { } }
    public class OpenGL : global::OpenGL.OpenGL { protected OpenGL() { } }
    public class Constants : global::OpenGL.Constants { protected Constants() { } }
}

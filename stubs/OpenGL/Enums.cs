// Stands in for the OpenGL binding's enumerations (only the values the 3D scene code names).
namespace OpenGL
{
    /// <summary>
    /// BeginMode here has only Triangles and Quads, while GL's begin modes also include points,
    /// lines, line loops and strips, triangle strips and fans, quad strips and polygons.
    /// glBeginMode below carries most of them.
    /// </summary>
    public enum BeginMode : int { Triangles = GLConstants.TRIANGLES, Quads = GLConstants.QUADS }
    public enum glBeginMode : int
    {
        GL_POINTS = GLConstants.POINTS, GL_LINES = GLConstants.LINES, GL_LINE_LOOP = GLConstants.LINE_LOOP,
        GL_LINE_STRIP = GLConstants.LINE_STRIP, GL_TRIANGLES = GLConstants.TRIANGLES,
        GL_TRIANGLE_STRIP = 0x5, GL_TRIANGLE_FAN = 0x6, GL_QUADS = GLConstants.QUADS
    }
    public enum EnableCap : int { PolygonOffsetFill = GLConstants.POLYGON_OFFSET_FILL }
    public enum Enable : int { LineStipple = GLConstants.LINE_STIPPLE }
    public enum ArrayCap : int { VertexArray = GLConstants.VERTEX_ARRAY, NormalArray = GLConstants.NORMAL_ARRAY, TextureCoordArray = GLConstants.TEXTURE_COORD_ARRAY }
    public enum AttributesMask : int { AllAttribBits = GLConstants.ALL_ATTRIB_BITS }
    public enum AttribMask : int { All = GLConstants.ALL_ATTRIB_BITS, AllAttribBits = GLConstants.ALL_ATTRIB_BITS }
    public enum BufferDataType : int { UNSIGNED_BYTE = GLConstants.UNSIGNED_BYTE, FLOAT = GLConstants.FLOAT }
    public enum FaceMode : int { FrontAndBack = GLConstants.FRONT_AND_BACK }
    public enum PolygonMode : int { FILL = GLConstants.FILL }
    public enum TextureEnvMode : int { MODULATE = GLConstants.MODULATE }
    public enum TextureEnvParameter : int { TEXTURE_ENV_MODE = GLConstants.TEXTURE_ENV_MODE }
    public enum TextureParameter : int { TEXTURE_MAG_FILTER = GLConstants.TEXTURE_MAG_FILTER, TEXTURE_MIN_FILTER = GLConstants.TEXTURE_MIN_FILTER, TEXTURE_WRAP_S = GLConstants.TEXTURE_WRAP_S }
    public enum TextureTarget : int { Texture1d = GLConstants.TEXTURE_1D }
    public enum TextureUnit : int { TEXTURE_ENV = GLConstants.TEXTURE_ENV }
}

namespace GALMETRA.OpenGL
{
    // The same enumerations under the name GALMETRA.OpenGL.
    public enum BeginMode : int { Triangles = global::OpenGL.GLConstants.TRIANGLES, Quads = global::OpenGL.GLConstants.QUADS }
    public enum EnableCap : int { PolygonOffsetFill = global::OpenGL.GLConstants.POLYGON_OFFSET_FILL }
    public enum Enable : int { LineStipple = global::OpenGL.GLConstants.LINE_STIPPLE }
    public enum ArrayCap : int { VertexArray = global::OpenGL.GLConstants.VERTEX_ARRAY, NormalArray = global::OpenGL.GLConstants.NORMAL_ARRAY, TextureCoordArray = global::OpenGL.GLConstants.TEXTURE_COORD_ARRAY }
    public enum AttributesMask : int { AllAttribBits = global::OpenGL.GLConstants.ALL_ATTRIB_BITS }
    public enum AttribMask : int { All = global::OpenGL.GLConstants.ALL_ATTRIB_BITS, AllAttribBits = global::OpenGL.GLConstants.ALL_ATTRIB_BITS }
    public enum BufferDataType : int { UNSIGNED_BYTE = global::OpenGL.GLConstants.UNSIGNED_BYTE, FLOAT = global::OpenGL.GLConstants.FLOAT }
    public enum FaceMode : int { FrontAndBack = global::OpenGL.GLConstants.FRONT_AND_BACK }
    public enum PixelFormat : int { RGBA = global::OpenGL.GLConstants.RGBA }
    public enum PolygonMode : int { FILL = global::OpenGL.GLConstants.FILL }
    public enum TextureEnvMode : int { MODULATE = global::OpenGL.GLConstants.MODULATE }
    public enum TextureEnvParameter : int { TEXTURE_ENV_MODE = global::OpenGL.GLConstants.TEXTURE_ENV_MODE }
    public enum TextureParameter : int { TEXTURE_MAG_FILTER = global::OpenGL.GLConstants.TEXTURE_MAG_FILTER, TEXTURE_MIN_FILTER = global::OpenGL.GLConstants.TEXTURE_MIN_FILTER, TEXTURE_WRAP_S = global::OpenGL.GLConstants.TEXTURE_WRAP_S }
    public enum TextureTarget : int { Texture1d = global::OpenGL.GLConstants.TEXTURE_1D }
    public enum TextureUnit : int { TEXTURE_ENV = global::OpenGL.GLConstants.TEXTURE_ENV }
}

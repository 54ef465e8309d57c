using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using Draverio.Common.Maths.Geometries;
using Draverio.GL.Canvas;
using Draverio.GL.Canvas._3D;

namespace Draverio.GL
{
    /// <summary>
    /// One stage of a program: its kind and its GLSL text.
    /// </summary>
    public class ShaderSource
    {
        public ShaderSource(ShaderType type, string source)
        {
            Type = type;
            Source = source;
        }

        public ShaderType Type { get; }

        public string Source { get; }
    }

    /// <summary>
    /// A linked GL program and the uniform setters the spirits call. Every setter acts on the
    /// current program, so Use comes first.
    /// </summary>
    public class Shader : IDisposable
    {
        private Shader(uint id)
        {
            ID = id;
        }

        public uint ID { get; private set; }

        /// <summary>
        /// Compiles and links the sources in the given context.
        /// </summary>
        public static Shader GenShader(IEnumerable<ShaderSource> sources, ContextHandle context)
        {
            GL.MakeSureCurrentContext(context);
            return Link(sources);
        }

        /// <summary>
        /// Compiles and links the sources in the owner's context, then lets the owner bind the
        /// program's uniform blocks.
        /// </summary>
        public static Shader GenShader(IEnumerable<ShaderSource> sources, IGLContext owner)
        {
            GL.MakeSureCurrentContext(owner.Context);
            Shader shader = Link(sources);
            owner.ShaderBinding(shader);
            return shader;
        }

        private static Shader Link(IEnumerable<ShaderSource> sources)
        {
            uint program = GLFunc.glCreateProgram();
            var stages = new List<uint>();
            foreach (ShaderSource source in sources)
            {
                uint stage = GLFunc.glCreateShader(source.Type == ShaderType.Frag ? Define.GL_FRAGMENT_SHADER : source.Type == ShaderType.Geom ? Define.GL_GEOMETRY_SHADER : Define.GL_VERTEX_SHADER);
                GLFunc.glShaderSource(stage, 1, new string[] { source.Source }, null);
                GLFunc.glCompileShader(stage);
                var status = new int[1];
                GLFunc.glGetShaderiv(stage, Define.GL_COMPILE_STATUS, status);
                if (status[0] == 0)
                {
                    var log = new byte[4096];
                    GLFunc.glGetShaderInfoLog(stage, log.Length, status, log);
                    throw new InvalidOperationException(source.Type + " shader: " + Encoding.ASCII.GetString(log, 0, status[0]));
                }
                GLFunc.glAttachShader(program, stage);
                stages.Add(stage);
            }
            GLFunc.glLinkProgram(program);
            foreach (uint stage in stages) GLFunc.glDeleteShader(stage);
            var linked = new int[1];
            GLFunc.glGetProgramiv(program, Define.GL_LINK_STATUS, linked);
            if (linked[0] == 0)
            {
                var log = new byte[4096];
                GLFunc.glGetProgramInfoLog(program, log.Length, linked, log);
                throw new InvalidOperationException("shader link: " + Encoding.ASCII.GetString(log, 0, linked[0]));
            }
            return new Shader(program);
        }


        public void Dispose()
        {
            if (ID == 0) return;
            GLFunc.glDeleteProgram(ID);
            ID = 0;
        }

        public void Use() => GLFunc.glUseProgram(ID);

        private int Location(string name) => GLFunc.glGetUniformLocation(ID, name);

        public void SetBool(string name, bool value) => GLFunc.glUniform1i(Location(name), value ? 1 : 0);

        public void SetInt(string name, int value) => GLFunc.glUniform1i(Location(name), value);

        public void SetFloat(string name, float value) => GLFunc.glUniform1f(Location(name), value);

        public void SetVec2(string name, int count, float[] value) => GLFunc.glUniform2fv(Location(name), count, value);

        public void SetVec3(string name, int count, float[] value) => GLFunc.glUniform3fv(Location(name), count, value);

        public void SetVec4(string name, int count, float[] value) => GLFunc.glUniform4fv(Location(name), count, value);

        public void SetMat3(string name, MatrixF[] value) => GLFunc.glUniformMatrix3fv(Location(name), value.Length, 0, value.SelectMany(m => m.GetData(false)).ToArray());

        public void SetMat4(string name, Matrix3F[] value) => GLFunc.glUniformMatrix4fv(Location(name), value.Length, 0, value.SelectMany(m => m.GetData()).ToArray());

        /// <summary>
        /// Sets the line program's colour, width (in the units of its screenSize) and dash pattern
        /// from the pen. A dashed pen's bytes go into the canvas's dash texture, one texel each.
        /// </summary>
        public void SetPen(GLCanvas parent, PenF pen) => SetPen(pen, parent.Texture_Dash);

        public void SetPen(GLCanvas3D parent, PenF pen) => SetPen(pen, parent.Texture_Dash);

        private void SetPen(PenF pen, uint[] dashtexture)
        {
            SetVec4("color", 1, pen.Color.GetData());
            SetFloat("thickness", pen.Thickness);
            SetBool("dashed", pen.Data != null);
            if (pen.Data == null || dashtexture == null) return;
            SetFloat("dashedFactor", pen.Data.Length * 8);
            // The canvases make the dash texture a repeating 2D texture; the pattern is its one row.
            GLFunc.BindTexture(Define.GL_TEXTURE_2D, dashtexture[0]);
            GLFunc.glPixelStorei(0x0CF5/*GL_UNPACK_ALIGNMENT*/, 1);
            GLFunc.TexImage2D(Define.GL_TEXTURE_2D, 0, (int)Define.GL_RED, pen.Data.Length, 1, 0, Define.GL_RED, Define.GL_UNSIGNED_BYTE, pen.Data);
        }
    }

    /// <summary>
    /// Opens the shader sources embedded in this assembly. The canvases call it on their own
    /// Resources property, which names the same thing; the dictionary itself is not read.
    /// </summary>
    internal static class GLResources
    {
        public static Stream OpenStream(this ResourceDictionary resources, string prefix, string name)
        {
            return typeof(GLResources).Assembly.GetManifestResourceStream(prefix + name)
                ?? throw new FileNotFoundException("embedded resource " + prefix + name);
        }
    }

    public static class GLColorExtensions
    {
        /// <summary>
        /// The colour as GL floats (r, g, b, a). The canvases draw into an sRGB framebuffer, so
        /// r, g and b are turned into linear light; 128 gives about 0.22.
        /// </summary>
        public static float[] GetData(this Color color)
        {
            return new float[] { (float)Math.Pow(color.R / 255f, 2.2), (float)Math.Pow(color.G / 255f, 2.2), (float)Math.Pow(color.B / 255f, 2.2), color.A / 255f };
        }
    }
}

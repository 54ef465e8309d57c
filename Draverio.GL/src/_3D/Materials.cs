using System.Windows.Media;

namespace Draverio.GL._3D
{
    public enum MaterialType
    {
        Emissive,
        Diffuse,
        Specular,
    }

    /// <summary>
    /// One colour term of a surface's lighting; a spirit holds at most one of each type.
    /// </summary>
    public class Material
    {
        public Material(MaterialType type, Color color)
        {
            Type = type;
            Color = color;
        }

        public MaterialType Type { get; }

        public Color Color { get; set; }
    }

    /// <summary>
    /// The specular term, with the shininess exponent of its highlight.
    /// </summary>
    public class SpecularMaterial : Material
    {
        public SpecularMaterial(Color color, float specularpower) : base(MaterialType.Specular, color)
        {
            SpecularPower = specularpower;
        }

        public float SpecularPower { get; set; }
    }
}

namespace Draverio.GL._3D.Textures
{
    /// <summary>
    /// A texture given to a 3D spirit; while one is set the spirit keeps texture coordinates and
    /// draws with the default program.
    /// </summary>
    public class Texture
    {
    }
}

namespace Draverio.GL
{
    /// <summary>
    /// The triangle mesh a primitive is drawn from.
    /// </summary>
    public class MeshModel
    {
    }
}

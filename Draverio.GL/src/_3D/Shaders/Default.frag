#version 330 core
// Emissive, ambient, diffuse and specular terms of the front or back material under the
// ambient and directional lights of the Lights block.
struct Material
{
    vec4 emissive;
    vec4 diffuse;
    vec4 specular;
    float shininess;
    bool hasEmissive;
    bool hasDiffuse;
    bool hasSpecular;
};
struct DirLight
{
    vec4 direction;
    vec4 diffuse;
    vec4 specular;
};
layout(std140) uniform Lights
{
    vec4 ambientLight[10];
    DirLight dirLight[10];
    vec4 pointLight[40];
    vec4 spotLight[60];
    ivec4 lightCounts;
};
uniform Material material;
uniform Material materialBack;
uniform vec3 viewPos;
in vec3 fragPos;
in vec3 normal;
out vec4 FragColor;
vec4 shade(Material m, vec3 n)
{
    vec3 c = m.hasEmissive ? m.emissive.rgb : vec3(0.0);
    vec4 d = m.hasDiffuse ? m.diffuse : vec4(1.0);
    for (int i = 0; i < lightCounts.x; i++) c += ambientLight[i].rgb * d.rgb;
    vec3 v = normalize(viewPos - fragPos);
    for (int i = 0; i < lightCounts.y; i++)
    {
        vec3 l = normalize(-dirLight[i].direction.xyz);
        c += max(dot(n, l), 0.0) * dirLight[i].diffuse.rgb * d.rgb;
        if (m.hasSpecular) c += pow(max(dot(n, normalize(l + v)), 0.0), max(m.shininess, 1.0)) * dirLight[i].specular.rgb * m.specular.rgb;
    }
    return vec4(c, d.a);
}
void main()
{
    vec3 n = length(normal) > 0.0 ? normalize(normal) : vec3(0.0, 0.0, 1.0);
    FragColor = gl_FrontFacing ? shade(material, n) : shade(materialBack, -n);
}

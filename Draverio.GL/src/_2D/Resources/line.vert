#version 330 core
// A 2D vertex in world units, taken through the spirit's transform, the canvas view (world to
// pixels) and the pixel to device mapping.
layout(location = 0) in vec2 aPos;
layout(std140) uniform Matrices
{
    mat3 worldtondc;
    mat3 view;
};
uniform mat3 transform;
void main()
{
    vec3 p = worldtondc * view * transform * vec3(aPos, 1.0);
    gl_Position = vec4(p.xy, 0.0, 1.0);
}

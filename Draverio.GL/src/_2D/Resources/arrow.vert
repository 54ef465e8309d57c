#version 330 core
// One arrow a point: its tip in world units, and (height, width, direction back from the tip).
// The arrows are placed in the world as given; the spirit transform is not applied.
layout(location = 0) in vec2 aPos;
layout(location = 1) in vec4 aShape;
layout(std140) uniform Matrices
{
    mat3 worldtondc;
    mat3 view;
};
out vec4 shape;
void main()
{
    vec3 tip = view * vec3(aPos, 1.0);
    vec3 back = view * vec3(aShape.zw, 0.0);
    shape = vec4(aShape.xy, back.xy);
    gl_Position = vec4(tip.xy, 0.0, 1.0);
}

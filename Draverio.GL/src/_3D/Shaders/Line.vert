#version 330 core
layout(location = 0) in vec3 aPos;
layout(std140) uniform Matrices
{
    mat4 V;
    mat4 P;
    mat4 F;
};
uniform mat4 transform;
void main()
{
    gl_Position = F * transform * vec4(aPos, 1.0);
}

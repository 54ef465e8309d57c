#version 330 core
layout(location = 0) in vec3 aPos;
layout(location = 1) in vec3 aNormal;
layout(std140) uniform Matrices
{
    mat4 V;
    mat4 P;
    mat4 F;
};
uniform mat4 transform;
out vec3 fragPos;
out vec3 normal;
void main()
{
    vec4 world = transform * vec4(aPos, 1.0);
    fragPos = world.xyz;
    normal = mat3(transform) * aNormal;
    gl_Position = F * world;
}

#version 330 core
// The hit test picture: every vertex carries the colour that encodes its spirit's code.
layout(location = 0) in vec3 aPos;
layout(location = 1) in vec3 aIden;
layout(std140) uniform Matrices
{
    mat4 V;
    mat4 P;
    mat4 F;
};
uniform mat4 transform;
flat out vec3 iden;
void main()
{
    iden = aIden;
    gl_Position = F * transform * vec4(aPos, 1.0);
}

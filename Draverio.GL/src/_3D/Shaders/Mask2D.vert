#version 330 core
// Flat drawings pinned to a point of the scene: aPos is in pixels from where startPos shows,
// through transform2D, and lies in front of the scene.
layout(location = 0) in vec2 aPos;
layout(std140) uniform Matrices
{
    mat4 V;
    mat4 P;
    mat4 F;
};
uniform vec3 startPos;
uniform mat3 transform2D;
uniform vec2 screenSize;
void main()
{
    vec4 anchor = F * vec4(startPos, 1.0);
    vec2 offset = (transform2D * vec3(aPos, 1.0)).xy;
    gl_Position = vec4(anchor.xy / anchor.w + offset * 2.0 / screenSize, -1.0, 1.0);
}

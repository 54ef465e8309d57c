#version 330 core
// The pen colour; a dashed pen leaves out the pixels whose texel of the dash row is zero.
in float lineDistance;
uniform vec4 color;
uniform bool dashed;
uniform float dashedFactor;
uniform sampler2D dash;
out vec4 FragColor;
void main()
{
    if (dashed && texture(dash, vec2(lineDistance / dashedFactor, 0.5)).r < 0.5) discard;
    FragColor = color;
}

#version 330 core
// Widens each segment to a band of thickness pixels and passes on the distance in pixels from
// the segment start, which the dash pattern is read along.
layout(lines) in;
layout(triangle_strip, max_vertices = 4) out;
uniform vec2 screenSize;
uniform float thickness;
out float lineDistance;
void main()
{
    vec2 p0 = gl_in[0].gl_Position.xy * screenSize * 0.5;
    vec2 p1 = gl_in[1].gl_Position.xy * screenSize * 0.5;
    vec2 d = p1 - p0;
    float len = length(d);
    vec2 n = len > 0.0 ? vec2(-d.y, d.x) / len : vec2(0.0, 1.0);
    vec2 w = n * max(thickness, 1.0) * 0.5;
    lineDistance = 0.0;
    gl_Position = vec4((p0 + w) * 2.0 / screenSize, 0.0, 1.0); EmitVertex();
    gl_Position = vec4((p0 - w) * 2.0 / screenSize, 0.0, 1.0); EmitVertex();
    lineDistance = len;
    gl_Position = vec4((p1 + w) * 2.0 / screenSize, 0.0, 1.0); EmitVertex();
    gl_Position = vec4((p1 - w) * 2.0 / screenSize, 0.0, 1.0); EmitVertex();
    EndPrimitive();
}

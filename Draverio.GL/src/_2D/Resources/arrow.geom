#version 330 core
// The arrow head: a triangle height pixels long and width pixels wide behind the tip.
layout(points) in;
layout(triangle_strip, max_vertices = 3) out;
layout(std140) uniform Matrices
{
    mat3 worldtondc;
    mat3 view;
};
in vec4 shape[];
void main()
{
    vec2 tip = gl_in[0].gl_Position.xy;
    vec2 back = shape[0].zw;
    float len = length(back);
    vec2 d = len > 0.0 ? back / len : vec2(-1.0, 0.0);
    vec2 n = vec2(-d.y, d.x) * shape[0].y * 0.5;
    vec2 b = tip + d * shape[0].x;
    gl_Position = vec4((worldtondc * vec3(tip, 1.0)).xy, 0.0, 1.0); EmitVertex();
    gl_Position = vec4((worldtondc * vec3(b - n, 1.0)).xy, 0.0, 1.0); EmitVertex();
    gl_Position = vec4((worldtondc * vec3(b + n, 1.0)).xy, 0.0, 1.0); EmitVertex();
    EndPrimitive();
}

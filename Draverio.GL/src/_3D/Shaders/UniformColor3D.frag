#version 330 core
// One colour, or the mouse-over colour on the vertices under the mouse.
in float mouseOver;
uniform vec4 color;
uniform vec4 mouseOverredColor;
out vec4 FragColor;
void main()
{
    FragColor = mouseOver > 0.5 ? mouseOverredColor : color;
}

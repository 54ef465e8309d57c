#version 330 core
flat in vec3 iden;
out vec4 FragColor;
void main()
{
    FragColor = vec4(iden, 1.0);
}

// Stand-in for UIToolkit's UIUVRect: the texture coordinates of a frame. Nothing is drawn, so it holds none.
public struct UIUVRect
{
}

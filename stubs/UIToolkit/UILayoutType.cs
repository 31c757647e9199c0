// Stand-in for UIToolkit's UILayoutType: how a container lays out its children (absolute: they stay where put).
public enum UILayoutType
{
	AbsoluteLayout
}

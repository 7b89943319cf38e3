// Stand-in for SpriteStudio's shader kinds: a kind's serial number indexes an image's material list.
public enum SsShaderType
{
}

public static class SsShaderManager
{
	public static int ToSerial(SsShaderType type)
	{
		return (int)type;
	}
}

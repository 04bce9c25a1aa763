/// <summary>
/// The long side divided by 1024, set by Main.GetSizes; it is 1 until then.
/// </summary>
public static class AutoResize
{
	public static float ratio = 1f;
}

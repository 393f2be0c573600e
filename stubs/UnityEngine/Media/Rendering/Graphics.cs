// Stand-in for Unity's Graphics (UnityEngine): DrawTexture inside OnGUI draws through the GUI, so the draw is recorded like GUI.DrawTexture (the material is not used).
namespace UnityEngine
{
	public static class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture)
		{
			GUI.DrawTexture(screenRect, texture);
		}

		public static void DrawTexture(Rect screenRect, Texture texture, Material mat)
		{
			GUI.DrawTexture(screenRect, texture);
		}

		// sourceRect: the part of the texture in 0..1 coordinates; the border sizes are for nine-slicing
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Material mat)
		{
			GUI.DrawTextureWithTexCoords(screenRect, texture, sourceRect);
		}
	}
}

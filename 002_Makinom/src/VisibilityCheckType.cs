namespace Makinom
{
	/// <summary>
	/// Visibility check: renderer visibility, camera viewport or frustum planes.
	/// </summary>
	public enum VisibilityCheckType
	{
		RendererIsVisible = 0,
		CameraViewport,
		FrustumPlanes
	}
}

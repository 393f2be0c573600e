/*
 * Transform vector sources; the six direction members carry an EditorName attribute whose text
 * begins with Direction/, while all numbers stay sequential from Position at 0.
 */
namespace Makinom
{
	public enum TransformVectorOrigin
	{
		Position = 0,
		Rotation,
		Scale,
		[EditorName("Direction/Up")]
		Up,
		[EditorName("Direction/Down")]
		Down,
		[EditorName("Direction/Forward")]
		Forward,
		[EditorName("Direction/Back")]
		Back,
		[EditorName("Direction/Right")]
		Right,
		[EditorName("Direction/Left")]
		Left,
		Velocity,
		LocalPosition,
		LocalRotation
	}
}

/*
 * Mecanim play action: none, play or cross-fade.
 */
namespace Makinom
{
	public enum MecanimPlayMode
	{
		None = 0,
		Play,
		CrossFade
	}
}

/*
 * Marks a UI element (image or text label of a HUD or GUI box) that keeps its own color when its
 * HUD or box flashes (see the 'No Flash' setting of HUD elements); the flash leaves game objects
 * carrying this component out.
 */
using UnityEngine;

namespace Makinom.Behaviours
{
	[AddComponentMenu("")]
	public class NoFlashComponent : MonoBehaviour
	{
	}
}

/*
 * Scene change callback that carries the inOldScene and beforeFade flags.
 */
using UnityEngine;

namespace Makinom.Behaviours
{
	public delegate void SceneChangeInfoNotify(bool inOldScene, bool beforeFade);
}

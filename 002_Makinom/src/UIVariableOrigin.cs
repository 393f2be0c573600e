/*
 * UI variable origin: global, the content object or an object.
 */
using System;

namespace Makinom
{
	public enum UIVariableOrigin
	{
		Global = 0,
		ContentObject,
		Object
	}
}

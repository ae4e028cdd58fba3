/*
 * Callback type in the HTTP namespace that takes no arguments and returns nothing.
 */
using UnityEngine;

namespace HTTP {
	public delegate void ContentsChangedDelegate();
}

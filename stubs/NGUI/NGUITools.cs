// Replacement for the NGUI UI kit's NGUITools, written from its callers in src/; not NGUI's code.
using UnityEngine;

public static class NGUITools
{
	/// <summary>Switches the object itself on or off (its children follow, as in the engine).</summary>
	public static void SetActiveSelf(GameObject go, bool state)
	{
		go.SetActive(state);
	}
}

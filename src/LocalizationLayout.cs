/*
 * Base component whose DoLayout LocalizationManager calls on every instance after parsing strings;
 * here it does nothing.
 */
using UnityEngine;

public class LocalizationLayout : MonoBehaviour {
	public virtual void DoLayout() {}
}

/*
 * Calls GeneratePotionDebug when this PotionManager editor extension is enabled.
 */
using UnityEngine;
using UnityEditor;

public class EDITOR_PotionManager : ExtensionBase_Editor <PotionManager>
{
	void OnEnable ()
	{
		mB.GeneratePotionDebug();
	}
}

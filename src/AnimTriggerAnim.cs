/*
 * Passes one inspector-configured parameter to a SpriteAnimationParamaters component;
 * parameterType picks the setter, so only the matching value field is used.
 */
using UnityEngine;

public class AnimTriggerAnim : MonoBehaviour {
	 
	public SpriteAnimationParamaters animator;
	public ParameterType parameterType;
	public string Label;
	public bool Bool;
	public int Int;
	public float Float;


	void Start () {
	
	}
	

	void Update () {
	}

	public enum ParameterType {Trigger,Bool,Int,Float};

	public void TriggerOtherAnimation(){
		animator.BeenTriggered = true;
		if (parameterType == ParameterType.Bool){
			animator.setBool(Label,Bool);
		}
		if (parameterType == ParameterType.Float){
			animator.setFloat(Label,Float);
		}
		if (parameterType == ParameterType.Int){
			animator.setInt(Label,Int);
		}
		if (parameterType ==ParameterType.Trigger){
			animator.setTrigger(Label);
		}
	}

	/// <summary>
	/// Sends the caller's value rather than the stored Bool, only for the Bool type, and leaves
	/// BeenTriggered unchanged.
	/// </summary>
	public void TriggerOtherBool(bool AnimBool){
		if (parameterType == ParameterType.Bool){
			animator.setBool(Label,AnimBool);
		}
	}
}

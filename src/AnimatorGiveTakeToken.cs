/*
 * Lets animation events or other callers add and remove named tokens through the shared
 * TokenManager instance, either as the configured GiveTokens and TakeTokens batches or one token
 * at a time.
 */
using UnityEngine;

public class AnimatorGiveTakeToken : MonoBehaviour 
{
	public string[] GiveTokens;
	public string[] TakeTokens;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void GiveTheTokens ()
	{
		foreach (string t in GiveTokens){
			TokenManager.instance.AddToken (t);
		}
		
	}
	
	public void TakeTheTokens ()
	{
		
		foreach (string t in TakeTokens){
			TokenManager.instance.TakeToken (t);
		}
	}

	public void AddToken (string token)
	{
		TokenManager.instance.AddToken (token);
	}

	public void RemoveToken (string token)
	{
		TokenManager.instance.TakeToken (token);
	}
	
}

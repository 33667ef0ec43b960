/*
 * At scene start, looks for a GameObject tagged PsaiObject and instantiates PsaiObjectPrefab when
 * none is found; the found object, or null, is kept in PsaiObjectInScene, and a created instance
 * goes to a separate field.
 */
using UnityEngine;

public class CheckForPsaiObjectAndCreate : MonoBehaviour
{
	[HideInInspector]
	public GameObject PsaiObjectInScene;
	public GameObject PsaiObjectPrefab;

	GameObject InstantiatedPsaiObjectPrefab;
	// Use this for initialization
	void Start ()
	{
		CheckForPSaiObjectInThisScene ();	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void CheckForPSaiObjectInThisScene ()
	{
		PsaiObjectInScene = GameObject.FindGameObjectWithTag("PsaiObject");

		if (!PsaiObjectInScene)
		{
			Debug.Log("No PSAI object found in scene, creating one..");
			InstantiatedPsaiObjectPrefab = Instantiate(PsaiObjectPrefab);
		}

		else
		{
			Debug.Log("Found PSAI object");
		}
	}
}

using UnityEngine;

public class CarryObjectFlipper : MonoBehaviour {


	private Transform carryObject;
	private CharacterHeading heading;
	private MoveStateAnimator moveStateAnimator;
	private bool FacingN;
	// Use this for initialization
	void Start () {
		heading = GetComponentInParent<CharacterHeading>();
		moveStateAnimator = GetComponentInParent<MoveStateAnimator> ();
		carryObject = GetComponent<Transform> ();
		// Removing before adding keeps the handler from being added twice.
		heading.onHeadingChanged -= checkHeading;
		heading.onHeadingChanged += checkHeading;
	}

	public void checkHeading ()
	{
	}

	// Update is called once per frame
	void Update () 
	{


		//player is marching toward camera
		if(heading.cachedHeading == 1 || heading.cachedHeading == 6 || heading.cachedHeading == 4|| heading.cachedHeading == 0 || heading.cachedHeading == 5){
			carryObject.transform.localPosition = new Vector3(0f,0f,0.5f);
		//player is facing away from camera
		}else if (heading.cachedHeading == 2 || heading.cachedHeading == 3 || heading.cachedHeading == 7){
			carryObject.transform.localPosition = new Vector3(0f,0f,-0.5f);
		}
	}



}

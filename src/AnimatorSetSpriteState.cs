using UnityEngine;

public class AnimatorSetSpriteState : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

		private string SpriteName;
		private SpriteStateHandler currentSprite;

	//sets the value of a sprite state handler

		public void SwapSpriteState(string spriteObjectName){
			currentSprite = GameObject.Find(spriteObjectName).GetComponent<SpriteStateHandler>();
			currentSprite.SetState(!currentSprite.state);
			currentSprite = null;
		}
}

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

		public void SwapSpriteState(string Sprite){
			currentSprite = GameObject.Find(Sprite).GetComponent<SpriteStateHandler>();
			bool state = currentSprite.state;
			currentSprite.SetState(!state);
			currentSprite = null;
		}
}

using UnityEngine;

/// <summary>
/// Shows the frozen sprite and starts the global freeze once the balloon is popped.
/// </summary>
public class FreezeBalloonBehaviour : DalrilinBehaviour {

	// Use this for initialization
	void Start () {
		gameObject.FindChild("TopBalloon").SetSprite("FrozenBalloon");
	}
	
	// Update is called once per frame
	void Update () {
		// The balloon lingers briefly after being popped, which gives this check time to run.
		if(gameObject.GetComponent<MoveBehaviour>().isPoped == true){
			FreezeBehaviour.startFreeze = true;
		}
	}
}

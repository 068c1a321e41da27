/*
 * Sits on a balloon's child and reacts as its renderer enters and leaves the camera view. Entering
 * sets isVisible, which FreezeBehaviour checks before slowing the balloon. Leaving destroys the
 * parent balloon. Before that, it takes a life in endless or danger-zone play if the balloon
 * escaped unpopped, and clears FreezeBalloonSpawned for an unpopped freeze balloon.
 */
using UnityEngine;

public class InvisibleBalloonBehaviour : MonoBehaviour {

	public bool isVisible;

	void OnBecameInvisible() {
		if(transform.parent.gameObject.GetComponent<MoveBehaviour>()!=null && transform.parent.gameObject.GetComponent<MoveBehaviour>().isPoped == false && Application.loadedLevelName == "Endless"){
			EndlessLevelEnd.lifes -= 1;
			EndlessLevelEnd.setLifes();
		}

		if(transform.parent.gameObject.GetComponent<BombBehaviour>()!=null && transform.parent.gameObject.GetComponent<DangerZoneMoveBehaviour>().isPoped == false){
			DangerZoneLevelEnd.TakeLife();
		}
		var clone = transform.parent.gameObject;

		if(clone.GetComponent<FreezeBalloonBehaviour>()!=null && clone.GetComponent<MoveBehaviour>().isPoped == false){
			FreezeBehaviour.FreezeBalloonSpawned = false;
		}
		Destroy(clone);
	}

	void OnBecameVisible() {
		isVisible = true;
	}
}

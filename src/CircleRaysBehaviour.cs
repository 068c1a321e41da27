using UnityEngine;

public class CircleRaysBehaviour : MonoBehaviour {
	
	public static Config config = new Config();
	
	public class Config {
		public float rotateSpeed = 0.04f;
	}
	
	void Update () {
		RotateCircleRays();
	}
	
	public void RotateCircleRays() {
		Quaternion tempo = gameObject.transform.localRotation;
		
		Vector3 tempo1 = tempo.eulerAngles;
		
		tempo1.z += (150.0f * Time.deltaTime) * config.rotateSpeed;
			
		tempo.eulerAngles = tempo1;	
		
		gameObject.transform.rotation = tempo;
	}
	

}

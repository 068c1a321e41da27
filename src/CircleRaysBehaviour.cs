/*
 * Spins its object about z by 150 × rotateSpeed degrees per second, which is 6 degrees per second
 * with the default 0.04; rotateSpeed is static, so changing it affects every instance.
 */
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
		Quaternion rotation = gameObject.transform.localRotation;
		
		Vector3 euler = rotation.eulerAngles;
		
		euler.z += (150.0f * Time.deltaTime) * config.rotateSpeed;
			
		rotation.eulerAngles = euler;	
		
		gameObject.transform.rotation = rotation;
	}
	

}

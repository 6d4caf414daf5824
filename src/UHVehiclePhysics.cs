using UnityEngine;

public class UHVehiclePhysics : MonoBehaviour {
	public WheelCollider[] wheels;
	public float currentMotorTorque = 0;
	public float maxMotorTorque = 100;
	public float acceleration = 10;
	public float friction = 10;
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKey(KeyCode.W)){
			// Holding W adds acceleration each frame up to the cap; released, friction lowers it
			// each frame, and it is set to 0 once it is not above 0.
			currentMotorTorque = Mathf.Min(currentMotorTorque + acceleration, maxMotorTorque);
		}else if(currentMotorTorque > 0)	
		{
			currentMotorTorque -= friction;
		}else{
			currentMotorTorque = 0;
		}
		
		for(int current = 0; current < wheels.Length; current++){
			if(currentMotorTorque > 0 ){
				wheels[current].motorTorque = currentMotorTorque ;
				
			}else{
				// With no throttle the wheels keep their last torque and lose friction per frame, down to zero.
				if(wheels[current].motorTorque > 0){
					wheels[current].motorTorque = Mathf.Max(wheels[current].motorTorque - friction, 0);
				}
			}
		}
	}
}

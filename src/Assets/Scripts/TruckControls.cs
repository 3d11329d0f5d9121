/*
 * Drives the physics truck from the input axes on each physics step. Vertical input pushes the
 * body forward and spins all four wheels about their local x axis. Horizontal input pushes the
 * L-named wheels forward and the R-named wheels back, which yaws the truck. Controls stay off
 * while the intro box exists.
 */
using UnityEngine;

public class TruckControls : MonoBehaviour
{
	GameObject body;
	GameObject wheelBL;
	GameObject wheelBR;
	GameObject wheelFL;
	GameObject wheelFR;

	Rigidbody rbBody;
	Rigidbody rbBL;
	Rigidbody rbBR;
	Rigidbody rbFL;
	Rigidbody rbFR;

	private bool alive;
	float speed=.1f;
	float turnrate=.01f;// Use this for initialization
	void Start ()
	{
		alive=true;
		if(null!=GameObject.Find("Halp"))
		{alive=false;}

		body = transform.Find("body_default").gameObject;
		wheelBL = transform.Find("wheelBL_default").gameObject;
		wheelBR = transform.Find("wheelBR_default").gameObject;
		wheelFL = transform.Find("wheelFL_default").gameObject;
		wheelFR = transform.Find("wheelFR_default").gameObject;

		rbBL=wheelBL.GetComponent<Rigidbody>();
		rbBR=wheelBR.GetComponent<Rigidbody>();
		rbFL=wheelFL.GetComponent<Rigidbody>();
		rbFR=wheelFR.GetComponent<Rigidbody>();
		rbBody=body.GetComponent<Rigidbody>();
	}

	void FixedUpdate()
	{
		if(!alive)
			return;
		var	tb=Input.GetAxis("Vertical")*speed;
		var	rl=Input.GetAxis("Horizontal")*turnrate;

		// The push is applied slightly below the body's centre, at 0.6 of the scale used for wheel
		// torque.
		rbBody.AddForceAtPosition(tb*0.6f*body.transform.forward,body.transform.position+0.03f*Vector3.down);


		// Equal and opposite forces on the two sides turn the truck without adding net forward
		// drive.
		rbFL.AddForce(rl*body.transform.forward);
		rbFR.AddForce(-rl*body.transform.forward);
		rbBL.AddForce(rl*body.transform.forward);
		rbBR.AddForce(-rl*body.transform.forward);

		rbBL.AddRelativeTorque(tb*Vector3.right);
		rbBR.AddRelativeTorque(tb*Vector3.right);
		rbFL.AddRelativeTorque(tb*Vector3.right);
		rbFR.AddRelativeTorque(tb*Vector3.right);

	}
}

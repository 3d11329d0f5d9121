/*
 * Marks where a trailer of the same colour must be parked. BeginLevel calls SetTrailer after
 * colouring the trailer, and the timer polls Pass each second to detect a win. Each physics step,
 * a passing target slightly slows its trailer and lights its centre in the trailer's colour;
 * otherwise the centre is white.
 */
using UnityEngine;

public class Target : MonoBehaviour {
	public int Colour;
	public GameObject trailer;


	public void SetTrailer(GameObject tr)
	{
		trailer=tr;
		SetColour(trailer.GetComponent<Trailer>().Colour);
	}

	public void SetColour(int c)
	{
		Colour=c;
		// 0 and 1 map to Trailer1 and Trailer2; any other value uses Trailer3.
		Material mN=null;
		if(Colour==0)
		{	mN=Resources.Load("CustomMaterials/Trailer1",typeof(Material))as Material; }
		else if(Colour==1)
		{	mN=Resources.Load("CustomMaterials/Trailer2",typeof(Material))as Material; }
		else
		{	mN=Resources.Load("CustomMaterials/Trailer3",typeof(Material))as Material; }
		Debug.Log(mN.name);
		transform.Find("body").gameObject.GetComponent<Renderer>().material=mN;
	}


	public bool Pass()
	{
		if(null == trailer)return false;
		var trailerpos = trailer.transform.Find("body").GetComponent<Rigidbody>().position;
		// Manhattan distance on the ground plane from the trailer's body rigidbody: offsets of 1.5
		// and 1.2 sum to 2.7, which passes, while 2 and 1 sum to 3, which fails.
		return Mathf.Abs(trailerpos.x - transform.position.x) + Mathf.Abs(trailerpos.z - transform.position.z) < 3;
	}
	void Start () {
	}

	// Update is called once per frame
	void FixedUpdate () {

		if(null==trailer)return;
		if(Pass())
		{
			var rb=trailer.transform.Find("body").GetComponent<Rigidbody>();

			// A force opposite the velocity acts as a light drag on a parked trailer.
			rb.AddForce(-0.0000050f*rb.velocity);
			transform.Find("centre").gameObject.GetComponent<Renderer>().material=transform.Find("body").gameObject.GetComponent<Renderer>().material;
		}
		else
		{
			transform.Find("centre").gameObject.GetComponent<Renderer>().material=Resources.Load("CustomMaterials/White")as Material;

		}
	}
}

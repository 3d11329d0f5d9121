/*
 * Holds a trailer's colour index and paints its body and suspension with the matching material: 0
 * and 1 pick Trailer1 and Trailer2, and any other value picks Trailer3, the same mapping Target
 * uses, so each pair matches.
 */
using UnityEngine;

public class Trailer : MonoBehaviour {
	public int Colour;
	public void SetColour(int c)
	{
		Colour=c;
		Material mN=null;
		if(Colour==0)
		{	mN=Resources.Load("CustomMaterials/Trailer1",typeof(Material))as Material; }
		else if(Colour==1)
		{	mN=Resources.Load("CustomMaterials/Trailer2",typeof(Material))as Material; }
		else
		{	mN=Resources.Load("CustomMaterials/Trailer3",typeof(Material))as Material; }
		Debug.Log(mN.name);
		transform.Find("body").gameObject.GetComponent<Renderer>().material=mN;
		transform.Find("suspension").gameObject.GetComponent<Renderer>().material=mN;
	}
	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}
}

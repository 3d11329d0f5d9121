/*
 * Shows money and a countdown and ticks it about once a second. It ends the round through Globals
 * when time runs out, when Escape is pressed, or when every Target reports Pass. It stays idle
 * while the intro box exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scorecanvas : MonoBehaviour {
	float lastTime=0;
	int secondsleft;

	bool alive;
	Globals g;

	// Use this for initialization
	void Start () {
		lastTime=0;
		alive=true;
		if(null!=GameObject.Find("Halp"))
		{alive=false;}

		g = FindObjectOfType(typeof(Globals)) as Globals;
		(transform.Find("score").GetComponent<Text>()).text=string.Format("${0}",g.monies);
		if(g.difficulty!=0)
			secondsleft=(int) (300 * Mathf.Pow(g.difficulty/2f,-0.5f));
		else secondsleft=300;
		(transform.Find("score").GetComponent<Text>()).text=string.Format("${0}",g.monies);
		var format = string.Format("{0}:{1:00}",secondsleft/60,secondsleft%60);
		(transform.Find("time").GetComponent<Text>()).text=format;

	}

	// Update is called once per frame
	void Update () {
		if(!alive)
			return;

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			alive=false;
			g.failBox();
			return;
		}
		// lastTime keeps the fractional time, so the next tick waits until the whole-second part
		// of Time.time passes it.
		if((int)Time.time>lastTime)
		{
			lastTime=Time.time;
			secondsleft--;
			var format= string.Format("{0}:{1:00}",secondsleft/60,secondsleft%60);

			(transform.Find("time").GetComponent<Text>()).text=format;
			if(secondsleft<=0)
			{
				alive=false;
				g.failBox();
				return;
			}
			Target[] arr = FindObjectsOfType(typeof(Target)) as Target[];
			bool end=true;
			// If no Target is found, end stays true and the round counts as won.
			foreach(var t in arr)
				end=end&&t.Pass();
				if(end)
			{alive=false;g.winBox();
			}
		}

	}
}

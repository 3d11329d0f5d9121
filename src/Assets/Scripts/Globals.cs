/*
 * Keeps the money and difficulty that persist across scene reloads, and shows the intro, failure
 * and win message boxes. The first instance survives loads; a later one removes itself before
 * Reset, so the intro appears once. Each box's button reloads the current scene, and the level
 * scripts read difficulty and money when they start.
 */
using UnityEngine;

public class Globals : MonoBehaviour {
	public bool first;
	public int monies;
	public int difficulty;

	// Use this for initialization
	void Awake () {
		Globals[] objs = FindObjectsOfType(typeof(Globals)) as Globals[];//there can be only one
		// DestroyImmediate on this removes only the extra Globals component, and the return skips
		// Reset, so no second intro box appears.
		if(objs.Length>1){DestroyImmediate(this);return;}
		DontDestroyOnLoad(this);
		Reset();
	}

	public void Reset(){


		// The box is named Halp; BeginLevel, Scorecanvas and TruckControls look for that name to
		// hold play behind the intro. It is not kept across loads, so the reloaded scene starts
		// without it.
		var halp=Instantiate(Resources.Load("Prefabs/messagebox")) as GameObject;
		halp.name="Halp";
		halp.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text=
			"Good news! You're a truck driver, and you've been given some very lucrative contracts to \n" +
				"drive some trailers around the city.\n\n"+
				"Bad news! You're a monster truck driver. There's no way you can attach the trailers \n"+
				"to your vehicle. You'll just have to improvise, I guess.\n\n"+
				"Arrow keys or WASD to move around, ESC to abandon your current contract. Alt+F4 to quit.\n\n" +
				"Get the trailers to their rectangles before the timer runs out.";
		halp.transform.Find("Button").Find("Text").GetComponent<UnityEngine.UI.Text>().text ="Got it";
		difficulty=0;
		monies=500;
		halp.transform.Find("Button").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=>{
			Application.LoadLevel(Application.loadedLevel);
		});
	}

	//shame!
	public void failBox(){

		// The power is truncated to int before scaling: difficulty 0 fines 0, 2 fines 100, 3 fines
		// 300, and 4 fines 100*12 = 1200.
		var fine = 100*(int) Mathf.Pow( 3.5f,difficulty-2);
		var halp=Instantiate(Resources.Load("Prefabs/messagebox")) as GameObject;
		halp.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text=
			"You failed to complete the contract in time."+
				"You are fined $"+fine.ToString()+".";
		halp.transform.Find("Button").Find("Text").GetComponent<UnityEngine.UI.Text>().text ="Aww";

		monies-=fine;
		// A fail lowers difficulty by one, while a win raises it by two.
		difficulty--;
		if(difficulty<0)difficulty=0;
		if(monies<0)monies=0;

		halp.transform.Find("Button").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=>{
			Application.LoadLevel(Application.loadedLevel);
		});
	}

	//congrats
	public void winBox(){

		// Difficulty 0 earns 200, and 2 earns 200*12 = 2400.
		var reward = 200*(int) Mathf.Pow( 3.5f,difficulty);
		var halp=Instantiate(Resources.Load("Prefabs/messagebox")) as GameObject;
		halp.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text=
			"You completed the contract. Congratulations!\n\nYou earned $"+reward.ToString()+".";
		halp.transform.Find("Button").Find("Text").GetComponent<UnityEngine.UI.Text>().text ="Next level";
		monies+=reward;
		difficulty+=2;
		halp.transform.Find("Button").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=>{
			Application.LoadLevel(Application.loadedLevel);
		});
	}
}

/*
 * Builds a random level when the scene starts, using the difficulty held by the persistent
 * Globals. It sizes the ground, then fills a 7 by 7 grid with one truck, some trailer and target
 * pairs, and finally building blocks. A local int grid records each cell's state, so later
 * placements only use cells still marked UNDECIDED. Cell (i,j) maps to world
 * x=(i-gridsize/2)*gridsquare and z=(j-gridsize/2)*gridsquare, which centres the grid on the
 * origin. The Target components it creates are kept in a list that Update walks.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeginLevel : MonoBehaviour {

	static int gridsize=7; //WARN currently must be odd!!!
	static float gridsquare=7f;

	private List<Target> targets;
	/// <summary>
	/// Cell states are stored as ints in the grid, and a fresh int array is all 0, so every cell
	/// starts UNDECIDED; the grid also uses -1 for spawn corners and 5 for building cells, values
	/// no member here has.
	/// </summary>
	enum Tiles {UNDECIDED, KEEPEMPTY, ALREADYFULL};
	// Use this for initialization
	void Start () {

		Globals g = FindObjectOfType(typeof(Globals)) as Globals;
		// Random.Range with ints excludes its upper bound and returns the lower one when both are
		// equal: difficulty 0 gives 1 target, 4 gives 1 or 2, and 6 or more gives 1 to 3.
		var numTargets=Random.Range(1,Mathf.Min(1+g.difficulty/2,4));
		if(g.difficulty==2)numTargets=2;
		var numObstructions=1;
		if(g.difficulty!=0)
		numObstructions=Random.Range(gridsize*gridsize/20,gridsize*gridsize/(10-Mathf.Min(9,g.difficulty)));
		// While the intro box named Halp exists, the layout is fixed at two pairs and 49/5 = 9
		// blocked cells.
		if(null!=GameObject.Find("Halp")){numTargets=2;
			numObstructions=gridsize*gridsize/5;
		}
		targets=new List<Target>();
		// The ground spans three grid widths each way, 3*7*7 = 147 units, with a near-zero height.
		transform.localScale=new Vector3(3*gridsize*gridsquare,0.0000001f,3*gridsize*gridsquare);

		var arr=new int[gridsize,gridsize];
		//exclude spawn areas
		arr[0,0]=-1;
		arr[1,0]=-1;
		arr[0,1]=-1;
		arr[gridsize-1,gridsize-1]=-1;
		arr[gridsize-1,gridsize-2]=-1;
		arr[gridsize-2,gridsize-1]=-1;
		arr[0,gridsize-1]=-1;
		arr[gridsize-1,0]=-1;
		bool placed=false;
		// Retries random cells until one is UNDECIDED; 41 of the 49 cells are still free at this
		// point, so a draw eventually succeeds.
		do
		{

			int spawnx=Random.Range(0,gridsize);
			int spawny=Random.Range(0,gridsize);
			if(arr[spawnx,spawny]==(int)Tiles.UNDECIDED)
			{

				arr[spawnx,spawny]=(int)Tiles.KEEPEMPTY;
				// gridsize/2 is integer division (3), so cell 0 lands at -21 and cell 6 at +21.
				var objv=new Vector3(( spawnx-gridsize/2)*gridsquare,1,(spawny-gridsize/2)*gridsquare);
				var quat=Quaternion.identity;
				quat.eulerAngles=new Vector3(0,Random.value*360,0);

				Instantiate(Resources.Load("Prefabs/Truck"),objv,quat);

				placed=true;
			}
		}while(placed==false);


		int spawned=0;

		//place pairs of targets and trailers
		int firstcolour=Random.Range(1,4);
		// Each pass needs two distinct UNDECIDED cells, one for the trailer and one for its
		// target; a rejected draw just loops again.
		while(spawned<numTargets)
		{

			var	spawntrailerx=Random.Range(0,gridsize);
			var	spawntrailerz=Random.Range(0,gridsize);
			var	spawntargetx=Random.Range(0,gridsize);
			var	spawntargetz=Random.Range(0,gridsize);
			if(arr[spawntrailerx,spawntrailerz]==(int)Tiles.UNDECIDED&&arr[spawntargetx,spawntargetz]==(int)Tiles.UNDECIDED)
			{
				if(spawntrailerx!=spawntargetx||spawntrailerz!=spawntargetz)
				{


					arr[spawntrailerx,spawntrailerz]=(int)Tiles.KEEPEMPTY;
					arr[spawntargetx,spawntargetz]=(int)Tiles.KEEPEMPTY;
					var objv=new Vector3(( spawntrailerx-gridsize/2)*gridsquare,1,(spawntrailerz-gridsize/2)*gridsquare);
					var quat=Quaternion.identity;
					quat.eulerAngles=new Vector3(0,Random.Range(0,4)*90,0);

					var trailer=Instantiate(Resources.Load("Prefabs/Trailer"),objv,quat) as GameObject;
					// firstcolour is 1 to 3, so consecutive pairs cycle through colours 0, 1 and
					// 2; with firstcolour 2 the pairs get 2, 0, 1, and at most three targets keep
					// their colours distinct.
					trailer.GetComponent<Trailer>().SetColour((spawned+firstcolour)%3);

					objv=new Vector3(( spawntargetx-gridsize/2)*gridsquare,0,(spawntargetz-gridsize/2)*gridsquare);
					quat=Quaternion.identity;

					var gotarget=Instantiate(Resources.Load("Prefabs/Target"),objv,quat) as GameObject;
					// SetTrailer copies the trailer's colour onto the target, so it must come
					// after the trailer's SetColour.
					gotarget.GetComponent<Target>().SetTrailer(trailer);
					targets.Add(gotarget.GetComponent<Target>());
					++spawned;

				}
			}
		}


		//block out a contiguous block around a vacant but not yet occupied square.
		int spawnedobstruction=0;
		int dangercounter=500;//just in case we're running out of spaces, while(true) would have unpredictable consequences.

		// Each pass picks a seed cell and tries to claim it plus two cells on each side along x or
		// z; one pass can add up to five cells, so the count can overshoot numObstructions.
		while(spawnedobstruction<numObstructions&&dangercounter>0)
		{
			--dangercounter;
			var notx=Random.Range(0,gridsize);
			var notz=Random.Range(0,gridsize);
			if(arr[notx,notz]==(int)Tiles.UNDECIDED)
			{
				arr[notx,notz]=5;	++spawnedobstruction;
			}
			// An index outside the grid throws, which skips the rest of that pass's neighbour
			// checks in +1, +2, -1, -2 order; cells set to 5 before the throw stay set.
			try
			{
				// Neighbours are tried even when the seed cell was already taken.
				if(Random.value>=0.5)
				{
					if(arr[notx+1,notz]==(int)Tiles.UNDECIDED)
					{arr[notx+1,notz] =5;	++spawnedobstruction;}
					if(arr[notx+2,notz]==(int)Tiles.UNDECIDED)
					{arr[notx+2,notz] =5;	++spawnedobstruction;}
					if(arr[notx-1,notz]==(int)Tiles.UNDECIDED)
					{arr[notx-1,notz] =5;	++spawnedobstruction;}
					if(arr[notx-2,notz]==(int)Tiles.UNDECIDED)
					{arr[notx-2,notz] =5;	++spawnedobstruction;}
				}
				else
				{
					if(arr[notx,notz+1]==(int)Tiles.UNDECIDED)
					{arr[notx,notz+1] =5;	++spawnedobstruction;}
					if(arr[notx,notz+2]==(int)Tiles.UNDECIDED)
					{arr[notx,notz+2] =5;	++spawnedobstruction;}
					if(arr[notx,notz-1]==(int)Tiles.UNDECIDED)
					{arr[notx,notz-1] =5;	++spawnedobstruction;}
					if(arr[notx,notz-2]==(int)Tiles.UNDECIDED)
					{arr[notx,notz-2] =5;	++spawnedobstruction;}
				}
			}
			catch(System.IndexOutOfRangeException)
			{
			}


		}

		//now fill in the blocked squares
		for(int i=0; i<gridsize;++i)
		{
			for(int j=0; j<gridsize;++j)
			{
				// Only cells marked 5 get buildings; spawn, truck, trailer and target cells never
				// hold 5.
				if(arr[i,j]==5)
				{
					var objv=new Vector3((i-gridsize/2)*gridsquare,0,(j-gridsize/2)*gridsquare);
					// Range(1,4) picks one of Building1 to Building3.
					var mats=Resources.Load("CustomMaterials/Building"+(Random.Range(1,4))) as Material;
					// About 30% of blocked cells get two cubes placed on either side of the cell
					// centre; the rest get one centred cube.
					if(Random.value<0.3f)
					{

						Vector3 ofs=Vector3.zero;
						Vector3 scale=Vector3.zero;
						if(Random.value<0.5f)
						{

							scale=new Vector3(2+ 1.5f*Random.value,Random.Range(2,14),Random.Range(2,6));
							// Centres sit at plus and minus the cube's own width, leaving a gap of
							// that width between the cubes; a width of 3 puts centres at ±3.
							ofs=(scale.x*Vector3.left);

						}
						else
						{

							scale=new Vector3(Random.Range(2,6),Random.Range(2,14),2+1.5f*Random.value);
							ofs=(scale.z*Vector3.forward);

						}

						var primitive = GameObject.CreatePrimitive(PrimitiveType.Cube);
						// Raising the cube by half its height plus 0.01 puts its base just above
						// y=0.
						primitive.transform.position=objv+ofs+(0.01f+scale.y/2)*Vector3.up;
						primitive.transform.localScale=scale;
						primitive.GetComponent<Renderer>().material = mats;
						primitive = GameObject.CreatePrimitive(PrimitiveType.Cube);
						primitive.transform.position=objv-ofs+(0.01f+scale.y/2)*Vector3.up;
						primitive.transform.localScale=scale;
						primitive.GetComponent<Renderer>().material = mats;
					}
					else
					{

						var scale=new Vector3(Random.Range(2,6),Random.Range(2,14),Random.Range(2,6));
						var primitive = GameObject.CreatePrimitive(PrimitiveType.Cube);
						primitive.transform.position=objv+(0.01f+scale.y/2)*Vector3.up;
						primitive.transform.localScale=scale;
						primitive.GetComponent<Renderer>().material = mats;

					}
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		bool isfinished=true;
		// The && stops calling Pass after the first target that fails.
		foreach(var t in targets)
		{
			isfinished=isfinished&&t.Pass();
		}
	}
}

/*
 * Drives the game through Program's helpers and checks what a player would see: the help box that
 * keeps the truck still until it is dismissed, trailers paired with targets of their colour,
 * steering from the axes, the HUD money and countdown, delivery near a target, and the win and
 * fail boxes that change money and difficulty. The constructor calls Boot, which clears the scene,
 * time and axes, so each test starts from a freshly built level. In most tests the first Click
 * dismisses the help box before play begins.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests {
	public GameTests() => Program.Boot();

	/// <summary>
	/// FindObjectsOfType returns an Object array, so Cast gives an array of the asked type.
	/// </summary>
	static T[] All<T>() => Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	static Globals G => (Globals)Object.FindObjectOfType(typeof(Globals));
	/// <summary>
	/// Looks up a Canvas child by name, such as "score" or "time", and reads its Text.
	/// </summary>
	static string Hud(string name) => GameObject.Find("Canvas").transform.Find(name).GetComponent<Text>().text;
	static string Says(GameObject box) => box.transform.Find("Text").GetComponent<Text>().text;
	static string Button(GameObject box) => box.transform.Find("Button").Find("Text").GetComponent<Text>().text;
	static string Colour(Component c, string part) => c.transform.Find(part).GetComponent<Renderer>().material.name;
	static Rigidbody Body(Target t) => t.trailer.transform.Find("body").GetComponent<Rigidbody>();
	/// <summary>
	/// Dot product: a positive result means v points along f.
	/// </summary>
	static float Along(Vector3 v, Vector3 f) => v.x * f.x + v.y * f.y + v.z * f.z;

	/// <summary>
	/// Checks that there are count trailers, each target has its own colour from Trailer1 to
	/// Trailer3 matching its trailer's body, and every cube building has a Building1 to Building3
	/// material.
	/// </summary>
	static void Pairs(int count) {
		var targets = All<Target>();
		Assert.Equal(count, All<Trailer>().Length);
		Assert.Equal(count, targets.Select(t => Colour(t, "body")).Distinct().Count());
		foreach(var t in targets) {
			Assert.Matches("^Trailer[123]$", Colour(t, "body"));
			Assert.Equal(Colour(t, "body"), Colour(t.trailer.GetComponent<Trailer>(), "body"));
		}
		var truck = Assert.Single(All<TruckControls>()).transform;
		var squares = targets.SelectMany(t => new[] { t.transform.position, t.trailer.transform.position }).Append(truck.position);
		// Positions are compared on x and z only, so height is ignored; 2 * count + 1 distinct
		// squares means no two targets, trailers or the truck share a ground square.
		Assert.Equal(2 * count + 1, squares.Select(p => (p.x, p.z)).Distinct().Count());
		var buildings = All<Renderer>().Where(r => r.gameObject.name == "Cube").ToArray();
		Assert.NotEmpty(buildings);
		Assert.All(buildings, r => Assert.Matches("^Building[123]$", r.material.name));
	}

	[Fact]
	public void FirstStartShowsTheHelpUntilGotIt() {
		var halp = GameObject.Find("Halp");
		Assert.Contains("Get the trailers to their rectangles before the timer runs out.", Says(halp));
		Assert.Equal("Got it", Button(halp));
		Assert.Equal("$500", Hud("score"));
		var body = All<TruckControls>()[0].transform.Find("body_default");
		var from = body.position;
		// The truck is held still for two seconds and the clock stays at 5:00 while the help box
		// is shown.
		Input.axes["Vertical"] = 1;
		Program.Wait(2);
		Assert.Equal("5:00", Hud("time"));
		Assert.Equal(from, body.position);
		Program.Click();
		Assert.Null(GameObject.Find("Halp"));
		var g = Assert.Single(All<Globals>());
		// Dismissing the help leaves the money at 500 and the difficulty at 0.
		Assert.Equal((500, 0), (g.monies, g.difficulty));
		var shown = Hud("time");
		Program.Wait(1);
		Assert.NotEqual(shown, Hud("time"));
	}

	[Fact]
	public void TheLevelPairsTrailersWithTargetsOfTheirColour() {
		Pairs(2);
		Program.Click();
		Pairs(1);
	}

	[Fact]
	public void TheAxesDriveTheTruck() {
		Program.Click();
		var truck = All<TruckControls>()[0].transform;
		var body = truck.Find("body_default");
		var from = body.position;
		Input.axes["Vertical"] = 1;
		Program.Wait(1);
		var moved = body.position - from;
		Assert.True(Along(moved, body.forward) > 0);
		// The y part of the cross product of the move and forward is zero to four places, so the
		// truck moved straight ahead without drifting sideways.
		Assert.Equal(0, moved.x * body.forward.z - moved.z * body.forward.x, 4);
		Input.axes["Vertical"] = 0;
		// A Horizontal axis of 1 moves the left front wheel forward and the right front wheel
		// back, so the truck turns on the spot.
		Input.axes["Horizontal"] = 1;
		var left = truck.Find("wheelFL_default").position;
		var right = truck.Find("wheelFR_default").position;
		Program.Wait(1);
		Assert.True(Along(truck.Find("wheelFL_default").position - left, body.forward) > 0);
		Assert.True(Along(truck.Find("wheelFR_default").position - right, body.forward) < 0);
	}

	[Fact]
	public void TheHudShowsTheMoneyAndCountsTheTimeDown() {
		Program.Click();
		Assert.Equal("$500", Hud("score"));
		Assert.Equal("5:00", Hud("time"));
		Program.Wait(1);
		// One second is 50 frames of 0.02 s, and each second takes one second off the clock.
		Assert.Equal("4:59", Hud("time"));
		Program.Wait(1);
		Assert.Equal("4:58", Hud("time"));
		Program.Boot();
		G.difficulty = 4;
		Program.Click();
		// At difficulty 4, the level starts at 3:32 instead of 5:00.
		Assert.Equal("3:32", Hud("time"));
	}

	[Fact]
	public void ATrailerWithinThreeOfItsTargetIsDelivered() {
		Program.Click();
		var target = All<Target>()[0];
		var body = Body(target);
		// An offset of (1.4, 1, 1.4) counts as delivered and gives the target centre the trailer's
		// colour, while (2, 1, 1.5) does not and turns the centre back to White.
		body.position = target.transform.position + new Vector3(1.4f, 1, 1.4f);
		Application.Frame();
		Assert.Equal(Colour(target.trailer.GetComponent<Trailer>(), "body"), Colour(target, "centre"));
		body.position = target.transform.position + new Vector3(2, 1, 1.5f);
		Application.Frame();
		Assert.Equal("White", Colour(target, "centre"));
	}

	[Fact]
	public void EveryTrailerDeliveredWinsTheContract() {
		Program.Click();
		foreach(var t in All<Target>()) Body(t).position = t.transform.position;
		Program.Wait(1);
		var box = GameObject.Find("messagebox(Clone)");
		Assert.Equal("You completed the contract. Congratulations!\n\nYou earned $200.", Says(box));
		Assert.Equal("Next level", Button(box));
		// Winning at difficulty 0 earns 200, so the money goes from 500 to 700 and the difficulty
		// rises to 2.
		Assert.Equal((700, 2), (G.monies, G.difficulty));
		Program.Click();
		Assert.Equal("$700", Hud("score"));
		var targets = All<Target>();
		Assert.Equal(2, targets.Length);
		// With one of the two trailers delivered, the win box does not appear even after two
		// seconds.
		Body(targets[0]).position = targets[0].transform.position;
		Program.Wait(2);
		Assert.Null(GameObject.Find("messagebox(Clone)"));
		Body(targets[1]).position = targets[1].transform.position;
		Program.Wait(1);
		Assert.EndsWith("You earned $2400.", Says(GameObject.Find("messagebox(Clone)")));
		// 700 + 2400 gives 3100, and the difficulty rises from 2 to 4.
		Assert.Equal((3100, 4), (G.monies, G.difficulty));
	}

	[Fact]
	public void EscapeOrTheTimeRunningOutFailsWithAFine() {
		Program.Click();
		Program.Press(KeyCode.Escape);
		var box = GameObject.Find("messagebox(Clone)");
		// Escape fails the contract at once; at difficulty 0 the fine is 0, so the money and
		// difficulty stay the same.
		Assert.Equal("You failed to complete the contract in time.You are fined $0.", Says(box));
		Assert.Equal("Aww", Button(box));
		Assert.Equal((500, 0), (G.monies, G.difficulty));
		Program.Click();
		G.difficulty = 4;
		Program.Press(KeyCode.Escape);
		Assert.EndsWith("fined $1200.", Says(GameObject.Find("messagebox(Clone)")));
		// A fine of 1200 on 500 leaves the money at 0 rather than -700, and the difficulty drops
		// by one.
		Assert.Equal((0, 3), (G.monies, G.difficulty));
		Program.Click();
		// At difficulty 3 the clock runs out within 245 seconds, which fails the contract with a
		// fine of 300.
		Program.Wait(245);
		Assert.EndsWith("fined $300.", Says(GameObject.Find("messagebox(Clone)")));
		Assert.Equal((0, 2), (G.monies, G.difficulty));
	}
}

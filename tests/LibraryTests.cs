/*
 * Checks gameplay mechanics and helper classes by driving a scripted game session and then
 * asserting on what the session produced. Tests seed preferences with Start or Reset, issue text
 * commands with Run and advance simulated time with Host. GameSession is imported statically, so
 * Start, Run, Find, Reset, Coins and AssertNoException appear as bare calls. Private
 * GameController members are reached by reflection with the ANY flags. Tests that touch shared
 * static state, such as ScoreManager.score or the Unity random seed, set it after their own Start
 * or Reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using static GameSession;

public class LibraryTests
{
	/// <summary>
	/// Minimal component that exists so the tweened object has a MonoBehaviour to pass to
	/// TransformService.Delay.
	/// </summary>
	class Holder : MonoBehaviour { }

	/// <summary>
	/// Matches private as well as public instance members, so reflection can reach SetRubyInLeft,
	/// SetRubyInRight and currentChar.
	/// </summary>
	const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	static Rigidbody2D Body(string name)
	{
		// Assumes the named object carries a Rigidbody2D; callers use it for gravityScale and
		// velocity.
		return Find(name).GetComponent<Rigidbody2D>();
	}

	/// <summary>The lander, with this gravity scale, lands on its block; returns the flyer's launch speed.</summary>
	static float Land(string lander, float gravity, string block, string flyer)
	{
		// Gravity is set before the touch so that the landing uses this scale.
		Body(lander).gravityScale = gravity;
		Run("touch " + lander + " " + block);
		// The flyer's upward velocity right after the touch is the launch speed the tests compare.
		return Body(flyer).velocity.y;
	}

	[Fact]
	public void Handover_BeforeAnyTap_LaunchesWith6PlusGravityPlusFirstTouch_BothWays()
	{
		Start(("FirstTutorial", 1));
		Run("tap Play", "wait 2");
		// Before any tap: 6 + 2.6 + 2 = 10.6, compared to 3 decimal places.
		Assert.Equal(6f + 2.6f + 2f, Land("Char1", 2.6f, "BottomBlockLeft", "Char2"), 3);
		Run("touch Char2 GemRight", "wait 0.5");
		// The return trip adds 1 instead of 2: 6 + 3.4 + 1 = 10.4.
		Assert.Equal(6f + 3.4f + 1f, Land("Char2", 3.4f, "BottomBlockRight", "Char1"), 3);
		AssertNoException();
	}

	[Fact]
	public void Handover_AfterATap_LaunchesWith7PlusHalfGravity_BothWays()
	{
		Start(("FirstTutorial", 1));
		PlayToFirstGem();
		Run("wait 0.5");
		// After a tap, the speed is 7 plus half the gravity: 7 + 3.4 × 0.5 = 8.7.
		Assert.Equal(7f + 3.4f * 0.5f, Land("Char2", 3.4f, "BottomBlockRight", "Char1"), 3);
		Run("touch Char1 GemLeft", "wait 0.5");
		// Reverse direction: 7 + 2.6 × 0.5 = 8.3.
		Assert.Equal(7f + 2.6f * 0.5f, Land("Char1", 2.6f, "BottomBlockLeft", "Char2"), 3);
		AssertNoException();
	}

	[Fact]
	public void GemPlacement_KeepsSpikesWithin2p5OfEachOtherAnd2To9_AndFeedsAtTheGemHeight()
	{
		Start(("FirstTutorial", 1));
		GameController game = GameController.Instance;
		// Over 240 rounds, even i places on the left and odd i on the right, each with its own
		// seed and a score cycling through 0 to 70.
		for (int i = 0; i < 240; i++)
		{
			bool left = i % 2 == 0;
			UnityEngine.Random.InitState(i);
			ScoreManager.score = i * 7 % 71;
			// Calls the private placement method for that side, passing true.
			typeof(GameController).GetMethod(left ? "SetRubyInLeft" : "SetRubyInRight", ANY).Invoke(game, new object[] { true });
			Character current = (Character)typeof(GameController).GetField("currentChar", ANY).GetValue(game);
			GameObject row = left ? game.rubyLeft : game.rubyRight;
			// The current character's food height must equal the y of the first child of the row
			// just placed, to 4 decimals.
			Assert.Equal(row.transform.GetChild(0).position.y, current.foodHeight, 4);
			// Waits 0.55 s of simulated time before reading the spike positions.
			Host.Wait(0.55f);
			float moved = (left ? game.spikeLeft : game.spikeRight).localPosition.y;
			float other = (left ? game.spikeRight : game.spikeLeft).localPosition.y;
			// The 1e-4 margins absorb float error at the 2 and 9 limits and at the 2.5 gap.
			Assert.InRange(moved, 2f - 1e-4f, 9f + 1e-4f);
			Assert.InRange(Mathf.Abs(moved - other), 0f, 2.5f + 1e-4f);
		}
		AssertNoException();
	}

	[Fact]
	public void RandomUnlock_NeverUnlocksChar0()
	{
		// Each of the twelve seeds gets a fresh session with 1000 coins, then one unlock per
		// character other than char0.
		for (int seed = 1; seed <= 12; seed++)
		{
			Start(("store_vc", 1000));
			UnityEngine.Random.InitState(seed);
			for (int i = 1; i < Scenes.CHARACTERS; i++)
			{
				PlayerPurchaseManager.Instance.UnlockRandomCharacter();
				Assert.False(IStore.IsPurchased("char0"));
				// After the i-th call, exactly i characters from char1 upward are owned.
				Assert.Equal(i, Enumerable.Range(1, Scenes.CHARACTERS - 1).Count(c => IStore.IsPurchased("char" + c)));
			}
		}
	}

	[Fact]
	public async Task RandomUnlock_WithOnlyChar0Unowned_ReturnsWithoutUnlocking()
	{
		// Every character except char0 is already owned, and 500 coins are stored.
		var prefs = Enumerable.Range(1, Scenes.CHARACTERS - 1).Select(c => ("store_char" + c, (object)1)).Append(("store_vc", (object)500)).ToArray();
		Start(prefs);
		// Runs the call on a worker task so that a call that never returns loses the 5 s race
		// instead of blocking the test.
		Task unlock = Task.Run(() => PlayerPurchaseManager.Instance.UnlockRandomCharacter());
		Assert.Same(unlock, await Task.WhenAny(unlock, Task.Delay(5000)));
		Assert.False(IStore.IsPurchased("char0"));
		// The coin total stays at 500, so nothing was charged.
		Assert.Equal(500, Coins);
		AssertNoException();
	}

	/// <summary>Frames until the callback fires; fails after 10 s.</summary>
	static float SecondsUntil(Func<int> calls)
	{
		float start = Time.time;
		// Steps at most 600 frames. If the callback never fires, the elapsed time comes back at
		// the cap and the caller's range check fails.
		for (int n = 0; n < 600 && calls() == 0; n++)
			Host.Frame();
		return Time.time - start;
	}

	[Fact]
	public void TransformService_MoveZoomAndDelay_EndAfterTheirDuration_CallbackOnce()
	{
		Reset();
		GameObject go = new GameObject("Tweened", typeof(Holder));
		int moved = 0, zoomed = 0, delayed = 0;
		// Move must reach (4, 2, 0) in 1.5 s, within 0.1 s either way.
		TransformService.Move(go.transform, new Vector3(4, 2, 0), 1.5f, done => moved++);
		Assert.InRange(SecondsUntil(() => moved), 1.4f, 1.6f);
		Assert.Equal(new Vector3(4, 2, 0), go.transform.localPosition);
		TransformService.Zoom(go.transform, new Vector3(3, 3, 1), 1f, done => zoomed++);
		Assert.InRange(SecondsUntil(() => zoomed), 0.9f, 1.1f);
		Assert.Equal(new Vector3(3, 3, 1), go.transform.localScale);
		TransformService.Delay(go.GetComponent<Holder>(), 2f, done => delayed++);
		Assert.InRange(SecondsUntil(() => delayed), 1.9f, 2.1f);
		// Three more seconds of waiting show that each callback fired exactly once.
		Host.Wait(3f);
		Assert.Equal((1, 1, 1), (moved, zoomed, delayed));
		// No TransformService component remains on the tweened object after all three finish.
		Assert.Null(go.GetComponent<TransformService>());
	}

	static SpriteRenderer Box(float x, float y, float width, float height, float scale = 1)
	{
		// The sprite is width by height before scaling; the collider tests derive bounds and
		// circle radii from the scaled size.
		SpriteRenderer sr = new GameObject("Box", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		sr.sprite = new Sprite("box", width, height);
		sr.transform.position = new Vector3(x, y, 0);
		sr.transform.localScale = new Vector3(scale, scale, 1);
		return sr;
	}

	[Fact]
	public void SpriteCollider_BoundsAndCircleRules_TouchingAndApart()
	{
		Reset();
		// a spans -1 to 1 on both axes: a 1×1 sprite scaled by 2.
		SpriteRenderer a = Box(0, 0, 1, 1, 2);
		// Bounds: edges that meet collide; a box test needs overlap.
		Assert.True(SpriteCollider.IsCollided(a, Box(2, 0, 2, 2)));
		Assert.False(SpriteCollider.IsBoxInCollision(a, Box(2, 0, 2, 2)));
		// The 2×2 box at x = 2.1 spans 1.1 to 3.1, leaving a 0.1 gap from a's right edge at 1.
		Assert.False(SpriteCollider.IsCollided(a, Box(2.1f, 0, 2, 2)));
		// Corners overlapping: boxes collide, circles of diameter 2 are 2.69 apart.
		Assert.True(SpriteCollider.IsBoxInCollision(a, Box(1.9f, 1.9f, 2, 2)));
		Assert.False(SpriteCollider.IsCircleInCollision(a, Box(1.9f, 1.9f, 2, 2)));
		// With centres 1.9 apart on one axis, the distance is below the radius sum of 2, so the
		// circles collide.
		Assert.True(SpriteCollider.IsCircleInCollision(a, Box(1.9f, 0, 2, 2)));
		// The box at y = 2.1 starts at 1.1, leaving a 0.1 gap above a.
		Assert.False(SpriteCollider.IsBoxInCollision(a, Box(0, 2.1f, 2, 2)));
		// Containment is of the second's centre, in the first's bounds.
		SpriteRenderer big = Box(0, 0, 4, 4);
		// The centre at x = 2 lies exactly on the big box's edge and still counts as contained.
		Assert.True(SpriteCollider.IsContains(big, Box(2, 0, 1, 1)));
		// Reversed, the big box's centre (0, 0) is outside the small box, which spans 1.5 to 2.5.
		Assert.False(SpriteCollider.IsContains(Box(2, 0, 1, 1), big));
		Assert.False(SpriteCollider.IsContains(big, Box(2.1f, 0, 1, 1)));
		// Full overlap: the small circle (radius 1) inside the big one (radius 2), touching inside.
		Assert.True(SpriteCollider.IsCircleOverlappedFully(big, Box(1, 0, 2, 2)));
		// At x = 1.1 the small circle's far edge reaches 2.1, past the big circle's radius 2, yet
		// the two still collide.
		Assert.False(SpriteCollider.IsCircleOverlappedFully(big, Box(1.1f, 0, 2, 2)));
		Assert.True(SpriteCollider.IsCircleInCollision(big, Box(1.1f, 0, 2, 2)));
	}

	[Fact]
	public void CMath_AngleSignFollowsCrossY_AndPercentages()
	{
		// right × forward has y = -1 in Unity's cross product, giving -90. Swapping the order
		// flips the sign, and right × up has y = 0, giving +90.
		Assert.Equal(-90f, CMath.GetAngle(Vector3.right, Vector3.forward), 3);
		Assert.Equal(90f, CMath.GetAngle(Vector3.forward, Vector3.right), 3);
		Assert.Equal(90f, CMath.GetAngle(Vector3.right, Vector3.up), 3);
		Assert.Equal(25f, CMath.GetPercentage(4f), 4);
		// 15 of 200 is 30. 50 of 7 is 3, with the 3.5 truncated.
		Assert.Equal(30, CMath.GetPercentage(200, 15));
		Assert.Equal(3, CMath.GetPercentage(7, 50));
	}

	[Fact]
	public void UniqueRandomNumber_FillsTheRangeWithoutRepeats_OffsetFormGivesEvensShiftedByTheOffset()
	{
		Reset();
		UnityEngine.Random.InitState(5);
		var plain = new List<int>();
		var even = new List<int>();
		var results = new List<int>();
		var evens = new List<int>();
		// Nine draws from a range of 9 must cover 0 to 8 once each. The offset-1 form must cover
		// the odd numbers 1 to 17.
		for (int i = 0; i < 9; i++)
		{
			results.Add(GameBehaviour.UniqueRandomNumber(9, plain));
			evens.Add(GameBehaviour.UniqueRandomNumber(9, 1, even));
		}
		Assert.Equal(Enumerable.Range(0, 9), results.OrderBy(n => n));
		Assert.Equal(Enumerable.Range(0, 9).Select(n => n * 2 + 1), evens.OrderBy(n => n));
	}

	static List<string> Swipes(float x, float y, int frames)
	{
		Reset();
		var seen = new List<string>();
		SwipeGesture.OnSwipe += (direction, rotation, playerRotation) => seen.Add(direction);
		new GameObject("Swipe", typeof(SwipeGesture));
		Host.SetPointer(true, new Vector3(100, 100, 0));
		Host.Frame();
		Host.Wait((frames - 1) / 60f);
		Host.SetPointer(false, new Vector3(100 + x, 100 + y, 0));
		Host.Frame();
		Host.Wait(0.1f);
		return seen;
	}

	[Fact]
	public void SwipeGesture_FastLongSwipes_GiveTheirDirection_SlowOrShortGiveNone()
	{
		// 120 px across and 30 px down over 3 frames reads as right, because the larger axis
		// decides.
		Assert.Equal(new[] { "right" }, Swipes(120, 30, 3));
		Assert.Equal(new[] { "left" }, Swipes(-120, -30, 3));
		Assert.Equal(new[] { "up" }, Swipes(30, 120, 3));
		Assert.Equal(new[] { "down" }, Swipes(-30, -120, 3));
		// The same distance held for 60 frames is too slow, and 15 px in one frame is too short.
		Assert.Empty(Swipes(120, 0, 60));
		Assert.Empty(Swipes(15, 0, 1));
	}

	[Fact]
	public void ObjectPool_ReusesAnInactiveObjectOfThatPrefab_ElseCreatesOne()
	{
		Reset();
		ObjectPool pool = new GameObject("Pool", typeof(ObjectPool)).GetComponent<ObjectPool>();
		GameObject coin = new GameObject("Coin");
		GameObject gem = new GameObject("Gem");
		var list = new List<GameObject>();
		// Preloads two inactive Coin copies parented under the pool.
		ObjectPool.PreloadObjects(2, coin, pool.transform, list);
		Assert.Equal(2, list.Count);
		Assert.All(list, o => Assert.True(o != coin && o.name == "Coin" && !o.activeSelf && o.transform.parent == pool.transform));
		// Object returns the first inactive coin. Activating it makes the next call return the
		// second.
		Assert.Same(list[0], pool.Object(coin, pool.transform, list));
		list[0].SetActive(true);
		Assert.Same(list[1], pool.Object(coin, pool.transform, list));
		// No inactive Gem exists yet, so a new copy is made and appended as the third entry.
		GameObject made = pool.Object(gem, pool.transform, list);
		Assert.Equal(3, list.Count);
		Assert.True(made.name == "Gem" && made != gem && list[2] == made);
		list[1].SetActive(true);
		// With both coins active, a fourth, new Coin is created.
		GameObject fresh = pool.Object(coin, pool.transform, list);
		Assert.True(fresh.name == "Coin" && !list.Take(3).Contains(fresh) && list.Count == 4);
	}

	[Fact]
	public void SharedPreference_GetBool_TrueOnlyFor1()
	{
		// Only a stored 1 reads as true. The values 0, 2 and -1 and a missing key all read as
		// false.
		Reset(("one", 1), ("zero", 0), ("two", 2), ("minus", -1));
		Assert.True(SharedPreference.GetBool("one"));
		Assert.False(SharedPreference.GetBool("zero"));
		Assert.False(SharedPreference.GetBool("two"));
		Assert.False(SharedPreference.GetBool("minus"));
		Assert.False(SharedPreference.GetBool("missing"));
		SharedPreference.SetBool("set", true);
		Assert.True(SharedPreference.GetBool("set"));
	}
}

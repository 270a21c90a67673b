/*
 * Drives the match effect, the notice stack, the ball blinker, the analytics user record and the
 * MD5 helper directly, without loading a scene. The constructor builds the prefabs from bare
 * GameObjects and registers them with the engine. Each test then makes balls under one shared
 * board object and calls a component as the board would. It advances the engine frame by frame and
 * checks which clones are active, what their texts say and where they sit.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The in-game parts, called as the game board calls them.</summary>
public class EffectTests : EngineTest
{
	/// <summary>
	/// Parent of every ball that Balls makes; the blinker tests point Blinker.ballsObject at it.
	/// </summary>
	readonly GameObject board = new GameObject("Balls");
	readonly MatchedEffect effect;
	readonly NotifManager notifs;

	public EffectTests()
	{
		// The notice manager lives on the canvas it adds notices to. Each notice prefab is a 100
		// by 30 rect with a Text child, so clones can be found by name and read through Text().
		var canvas = new GameObject("Canvas");
		notifs = canvas.AddComponent<NotifManager>();
		notifs.uiCanvas = canvas;
		notifs.prefabNotif = Prefab("Notif", g => {
			g.GetComponent<RectTransform>().rect = new Rect(0, 0, 100, 30);
			g.AddComponent<CanvasRenderer>();
			var text = new GameObject("Text");
			text.AddComponent<Text>();
			text.AddComponent<CanvasRenderer>();
			text.transform.SetParent(g.transform, false);
			g.AddComponent<FadeOutNotif>();
		});
		effect = new GameObject("Effect").AddComponent<MatchedEffect>();
		effect.stars = Prefab("Stars", g => { });
		effect.prefabWowEmoji = Prefab("Emoji", g => {
			g.AddComponent<tk2dSprite>();
			g.AddComponent<Rigidbody2D>();
			g.AddComponent<Collider2D>();
			g.AddComponent<wowEmoji>();
		});
		// Runs one 0.02-second frame, so the components built here have had a frame before any
		// test calls them.
		Engine.Frame(0.02f);
	}

	/// <summary>
	/// Builds the object through the callback before registering it, so every clone gets the
	/// finished parts; clones are named with "(Clone)" appended, which is what Active looks for.
	/// </summary>
	static GameObject Prefab(string name, System.Action<GameObject> build)
	{
		var g = new GameObject(name);
		build(g);
		Engine.Prefab(g);
		return g;
	}

	/// <summary>
	/// Ball i gets sprite i, colour i and local position (i, 2, 0), so balls from one call never
	/// share a place. With at most three balls no sprite starts at 11, the blink sprite.
	/// </summary>
	List<BaseBall> Balls(int count)
	{
		var balls = new List<BaseBall>();
		for (int i = 0; i < count; i++) {
			var g = new GameObject("Ball");
			g.AddComponent<tk2dSprite>().spriteId = i;
			g.transform.SetParent(board.transform, false);
			g.transform.localPosition = new Vector3(i, 2, 0);
			BaseBall ball = g.AddComponent<BaseBall>();
			ball.Color = i;
			balls.Add(ball);
		}
		return balls;
	}

	static string Text(GameObject notice) { return notice.GetComponentInChildren<Text>().text; }

	[Fact]
	public void MatchPopsBallsThrowsEmojiAndStacksNotices()
	{
		List<BaseBall> balls = Balls(3);
		effect.Matched(new ShotInfo { score = 12345, wallBounces = 1, ballsMatched = 3, ballsDropped = 6 }, balls);

		// Matched 3 and dropped 6 throw one emoji per ball. Each emoji lies on some ball's x and y
		// and avoids sprites 3 and 17.
		List<GameObject> emoji = Active("Emoji(Clone)");
		Assert.Equal(3, emoji.Count);
		Assert.All(emoji, e => Assert.DoesNotContain(e.GetComponent<tk2dSprite>().spriteId, new[] { 3, 17 }));
		Assert.All(emoji, e => Assert.Contains(balls, b => b.transform.position.x == e.transform.position.x && b.transform.position.y == e.transform.position.y));
		List<GameObject> notices = Active("Notif(Clone)");
		Assert.Equal(new[] { "12,345", "Bounce shot +10" }, notices.Select(Text));
		// The newest notice sits below the score notice: 31 units is the 30-unit notice height
		// plus one.
		Assert.Equal(notices[1].transform.position.y + 31, notices[0].transform.position.y);
		Assert.Single(Active("Stars(Clone)"));

		// One frame after the match every ball is destroyed; Unity's overloaded == makes a
		// destroyed component equal null.
		Engine.Frame(0.02f);
		Assert.All(balls, b => Assert.True(b == null));
		Run(4);
		Assert.Empty(Active("Emoji(Clone)"));
		Assert.Empty(Active("Notif(Clone)"));

		// The next match takes the same emoji back out of the pool.
		effect.Matched(new ShotInfo { score = 10, ballsMatched = 2, ballsDropped = 4 }, Balls(2));
		Assert.Equal(2, Active("Emoji(Clone)").Count);
		// Only two emoji are active, yet three clones exist in all, so the pool hands back old
		// emoji rather than cloning new ones.
		Assert.Equal(3, Engine.objects.Count(g => g.name == "Emoji(Clone)"));
		AssertNoException();
	}

	[Fact]
	public void ShotWithoutExtraDroppedBallsThrowsNoEmoji()
	{
		// With 4 dropped against 3 matched no emoji is thrown, and only the score notice appears.
		effect.Matched(new ShotInfo { score = 300, ballsMatched = 3, ballsDropped = 4 }, Balls(3));
		Assert.Empty(Active("Emoji(Clone)"));
		Assert.Equal(new[] { "300" }, Active("Notif(Clone)").Select(Text));
	}

	[Fact]
	public void FadedNoticeIsDestroyedUnlessReused()
	{
		GameNotif gone = new GameNotif { message = "gone" };
		GameNotif kept = new GameNotif { message = "kept" };
		notifs.AddNotif(gone);
		notifs.AddNotif(kept);
		FadeOutNotif keeper = kept.screenObj.GetComponent<FadeOutNotif>();
		// A notice that is not destroyed on fade must stay active and leave its fade state.
		keeper.destoryOnFade = false;
		Run(2);
		Assert.True(gone.screenObj == null);
		Assert.False(keeper.inFade);
		Assert.Equal(new[] { "kept" }, Active("Notif(Clone)").Select(Text));

		// The destroyed notice is passed over when the next one bumps the others up.
		float keptY = kept.screenObj.transform.position.y;
		notifs.AddNotif(new GameNotif { message = "next" });
		// AddNotif moves the surviving notice up by one notice step of 31 and skips the destroyed
		// one without throwing.
		Assert.Equal(keptY + 31, kept.screenObj.transform.position.y);
		AssertNoException();
	}

	[Fact]
	public void BlinkerShowsSprite11ThenTheBallsOwnColour()
	{
		List<BaseBall> balls = Balls(3);
		new GameObject("Blinker").AddComponent<Blinker>().ballsObject = board;
		BaseBall blinked = null;
		// Blinks come at random times, so the loop waits up to 3000 frames (60 seconds) for sprite
		// 11 to appear on some ball.
		for (int i = 0; i < 3000 && blinked == null; i++) {
			Engine.Frame(0.02f);
			blinked = balls.FirstOrDefault(b => b.GetComponent<tk2dSprite>().spriteId == 11);
		}
		Assert.NotNull(blinked);
		// After 0.52 seconds the blinked ball shows the sprite that matches its colour again.
		Run(0.52f);
		Assert.Equal(blinked.Color, blinked.GetComponent<tk2dSprite>().spriteId);
	}

	[Fact]
	public void StoppedBlinkerAndEmptyBoardDoNothing()
	{
		List<BaseBall> balls = Balls(2);
		Blinker stopped = new GameObject("Blinker").AddComponent<Blinker>();
		stopped.ballsObject = board;
		stopped.runBlink = false;
		// The second blinker watches an object with no balls and must not throw.
		new GameObject("Blinker").AddComponent<Blinker>().ballsObject = new GameObject("NoBalls");
		Run(30);
		Assert.All(balls, b => Assert.NotEqual(11, b.GetComponent<tk2dSprite>().spriteId));
		AssertNoException();
	}

	[Fact]
	public void NewUserQueuesEachValueUnderItsServerFieldName()
	{
		// Of the eleven values passed, nine reach the queue and Birth_year is not among them.
		// Gender is stored as its initial character.
		new GA_User().NewUser(GA_User.Gender.Female, 0, 12, "ios-1", null, "android", "phone", "linux", "1.0", "sdk-1", "ad-1");
		var item = Assert.Single(GA_Queue.Items);
		Assert.Equal(GA_Submit.CategoryType.GA_User, item.Key);
		Dictionary<GA_ServerFieldTypes.FieldType, string> field = GA_ServerFieldTypes.Fields;
		Assert.Equal('F', item.Value[field[GA_ServerFieldTypes.FieldType.Gender]]);
		Assert.Equal("12", item.Value[field[GA_ServerFieldTypes.FieldType.Friend_Count]]);
		Assert.Equal("1.0", item.Value[field[GA_ServerFieldTypes.FieldType.OsVersion]]);
		Assert.Equal("ad-1", item.Value[field[GA_ServerFieldTypes.FieldType.AndroidAdID]]);
		Assert.False(item.Value.ContainsKey(field[GA_ServerFieldTypes.FieldType.Birth_year]));
		Assert.Equal(9, item.Value.Count);
	}

	[Fact]
	public void NewUserWithNoValueWarnsAndQueuesNothing()
	{
		// A call with no usable value queues nothing and logs a warning that starts with "Warning:
		// GA: No data".
		new GA_User().NewUser(GA_User.Gender.Unknown, null, null);
		Assert.Empty(GA_Queue.Items);
		Assert.Contains(Engine.log, l => l.StartsWith("Warning: GA: No data"));
	}

	[Fact]
	public void Md5SumGivesLowercaseHexWithLeadingZeros()
	{
		// The expected digest is lowercase, and every byte is two hex digits even when its value
		// is below 16.
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Wrapper.Md5Sum("abc"));
	}
}

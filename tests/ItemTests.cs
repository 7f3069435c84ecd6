/*
 * Runs the level's interactive objects in short scenarios. Each test calls LoadLevel with a
 * callback that places objects under the current level's transform. It then runs frames and sends
 * trigger and collision messages directly to those objects, checking the HUD score text, health,
 * destroyed objects and ApplicationData flags. The test's locals are assigned inside the callback,
 * so they are null until LoadLevel has built the scene. Run is called between messages so that
 * delayed work such as destroys and timers has happened before each assert.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ItemTests : GameTest
{
	/// <summary>
	/// Looked up by name on every use, so it always returns the Player of the scene loaded by the
	/// current test.
	/// </summary>
	static GameObject player { get { return GameObject.Find("Player"); } }
	/// <summary>
	/// Sets the tag only when one is given and reuses an existing BoxCollider2D before adding one.
	/// The default of trigger true suits pickups; passing false gives a solid body, which the tests
	/// use for held keys, enemies and collision targets. Returns the collider so it can go straight
	/// into SendMessage.
	/// </summary>
	static Collider2D Box(GameObject g, string tag = null, bool trigger = true)
	{
		if (tag != null) g.tag = tag;
		BoxCollider2D c = g.GetComponent<BoxCollider2D>() ?? g.AddComponent<BoxCollider2D>();
		c.isTrigger = trigger;
		return c;
	}
	/// <summary>
	/// The position is set after parenting, so it is a world position whatever the parent's own
	/// position is.
	/// </summary>
	static GameObject Thing(string name, Transform parent, Vector3 at, params Type[] types)
	{
		GameObject g = MakeSprite(name, 1, 1, parent, types);
		g.transform.position = at;
		return g;
	}
	/// <summary>
	/// Builds a 1x1 sprite with the given scripts and passes it to StandIn.MakePrefab; the result
	/// is assigned to scripts' template fields.
	/// </summary>
	static GameObject Prefab(string name, params Type[] types) { return StandIn.MakePrefab(MakeSprite(name, 1, 1, null, types)); }
	/// <summary>
	/// One entry per direct child of the table, in child order, with null for a child without Can;
	/// the tests rely on that order for Take(5) and Last.
	/// </summary>
	static Can[] Cans(GameObject table) { return table.transform.Cast<Transform>().Select(t => t.GetComponent<Can>()).ToArray(); }
	/// <summary>Presses the action button; with an item, the player's hand touches it on that frame.</summary>
	static void Action(Collider2D item = null)
	{
		// Fire1 is held through one frame before the hand contact is sent, so the press is already
		// down when ObjectCheckAction sees the item. The release then runs another frame, so two
		// calls in a row are two separate presses: pick up, then throw.
		Input.SetButton("Fire1", true);
		Run(0.02f);
		if (item != null) player.transform.Find("ObjectCheckAction").SendMessage("OnTriggerStay2D", item);
		Input.SetButton("Fire1", false);
		Run(0.02f);
	}
	/// <summary>
	/// Text of the form "collected/target", such as "2/5" after a two-point item in a level with
	/// five win items.
	/// </summary>
	static string Hud { get { return GameObject.Find("TextSuccessIndicator").GetComponent<Text>().text; } }

	[Fact]
	public void PickupsAndPowerUps()
	{
		GameObject point = null, health = null, bubble = null, chilli = null, juggle = null, bomb = null, enemy = null, enemy2 = null;
		// Five win items make the HUD target 5, so the point item's itemPoint of 2 shows as "2/5".
		LoadLevel("Level1_1", 5, level =>
		{
			point = Thing("ItemPoint", level, new Vector3(1, 0, 0), typeof(ItemPoint));
			point.GetComponent<ItemPoint>().itemPoint = 2;
			health = Thing("ItemHealth", level, Vector3.zero, typeof(ItemHealth));
			bubble = Thing("ItemBubble", level, Vector3.zero, typeof(ItemBubble));
			chilli = Thing("ItemChilli", level, Vector3.zero, typeof(ItemChilli));
			juggle = Thing("ItemJuggling", level, Vector3.zero, typeof(ItemJuggling));
			GameObject ring = Prefab("Juggling", typeof(Juggling));
			Box(Thing("Ball", ring.transform, Vector3.right, typeof(JugglingBall)));
			// Passed to MakePrefab again once its Ball child is attached; later exactly one
			// JugglingBall is expected.
			StandIn.MakePrefab(ring);
			juggle.GetComponent<ItemJuggling>().juggling = ring;
			enemy = Thing("Enemy", level, new Vector3(5, 0, 0), typeof(Rigidbody2D), typeof(EnemyHealth));
			enemy2 = Thing("Enemy2", level, new Vector3(8, 0, 0), typeof(Rigidbody2D), typeof(EnemyHealth));
			// Giving enemy2 a fullHealth of 2 is what lets it survive below, while enemy keeps the
			// default and is expected to be destroyed.
			enemy2.GetComponent<EnemyHealth>().fullHealth = 2;
			Box(enemy, "Enemy", false); Box(enemy2, "Enemy", false);
			// At x -4.5 the bomb is half a unit from the player at -5. It is tagged CanHold and
			// solid, so Action can pick it up.
			bomb = Thing("BombItem", level, new Vector3(-4.5f, 0, 0), typeof(Rigidbody2D), typeof(BombItem));
			Box(bomb, "CanHold", false);
			bomb.GetComponent<BombItem>().starBomb = Prefab("StarBomb", typeof(StarBombChild));
		});
		Run(1);
		Collider2D body = player.GetComponent<Collider2D>();
		// The player's body collider enters the point item; 0.2 s later the item is gone and its 2
		// points are counted.
		point.SendMessage("OnTriggerEnter2D", body);
		Run(0.2f);
		Assert.Equal("2/5", Hud);
		Assert.False(point);

		PlayerHealth hp = player.GetComponent<PlayerHealth>();
		// One point of damage first gives the health item something to restore; 3 is the health
		// expected after both.
		hp.AddDamage(1, enemy);
		health.SendMessage("OnTriggerStay2D", body);
		Run(0.2f);
		Assert.Equal(3, hp.currentHealth);
		Assert.False(health);

		// Bubble and chilli are taken on the same frame. Afterwards strongMode must be on, both
		// items destroyed and a particleBubbleSmall clone parented to the player.
		bubble.SendMessage("OnTriggerStay2D", body);
		chilli.SendMessage("OnTriggerStay2D", body);
		Run(0.2f);
		Assert.True(hp.GetStatus("strongMode"));
		Assert.False(bubble); Assert.False(chilli);
		Assert.NotNull(player.transform.Find("particleBubbleSmall(Clone)"));

		juggle.SendMessage("OnTriggerStay2D", body);
		Run(0.2f);
		JugglingBall ball = All<JugglingBall>().Single();
		// The ball hits enemy2 before enemy. The asserts expect enemy destroyed, enemy2 alive, the
		// ball gone and no Juggling left.
		ball.SendMessage("OnTriggerEnter2D", enemy2.GetComponent<Collider2D>());
		ball.SendMessage("OnTriggerEnter2D", enemy.GetComponent<Collider2D>());
		Run(0.2f);
		Assert.False(enemy); Assert.True(enemy2); Assert.False(ball);
		Assert.Empty(All<Juggling>());

		// The first Action with the bomb touched parents it to ObjectCheckAction. The second, with
		// no contact, detaches it and gives it a positive y velocity.
		Action(bomb.GetComponent<Collider2D>());
		Assert.Same(player.transform.Find("ObjectCheckAction"), bomb.transform.parent);
		Action();
		Assert.NotSame(player.transform.Find("ObjectCheckAction"), bomb.transform.parent);
		Assert.True(bomb.GetComponent<Rigidbody2D>().velocity.y > 0);
		// The thrown bomb striking enemy2 must leave it at 1 health, destroy the bomb and leave
		// exactly one StarBombChild.
		bomb.SendMessage("OnCollisionEnter2D", new Collision2D(enemy2.GetComponent<Collider2D>()));
		Run(0.2f);
		Assert.Equal(1, enemy2.GetComponent<EnemyHealth>().GetCurrentHealth());
		Assert.False(bomb);
		Assert.Single(All<StarBombChild>());
	}

	[Fact]
	public void GoalObjectsScore()
	{
		GameObject lockObj = null, key = null, balloon = null, dart = null, table = null, ball = null, card1 = null, card2 = null;
		// Ten win items make the target 10. The lock and the balloon give 1 point each, the can
		// table 1, and the two cards 2 more.
		LoadLevel("Level1_1", 10, level =>
		{
			lockObj = Thing("KeyLock", level, new Vector3(3, 0, 0), typeof(KeyLock));
			lockObj.GetComponent<KeyLock>().keyName = "Key";
			lockObj.GetComponent<KeyLock>().itemPoint = 1;
			key = Thing("Key", level, new Vector3(-4.5f, 0, 0), typeof(Rigidbody2D));
			Box(key, "CanHold", false);
			balloon = Thing("Balloon", level, new Vector3(0, 3, 0), typeof(Rigidbody2D), typeof(Balloon));
			dart = Thing("Dart", level, new Vector3(0, 2, 0), typeof(Rigidbody2D), typeof(Dart));
			Box(dart, null, false);
			Box(Thing("Tip", dart.transform, new Vector3(0, 2.5f, 0)));
			table = Thing("CanTable", level, new Vector3(6, 0, 0), typeof(CanTable));
			ball = Thing("BaseBall", level, new Vector3(4, 1, 0), typeof(Rigidbody2D));
			Box(ball, "CanHold", false);
			// Six cans share one position under the table; the table only counts once every one of
			// them has been hit, tipped and touched.
			for (int i = 0; i < 6; i++) Thing("Can" + i, table.transform, new Vector3(6, 1, 0), typeof(Rigidbody2D), typeof(Can));
			card1 = Thing("Card1", level, new Vector3(-3, 0, 0), typeof(Card));
			card2 = Thing("Card2", level, new Vector3(-4, 0, 0), typeof(Card));
			card2.GetComponent<Card>().cardOrder = 2;
			// Each card gets a trigger box and a "Back" sprite child.
			foreach (GameObject c in new[] { card1, card2 }) { Box(c); MakeSprite("Back", 1, 1, c.transform); }
		});
		Run(3.5f);
		Action(key.GetComponent<Collider2D>());
		Assert.Same(player.transform.Find("ObjectCheckAction"), key.transform.parent);
		lockObj.SendMessage("OnTriggerEnter2D", key.GetComponent<Collider2D>());
		// The balloon is popped by the trigger on the dart's "Tip" child, not by the dart's own
		// solid box.
		balloon.SendMessage("OnTriggerEnter2D", dart.transform.Find("Tip").GetComponent<Collider2D>());
		foreach (Can can in Cans(table).Take(5))
		{
			can.SendMessage("OnCollisionEnter2D", new Collision2D(ball.GetComponent<Collider2D>()));
			// Tipped 90 degrees before the player touches it. The first five cans alone leave the
			// table in place and the score at 2.
			can.transform.rotation = Quaternion.Euler(0, 0, 90);
			can.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
		}
		Run(1.5f);
		Assert.Equal("2/10", Hud);
		Assert.False(lockObj); Assert.False(key); Assert.False(balloon); Assert.False(dart); Assert.True(table);
		Can last = Cans(table).Last();
		// The last can is tipped the other way, -90 degrees, and still completes the table. That
		// raises the score to 3 and removes both the table and the ball.
		last.transform.rotation = Quaternion.Euler(0, 0, -90);
		last.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
		Run(1.5f);
		Assert.Equal("3/10", Hud);
		Assert.False(table); Assert.False(ball);

		PlayerHealth hp = player.GetComponent<PlayerHealth>();
		Collider2D body = player.GetComponent<Collider2D>();
		// Touching card2 before card1 is out of order: health is expected to drop to 2 and the
		// card stays.
		card2.SendMessage("OnTriggerEnter2D", body);
		Run(0.2f);
		Assert.Equal(2, hp.currentHealth);
		Assert.True(card2);
		card1.SendMessage("OnTriggerEnter2D", body);
		Run(2);
		// In order, card2 now scores. Both cards give 2 points, "5/10", and health stays at 2.
		card2.SendMessage("OnTriggerEnter2D", body);
		Run(0.2f);
		Assert.Equal("5/10", Hud);
		Assert.False(card1); Assert.False(card2);
		Assert.Equal(2, hp.currentHealth);
	}

	[Fact]
	public void GoalKeysFromTheGroundOrAMirroredSide()
	{
		GameObject doll = null, toy = null, checker = null, ticket = null, tank = null, ball = null, card = null, dart = null;
		LoadLevel("Level1_1", 10, level =>
		{
			doll = Thing("Doll", level, new Vector3(2, 0, 0), typeof(Doll));
			doll.GetComponent<Doll>().keyName = "Toy";
			doll.GetComponent<Doll>().itemPoint = 1;
			GameObject gift = Prefab("Gift");
			foreach (string f in new[] { "giveItem1", "giveItem2", "giveItem3", "giveItem4", "giveItem5", "giveItem6", "giveItem7" })
				typeof(Doll).GetField(f).SetValue(doll.GetComponent<Doll>(), gift);
			toy = Thing("Toy", null, new Vector3(1, 0, 0), typeof(Rigidbody2D));
			Box(toy, "CanHold", false);
			// The checker has a PolygonCollider2D and a "Lock" child; receiving its keyForUnlock
			// is expected to destroy the ticket and leave the checker with no children.
			checker = Thing("Checker", level, new Vector3(6, 0, 0), typeof(PolygonCollider2D), typeof(EnemyTicketChecker));
			Make("Lock", checker.transform);
			ticket = Thing("Ticket", null, new Vector3(5, 0, 0), typeof(Rigidbody2D));
			Box(ticket, "CanHold", false);
			checker.GetComponent<EnemyTicketChecker>().keyForUnlock = ticket;
			tank = Thing("DunkTank", level, new Vector3(-2, 0, 0));
			// A negative x scale mirrors the tank; the ball at -1.5 sits to the right of its
			// target at -2.
			tank.transform.localScale = new Vector3(-1, 1, 1);
			Thing("DunkTarget", tank.transform, new Vector3(-2, 0, 0), typeof(DunkTankTarget)).GetComponent<DunkTankTarget>().KeyName = "Ball";
			ball = Thing("Ball", level, new Vector3(-1.5f, 0, 0), typeof(Rigidbody2D));
			Box(ball, "CanHold", false);
			card = Thing("TargetCard", level, new Vector3(-6, 0, 0));
			// The card is mirrored the same way, with the dart at -5.5 to the right of the target
			// at -6.
			card.transform.localScale = new Vector3(-1, 1, 1);
			Thing("Target", card.transform, new Vector3(-6, 0, 0), typeof(Target)).GetComponent<Target>().KeyName = "Dart";
			dart = Thing("Dart", level, new Vector3(-5.5f, 0, 0), typeof(Rigidbody2D));
			Box(dart, "CanHold", false);
		});
		Run(1);
		// A key lying free at the scene's root is taken as well as a held one.
		doll.SendMessage("OnTriggerEnter2D", toy.GetComponent<Collider2D>());
		checker.SendMessage("OnTriggerEnter2D", ticket.GetComponent<Collider2D>());
		// A target under a mirrored sprite faces right, so a key from its right counts.
		tank.transform.Find("DunkTarget").SendMessage("OnCollisionEnter2D", new Collision2D(ball.GetComponent<Collider2D>()));
		card.transform.Find("Target").SendMessage("OnCollisionEnter2D", new Collision2D(dart.GetComponent<Collider2D>()));
		Run(1);
		Assert.Equal("3/10", Hud);
		Assert.False(toy);
		// Every giveItem field holds the same prefab, so whichever one the doll gives, its clone
		// is named "Gift(Clone)"; exactly one is expected.
		Assert.Single(All<Transform>(), t => t.name == "Gift(Clone)");
		Assert.False(ticket);
		Assert.Equal(0, checker.transform.childCount);
		Assert.False(ball); Assert.False(tank.activeSelf);
		Assert.False(dart); Assert.False(card);
	}

	/// <summary>A ticket booth group: checker (with its lock child), booth ticket and electric box.</summary>
	static GameObject Booth(Transform level, float x, TicketChecker.modes mode)
	{
		// Each ride gets its own group so that Deliver can find the booth ticket by path from the
		// checker's parent.
		Transform group = Make("Ride" + mode, level).transform;
		GameObject checker = Thing("TicketChecker", group, new Vector3(x, 0, 0), typeof(TicketChecker));
		Box(checker);
		checker.GetComponent<TicketChecker>().workFor = mode;
		Thing("Lock", checker.transform, new Vector3(x, 0, 0));
		Transform booth = Make("BoothTicket", group).transform;
		Thing("SoldOut", booth, new Vector3(x + 3, 0, 0));
		// randomTicketPos is off so the ticket keeps the position set here, two units right of and
		// one above the checker.
		Thing("Ticket", booth, new Vector3(x + 2, 1, 0), typeof(Rigidbody2D), typeof(Ticket)).GetComponent<Ticket>().randomTicketPos = false;
		// The ElectricBox animator starts disabled, so a delivered ticket can be seen switching it
		// on.
		Make("ElectricBox", group, typeof(Animator)).GetComponent<Animator>().enabled = false;
		return checker;
	}
	static void Deliver(GameObject checker)
	{
		// The ticket gets a solid box before being sent, so the same collider object is what the
		// checker receives.
		GameObject ticket = checker.transform.parent.Find("BoothTicket/Ticket").gameObject;
		checker.SendMessage("OnTriggerStay2D", Box(ticket, null, false));
	}

	[Fact]
	public void TicketsOpenRides()
	{
		GameObject sky = null, invisible = null, haunted = null, platform = null, lift = null, door = null, block = null;
		LoadLevel("Level1_1", 3, level =>
		{
			sky = Booth(level, 0, TicketChecker.modes.SkyLift);
			invisible = Booth(level, 6, TicketChecker.modes.InvisibleBlock);
			haunted = Booth(level, -6, TicketChecker.modes.HauntedHouse);
			Thing("InvisibleBlockBaseLight", level, Vector3.zero).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
			platform = Thing("Platform", level, new Vector3(0, -3, 0), typeof(PlatformHVMovement));
			lift = Thing("Lift", level, new Vector3(0, -6, 0), typeof(PlatformHVMovement));
			lift.GetComponent<PlatformHVMovement>().stopOnInvisible = false;
			block = Thing("InvisibleBlock", level, new Vector3(6, -3, 0), typeof(InvisibleBlock));
			door = Thing("DoorHauntedHouse", level, new Vector3(-8, 0, 0), typeof(Animator), typeof(AudioSource), typeof(PolygonCollider2D), typeof(Door));
			Make("DoorKey", door.transform);
			Make("Enter", door.transform);
		});
		// The platform is made visible first. It must stay at (0, -3) for a second while
		// isSkyLiftEnable is still false.
		platform.SendMessage("OnBecameVisible");
		Run(1);
		Assert.Equal(new Vector3(0, -3, 0), platform.transform.position);
		Assert.False(ApplicationData.isSkyLiftEnable);
		// Bumping the haunted house door before its ride is opened must leave the collider solid.
		door.SendMessage("OnCollisionEnter2D", new Collision2D(player.GetComponent<Collider2D>()));
		Assert.False(door.GetComponent<PolygonCollider2D>().isTrigger);
		Deliver(sky);
		Deliver(invisible);
		Deliver(haunted);
		// Four seconds after all three deliveries, both flags are set and the base light's alpha
		// is 1. Each booth has lost its ticket and lock and has its electric box animator on, and
		// the platform has moved.
		Run(4);
		Assert.True(ApplicationData.isSkyLiftEnable);
		Assert.True(ApplicationData.isInvisibleBlockEnable);
		Assert.Equal(1f, GameObject.Find("InvisibleBlockBaseLight").GetComponent<SpriteRenderer>().color.a);
		foreach (GameObject checker in new[] { sky, invisible, haunted })
		{
			Assert.Null(checker.transform.parent.Find("BoothTicket/Ticket"));
			Assert.Equal(0, checker.transform.childCount);
			Assert.True(checker.transform.parent.Find("ElectricBox").GetComponent<Animator>().enabled);
		}
		Assert.NotEqual(new Vector3(0, -3, 0), platform.transform.position);

		// Once opened, the door hides its DoorKey child. A bump turns the collider into a trigger
		// and sets toOpenDoor, and leaving for 1.1 s reverses both.
		Assert.False(door.transform.Find("DoorKey").gameObject.activeSelf);
		door.SendMessage("OnCollisionEnter2D", new Collision2D(player.GetComponent<Collider2D>()));
		Assert.True(door.GetComponent<PolygonCollider2D>().isTrigger);
		Assert.True(door.GetComponent<Animator>().GetBool("toOpenDoor"));
		door.SendMessage("OnTriggerExit2D", player.GetComponent<Collider2D>());
		Run(1.1f);
		Assert.False(door.GetComponent<PolygonCollider2D>().isTrigger);
		Assert.False(door.GetComponent<Animator>().GetBool("toOpenDoor"));

		// A lift that runs off screen too, given its ticket within 5 s of the start, outlives the stops it queued before.
		Vector3 at = lift.transform.position;
		Run(0.1f);
		Assert.NotEqual(at, lift.transform.position);

		// The flags go off, as a level's start sets them, and on again: the rides start again.
		ApplicationData.isSkyLiftEnable = false;
		ApplicationData.isInvisibleBlockEnable = false;
		// Twelve seconds with both flags off leave the platform stopped and the block hidden, with
		// alpha 0.
		Run(12);
		Vector3 stopped = platform.transform.position;
		Assert.Equal(0f, block.GetComponent<SpriteRenderer>().color.a);
		// Turning the flags back on must move the platform and show the block again within 1.5 s.
		ApplicationData.isSkyLiftEnable = true;
		ApplicationData.isInvisibleBlockEnable = true;
		Run(1.5f);
		Assert.NotEqual(stopped, platform.transform.position);
		Assert.Equal(1f, block.GetComponent<SpriteRenderer>().color.a);
		// Off and on again within 5 s: the block drops the stops it queued meanwhile and keeps its cycle.
		ApplicationData.isInvisibleBlockEnable = false;
		Run(2);
		ApplicationData.isInvisibleBlockEnable = true;
		Run(10);
		Assert.Equal(1f, block.GetComponent<SpriteRenderer>().color.a);
		// Stopped mid-cycle off screen and back in view before that cycle ends: one cycle runs, hidden half the time.
		block.SendMessage("OnBecameInvisible");
		Run(7.5f);
		block.SendMessage("OnBecameVisible");
		int hidden = 0;
		// 300 frames of 0.02 s cover 6 s. Counting 120 to 180 frames with alpha at or below 0
		// means the block was hidden for 40 to 60 percent of them.
		for (int i = 0; i < 300; i++) { Run(0.02f); if (block.GetComponent<SpriteRenderer>().color.a <= 0) hidden++; }
		Assert.InRange(hidden, 120, 180);
	}

	[Fact]
	public void PlatformsAndProps()
	{
		GameObject box = null, board = null, rope = null, tree = null, ladder = null, star = null;
		LoadLevel("Level1_1", 3, level =>
		{
			box = Thing("CrackBox", level, new Vector3(0, 3, 0), typeof(CrackBox));
			box.GetComponent<CrackBox>().giveItem = Prefab("Gift", typeof(ItemHealth));
			Box(box, null, false);
			board = Thing("Board", level, new Vector3(4, 0, 0), typeof(CountDestroy));
			Box(board, null, false);
			rope = Thing("Rope", level, new Vector3(8, 0, 0), typeof(PlatformRope));
			Box(rope, null, false);
			tree = Thing("Tree", level, new Vector3(12, 0, 0), typeof(PolygonCollider2D), typeof(TreeMy));
			ladder = Thing("Ladder", level, new Vector3(-8, 0, 0), typeof(Ladder));
			// After 0.1 s the star's colour becomes yellow with its alpha of 0.5 kept, and after a
			// further 0.2 s it is white again.
			star = Thing("Star", level, Vector3.zero);
			star.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
			star.AddComponent<Flash>();
			Box(ladder);
		});
		Run(0.1f);
		SpriteRenderer shine = star.GetComponent<SpriteRenderer>();
		Assert.Equal(new Color(1, 1, 0, 0.5f), shine.color);
		Run(0.2f);
		Assert.Equal(new Color(1, 1, 1, 0.5f), shine.color);
		Collision2D landing = new Collision2D(player.GetComponent<Collider2D>());
		Rigidbody2D body = player.GetComponent<Rigidbody2D>();
		// Landing on the crack box must bounce the player with a y velocity of exactly 4.
		box.SendMessage("OnCollisionEnter2D", landing);
		Assert.Equal(4, body.velocity.y);
		Run(0.7f);
		Collider2D feet = player.transform.Find("ObjectCheckAttack").GetComponent<Collider2D>();
		body.velocity = new Vector2(0, 1);
		// The ObjectCheckAttack collider rising at y 1 leaves the box whole. Falling at -5 breaks
		// it, sends the player back up and drops one ItemHealth from giveItem.
		box.SendMessage("OnTriggerEnter2D", feet);
		Assert.True(box);
		body.velocity = new Vector2(0, -5);
		box.SendMessage("OnTriggerEnter2D", feet);
		Run(0.2f);
		Assert.False(box);
		Assert.True(body.velocity.y > 0);
		Assert.Single(All<ItemHealth>());

		body.velocity = Vector2.zero;
		// Three landings 0.5 s apart: the collider is present before each one, removed after the
		// third, and the board is destroyed a second later.
		for (int i = 0; i < 3; i++)
		{
			Assert.NotNull(board.GetComponent<Collider2D>());
			board.SendMessage("OnCollisionEnter2D", landing);
			Run(0.5f);
		}
		Assert.Null(board.GetComponent<Collider2D>());
		Run(1);
		Assert.False(board);

		Collider2D ropeBox = rope.GetComponent<Collider2D>();
		rope.SendMessage("OnCollisionStay2D", landing);
		Run(0.2f);
		// After 0.2 s on the rope its collider offset sags to between -walkOnRopeLenght and -0.05.
		// It is below -50 after 0.5 s and back at 0 after 0.8 s.
		Assert.InRange(ropeBox.offset.y, -ApplicationData.walkOnRopeLenght, -0.05f);
		Run(0.3f);
		Assert.True(ropeBox.offset.y < -50);
		Run(0.3f);
		Assert.Equal(0, ropeBox.offset.y);

		Collider2D branch = tree.GetComponent<Collider2D>();
		tree.SendMessage("OnCollisionStay2D", landing);
		Run(0.1f);
		tree.SendMessage("OnCollisionExit2D", landing);
		Run(0.1f);
		// Stay, exit, then stay again; after 0.25 s the branch must still sag into the same range.
		tree.SendMessage("OnCollisionStay2D", landing);
		Run(0.25f);
		Assert.InRange(branch.offset.y, -ApplicationData.walkOnRopeLenght, -0.05f);

		// A CanPull stone inside the ladder's trigger turns the ladder solid, and its leaving
		// turns it back into a trigger.
		GameObject block = Box(Thing("Stone", null, new Vector3(-8, 0, 0)), "CanPull").gameObject;
		ladder.SendMessage("OnTriggerEnter2D", block.GetComponent<Collider2D>());
		Assert.False(ladder.GetComponent<BoxCollider2D>().isTrigger);
		ladder.SendMessage("OnTriggerExit2D", block.GetComponent<Collider2D>());
		Assert.True(ladder.GetComponent<BoxCollider2D>().isTrigger);
	}

	[Fact]
	public void BinocularsScope()
	{
		GameObject zone = null, scope = null;
		LoadLevel("Level1_1", 3, level =>
		{
			// The camera is assigned to PlayerControl inside the callback, before the level's
			// first frame runs.
			GameObject.Find("Player").GetComponent<PlayerControl>().mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
			zone = Thing("Binoculars", level, new Vector3(-5, 0, 0), typeof(Binoculars));
			Box(zone);
			scope = Make("CanvasScope", typeof(RectTransform));
			scope.SetActive(false);
			zone.GetComponent<Binoculars>().canvasScope = scope;
			zone.GetComponent<Binoculars>().focus = Prefab("Focus", typeof(Focus));
			zone.GetComponent<Binoculars>().textCaution = GameObject.Find("CanvasHUD").transform.Find("TextCaution").gameObject;
		});
		Run(1);
		Camera camera = GameObject.Find("Main Camera").GetComponent<Camera>();
		Collider2D body = player.GetComponent<Collider2D>();
		Vector3 at = player.transform.position;
		// The zone receives a trigger-stay both while Fire1 is held and after release, so each
		// call is one full press.
		Action press = () =>
		{
			Input.SetButton("Fire1", true);
			Run(0.1f);
			zone.SendMessage("OnTriggerStay2D", body);
			Input.SetButton("Fire1", false);
			Run(0.1f);
			zone.SendMessage("OnTriggerStay2D", body);
		};
		// The first press shows the scope, sets isScope and spawns three Focus objects.
		press();
		Assert.True(scope.activeSelf);
		Assert.True(ApplicationData.isScope);
		Assert.Equal(3, All<Focus>().Length);
		// While scoping, horizontal input pans the camera right at cameraSizeForScope zoom, the
		// player stays put and canMove is off.
		Input.SetAxis("Horizontal", 1);
		Vector3 view = camera.transform.position;
		Run(0.5f);
		Assert.Equal(ApplicationData.cameraSizeForScope, camera.orthographicSize);
		Assert.True(camera.transform.position.x > view.x);
		Assert.Equal(at, player.transform.position);
		Assert.False(player.GetComponent<PlayerControl>().GetStatus("canMove"));
		Input.SetAxis("Horizontal", 0);

		// A second press undoes all of it and hands CameraFollow back to the player.
		press();
		Run(0.1f);
		Assert.False(scope.activeSelf);
		Assert.False(ApplicationData.isScope);
		Assert.Empty(All<Focus>());
		Assert.True(player.GetComponent<PlayerControl>().GetStatus("canMove"));
		Assert.Same(player, camera.GetComponent<CameraFollow>().target);
	}

	[Fact]
	public void WarpPipes()
	{
		GameObject a = null, b = null;
		LoadLevel("Level1_1", 3, level =>
		{
			a = Thing("XA", level, new Vector3(-3, 0, 0), typeof(Rigidbody2D), typeof(WarpTube));
			b = Thing("XB", level, new Vector3(10, 4, 0), typeof(Rigidbody2D), typeof(WarpTube));
			foreach (GameObject pipe in new[] { a, b })
			{
				// Each pipe has a WarpPoint trigger one unit above it, plus a PipeWheel child.
				Box(Thing("WarpPoint", pipe.transform, pipe.transform.position + Vector3.up, typeof(AudioSource), typeof(WarpPoint)));
				Make("PipeWheel", pipe.transform);
			}
		});
		Run(1);
		Collider2D body = player.GetComponent<Collider2D>();
		// Entering A's warp point puts the player at B's position, moving upward, and leaves B
		// unrotated.
		a.transform.Find("WarpPoint").SendMessage("OnTriggerStay2D", body);
		Run(0.1f);
		Assert.Equal(b.transform.position, player.transform.position);
		Assert.True(player.GetComponent<Rigidbody2D>().velocity.y > 0);
		Assert.Equal(Quaternion.identity, b.transform.rotation);
		// Entering B straight after arriving must not send the player back; two seconds later the
		// same contact warps to A.
		b.transform.Find("WarpPoint").SendMessage("OnTriggerStay2D", body);
		Run(0.1f);
		Assert.Equal(b.transform.position, player.transform.position);
		Run(2);
		b.transform.Find("WarpPoint").SendMessage("OnTriggerStay2D", body);
		Run(0.1f);
		Assert.Equal(a.transform.position, player.transform.position);
	}
}

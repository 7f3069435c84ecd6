/*
 * Tests the player's controller, sensors and health in the default level. Ground and platform
 * contact is simulated by sending OnTriggerEnter2D, OnTriggerStay2D and OnTriggerExit2D straight
 * to the named sensor children of Player. Hits are simulated by sending OnCollisionEnter2D with a
 * Collision2D built around a collider, so no physics contact is needed. Input is faked with
 * SetAxis and SetButton. JumpFrom sets a vertical speed, presses Jump and returns the speed
 * afterwards, which shows whether a jump was allowed.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : GameTest
{
	static GameObject Player { get { return GameObject.Find("Player"); } }
	static Rigidbody2D Body { get { return Player.GetComponent<Rigidbody2D>(); } }
	static PlayerControl Control { get { return Player.GetComponent<PlayerControl>(); } }
	/// <summary>
	/// Transform.Find on the player; a missing sensor fails here with a null reference.
	/// </summary>
	static GameObject Sensor(string name) { return Player.transform.Find(name).gameObject; }

	/// <summary>
	/// Makes a 1×1 sprite with the given tag at (x, 0) and returns its BoxCollider2D, adding one if
	/// the listed types did not include it.
	/// </summary>
	static Collider2D Thing(string name, string tag, float x, params System.Type[] types)
	{
		GameObject g = MakeSprite(name, 1, 1, null, types);
		g.tag = tag;
		g.transform.position = new Vector3(x, 0, 0);
		return g.GetComponent<BoxCollider2D>() ?? g.AddComponent<BoxCollider2D>();
	}

	/// <summary>
	/// Holds the button for one frame and releases it for one, so the input code sees a single
	/// press and its release.
	/// </summary>
	static void Press(string button)
	{
		Input.SetButton(button, true);
		Run(StandIn.FrameTime);
		Input.SetButton(button, false);
		Run(StandIn.FrameTime);
	}

	/// <summary>
	/// A positive result after starting at vy means a jump happened; a result equal to vy means it
	/// was refused.
	/// </summary>
	static float JumpFrom(float vy)
	{
		Body.velocity = new Vector2(0, vy);
		Press("Jump");
		return Body.velocity.y;
	}

	[Fact]
	public void MovementJumpsDropsThroughFliesAndPicksTheCharacter()
	{
		LoadLevel();
		Run(0.1f);
		Collider2D ground = Thing("Ground", "Untagged", -5);
		// Grounding is simulated by telling the ground sensor that it entered a collider.
		Sensor("ObjectCheckGrounded").SendMessage("OnTriggerEnter2D", ground);
		Input.SetAxis("Horizontal", -1);
		Run(0.3f);
		Assert.True(Body.velocity.x < 0);
		Assert.False(Control.facingRight);
		Input.SetAxis("Horizontal", 1);
		Run(0.3f);
		Assert.True(Body.velocity.x > 0);
		Assert.True(Control.facingRight);
		Input.SetAxis("Horizontal", 0);

		// On the ground a jump works. After leaving the ground, one air jump from a fall of −1
		// works, and a second is refused, returning −1 unchanged.
		Assert.True(JumpFrom(0) > 0);
		Sensor("ObjectCheckGrounded").SendMessage("OnTriggerExit2D", ground);
		Assert.True(JumpFrom(-1) > 0);
		Assert.Equal(-1, JumpFrom(-1));

		// A jump-through platform on its own layer. Standing on it moves it to Temp; holding down
		// and pressing Jump puts it back on PlatformJumpThrough.
		Collider2D bridge = Thing("Bridge", "PlatformJumpThrough", -5);
		bridge.gameObject.layer = LayerMask.NameToLayer("PlatformJumpThrough");
		GameObject feet = Sensor("ObjectCheckGroundedJumpThrough");
		Body.velocity = Vector2.zero;
		feet.SendMessage("OnTriggerEnter2D", bridge);
		Sensor("ObjectCheckGrounded").SendMessage("OnTriggerEnter2D", bridge);
		feet.SendMessage("OnTriggerStay2D", bridge);
		Assert.Equal("Temp", LayerMask.LayerToName(bridge.gameObject.layer));
		Input.SetAxis("Vertical", -1);
		Run(0.1f);
		Press("Jump");
		feet.SendMessage("OnTriggerStay2D", bridge);
		Assert.Equal("PlatformJumpThrough", LayerMask.LayerToName(bridge.gameObject.layer));
		Input.SetAxis("Vertical", 0);
		Sensor("ObjectCheckGrounded").SendMessage("OnTriggerExit2D", bridge);
		Run(0.1f);
		// MakeFly allows repeated air jumps.
		Control.MakeFly();
		Assert.True(JumpFrom(-1) > 0);
		Assert.True(JumpFrom(-1) > 0);

		// Character 2 is expected to move stones, have a move speed of 176, and use animator layer
		// 2 instead of layer 0.
		PlayerPrefs.SetInt("PlayerModelSelect", 2);
		LoadLevel();
		Assert.Equal(2, ApplicationData.playerModelSelect);
		Assert.True(ApplicationData.isMoveStoneAble);
		Assert.Equal(176, Control.moveSpeed, 3);
		Assert.Equal(1, Player.GetComponent<Animator>().GetLayerWeight(2));
		Assert.Equal(0, Player.GetComponent<Animator>().GetLayerWeight(0));
	}

	[Fact]
	public void LandingRestoresTheDoubleJumpPlatformsTurnPassableAndFlyingEnds()
	{
		LoadLevel();
		Run(0.1f);
		GameObject sole = Sensor("ObjectCheckGrounded"), feet = Sensor("ObjectCheckGroundedJumpThrough");
		Collider2D bridge = Thing("Bridge", "PlatformJumpThrough", -5);
		bridge.gameObject.layer = LayerMask.NameToLayer("PlatformJumpThrough");
		// While rising at vy 10, entering the platform keeps it passable; once falling at −3 and
		// grounded, it moves to Temp.
		Body.velocity = new Vector2(0, 10);
		feet.SendMessage("OnTriggerEnter2D", bridge);
		Assert.Equal("PlatformJumpThrough", LayerMask.LayerToName(bridge.gameObject.layer));
		Body.velocity = new Vector2(0, -3);
		feet.SendMessage("OnTriggerStay2D", bridge);
		sole.SendMessage("OnTriggerEnter2D", bridge);
		Assert.Equal("Temp", LayerMask.LayerToName(bridge.gameObject.layer));
		// Repeated twice to show that each landing restores the single air jump.
		for (int i = 0; i < 2; i++)
		{
			Body.velocity = Vector2.zero;
			sole.SendMessage("OnTriggerStay2D", bridge);
			Run(0.1f);
			Assert.True(JumpFrom(0) > 0);
			sole.SendMessage("OnTriggerExit2D", bridge);
			feet.SendMessage("OnTriggerExit2D", bridge);
			Assert.True(JumpFrom(-1) > 0);
			Assert.Equal(-1, JumpFrom(-1));
		}
		// 0.2 s after leaving it, the platform is back on its passable layer.
		Run(0.2f);
		Assert.Equal("PlatformJumpThrough", LayerMask.LayerToName(bridge.gameObject.layer));

		Control.MakeFly();
		// After 14 s of flying, air jumps still work; 3 s later they are refused, so flying ends
		// in between.
		Run(14);
		Assert.True(JumpFrom(-1) > 0);
		Run(3);
		Assert.Equal(-1, JumpFrom(-1));
		// The Umbrella's PlayerFloat limits a −10 fall to −1 within one frame.
		Make("Umbrella", Player.transform, typeof(PlayerFloat));
		Run(0.1f);
		Body.velocity = new Vector2(0, -10);
		Run(StandIn.FrameTime);
		Assert.Equal(-1, Body.velocity.y);
	}

	[Fact]
	public void ActionHoldsThrowsAndPullsStonesOnlyAsCharacterTwo()
	{
		// A CanHold box just left of the player is picked up when Fire1 is held while the action
		// sensor touches it. It is then parented to that sensor and keeps its gap to the player as
		// the player moves.
		LoadLevel(more: l => Thing("Box", "CanHold", -4.5f, typeof(Rigidbody2D)));
		Run(0.1f);
		Collider2D box = GameObject.Find("Box").GetComponent<Collider2D>();
		GameObject hand = Sensor("ObjectCheckAction");
		Input.SetButton("Fire1", true);
		Run(StandIn.FrameTime);
		hand.SendMessage("OnTriggerStay2D", box);
		Input.SetButton("Fire1", false);
		Run(StandIn.FrameTime);
		Assert.Equal(hand.transform, box.transform.parent);
		float gap = box.transform.position.x - Player.transform.position.x;
		Player.transform.position += new Vector3(2, 0, 0);
		Run(0.1f);
		Assert.Equal(gap, box.transform.position.x - Player.transform.position.x, 3);
		// A second press throws the box: it is unparented, no longer kinematic, and moving right.
		Press("Fire1");
		Assert.Null(box.transform.parent);
		Assert.True(box.GetComponent<Rigidbody2D>().velocity.x > 0);
		Assert.False(box.GetComponent<Rigidbody2D>().isKinematic);
		// The fastest character running left throws no harder than to the right.
		PlayerPrefs.SetInt("PlayerModelSelect", 3);
		LoadLevel(more: l => Thing("Box", "CanHold", -5.5f, typeof(Rigidbody2D)));
		Run(0.1f);
		box = GameObject.Find("Box").GetComponent<Collider2D>();
		Sensor("ObjectCheckGrounded").SendMessage("OnTriggerEnter2D", Thing("Ground", "Untagged", -5));
		Input.SetButton("Fire1", true);
		Run(StandIn.FrameTime);
		Sensor("ObjectCheckAction").SendMessage("OnTriggerStay2D", box);
		Input.SetButton("Fire1", false);
		Input.SetAxis("Horizontal", -1);
		Run(0.3f);
		Press("Fire1");
		Input.SetAxis("Horizontal", 0);
		// The expected x speed is −5 × 180 × FrameTime, checked to three places.
		Assert.Equal(-5 * 180 * StandIn.FrameTime, box.GetComponent<Rigidbody2D>().velocity.x, 3);

		// Only character 2 gets a DistanceJoint2D from the stone to the player's body; releasing
		// Fire1 removes it.
		foreach (int character in new[] { 1, 2 })
		{
			PlayerPrefs.SetInt("PlayerModelSelect", character);
			LoadLevel(more: l => Thing("Stone", "Stone", -4.2f, typeof(Rigidbody2D)));
			Run(0.1f);
			Collider2D stone = GameObject.Find("Stone").GetComponent<Collider2D>();
			Input.SetButton("Fire1", true);
			Run(StandIn.FrameTime);
			Sensor("ObjectCheckAction").SendMessage("OnTriggerStay2D", stone);
			DistanceJoint2D joint = stone.GetComponent<DistanceJoint2D>();
			Assert.Equal(character == 2, joint != null);
			if (joint != null) Assert.Equal(Body, joint.connectedBody);
			Input.SetButton("Fire1", false);
			Run(0.1f);
			Assert.Null(stone.GetComponent<DistanceJoint2D>());
		}
	}

	[Fact]
	public void EnemiesCostHeartsWithASafeTimeUntilDeath()
	{
		// The heart cheat gives five hearts instead of three.
		PlayerPrefs.SetInt("isCheat10Heart", 1);
		Text board = null;
		LoadLevel(more: l => board = GameObject.Find("TextOnBoard").GetComponent<Text>());
		Run(1);
		PlayerHealth health = Player.GetComponent<PlayerHealth>();
		Assert.Equal(5, health.currentHealth);
		Collider2D enemy = Thing("Enemy", "Enemy", -6);
		// Two hits 0.1 s apart cost only one heart because of the safe time after a hit; the
		// knockback velocity is (3, 5).
		Player.SendMessage("OnCollisionEnter2D", new Collision2D(enemy));
		Run(0.1f);
		Player.SendMessage("OnCollisionEnter2D", new Collision2D(enemy));
		Run(0.1f);
		Assert.Equal(4, health.currentHealth);
		Assert.Equal(new Vector2(3, 5), Body.velocity);
		// The lost fifth heart is drawn at half alpha. AddHealth(3) caps health at 5 and draws the
		// heart fully opaque again.
		RawImage heart5 = GameObject.Find("ImageHeart5").GetComponent<RawImage>();
		Assert.Equal(0.5f, heart5.color.a);
		health.AddHealth(3);
		Assert.Equal(5, health.currentHealth);
		Assert.Equal(1f, heart5.color.a);
		// Each cycle waits 2 s for the safe time to end, then hits twice, 1 s apart. Only one
		// heart goes per cycle, down to 0.
		for (int i = 4; i >= 0; i--)
		{
			Run(2);
			Player.SendMessage("OnCollisionEnter2D", new Collision2D(enemy));
			Run(1);
			Player.SendMessage("OnCollisionEnter2D", new Collision2D(enemy));
			Run(0.1f);
			Assert.Equal(i, health.currentHealth);
		}
		// At zero health the board reads TRY AGAIN.
		Run(2);
		Assert.Equal("TRY AGAIN", board.text);
	}
}

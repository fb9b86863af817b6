// What a script or the editor calls: RDGlobal's colour helpers, the two swap tools, Player, BlackSet,
// BlackEnemy and RILabel (through SendMessage) and the iOSBridge placeholders, on small objects a caller makes,
// loaded as a scene.
using System;
using UnityEngine;
using Xunit;

public class ScriptTests : GameTest
{
	[Fact]
	public void RDGlobal_Color_DarkenLight_and_Random_scale_unclamped_with_alpha_1()
	{
		var c = new Color(0.8f, 0.25f, 0.5f, 0.3f);
		// Each channel is multiplied by the amount with no clamping (0.8 × 2 = 1.6), and alpha
		// always becomes 1.
		Assert.Equal(new Color(1.6f, 0.5f, 1f, 1f), RDGlobal.Color_DarkenLight(c, 2));
		Assert.Equal(new Color(0.4f, 0.125f, 0.25f, 1f), RDGlobal.Color_Random(c, 0.5f));
	}

	[Fact]
	public void RDGlobal_Color_Alpha_takes_alpha_out_of_255()
	{
		// 128 becomes 128/255 ≈ 0.502 alpha; the colour channels are kept.
		Assert.Equal(new Color(0.8f, 0.25f, 0.5f, 128 / 255f), RDGlobal.Color_Alpha(new Color(0.8f, 0.25f, 0.5f, 1f), 128));
	}

	[Theory]
	[InlineData(200, 2f, 255)]
	[InlineData(100, 0.5f, 50)]
	[InlineData(100, -1f, 0)]
	public void RDGlobal_Color32_DarkenLight_clamps_to_a_byte(int channel, float amount, int expected)
	{
		// The Color32 form clamps each channel to a byte: 200 × 2 = 400 gives 255, 100 × -1 gives
		// 0, and alpha becomes 255 whatever it was.
		byte v = (byte)channel;
		Color32 r = RDGlobal.Color_DarkenLight(new Color32(v, v, v, 9), amount);
		Assert.Equal(new[] { expected, expected, expected, 255 }, new int[] { r.r, r.g, r.b, r.a });
	}

	/// <summary>
	/// Both tools keep the replaced object's name and local position; BlackDotEditor's copy has
	/// scale 1, and RingEditor's copy takes the prefab's scale of 3, not the old 2.
	/// </summary>
	[Theory]
	[InlineData(typeof(BlackDotEditor), 1f)]
	[InlineData(typeof(RingEditor), 3f)]
	public void Editor_isDo_swaps_the_object_for_a_copy_of_updatedRing(Type editor, float scale)
	{
		GameObject holder = null, ring = null;
		Host.Load(() =>
		{
			holder = new GameObject("Holder");
			var prefab = new GameObject("UpdatedRing");
			prefab.transform.localScale = Vector3.one * 3;
			new GameObject("Dot").transform.SetParent(prefab.transform, false);
			ring = new GameObject("Ring");
			ring.transform.SetParent(holder.transform, false);
			ring.transform.localPosition = new Vector3(5, 6, 0);
			ring.transform.localScale = Vector3.one * 2;
			// dynamic lets one body set updatedRing and isDo on either editor type.
			dynamic tool = ring.AddComponent(editor);
			tool.updatedRing = prefab;
			tool.isDo = true;
		});
		Host.Frame();
		// Unity's overloaded equality reports a destroyed object as null, so this shows the
		// original was destroyed.
		Assert.True(ring == null);
		Transform copy = holder.transform.GetChild(0);
		Assert.Equal("Ring", copy.name);
		Assert.Equal(new Vector3(5, 6, 0), copy.localPosition);
		Assert.Equal(Vector3.one * scale, copy.localScale);
		Assert.Equal("Dot", copy.GetChild(0).name);
	}

	[Fact]
	public void Player_ResetPlayer_restores_pose_and_trail_and_passes_a_BlackDot_trigger()
	{
		Player player = null;
		Host.Load(() =>
		{
			player = new GameObject("Player").AddComponent<Player>();
			player.transform.localPosition = new Vector3(10, 20, 0);
			// Player and dot share a radius and are moved to the same point, and the Rigidbody
			// lets Unity raise trigger events between them.
			player.gameObject.AddComponent<SphereCollider>().radius = 6;
			player.gameObject.AddComponent<Rigidbody>();
			player.RenderSprite = new GameObject("RenderSprite");
			player.RenderSprite.SetActive(false);
			player.playerTrail = player.gameObject.AddComponent<TrailRenderer>();
			player.playerTrail.time = 0;
			var dot = new GameObject("BlackDot");
			dot.AddComponent<SphereCollider>().radius = 6;
			dot.AddComponent<BlackDot>();
			dot.transform.localPosition = new Vector3(50, 0, 0);
		});
		GameObject go = player.gameObject;
		go.transform.localPosition = new Vector3(50, 0, 0);
		Player.levelTimer = 3;
		Host.Frame();
		player.ResetPlayer();
		Assert.Equal(new Vector3(10, 20, 0), go.transform.localPosition);
		// Reset puts the player back at its start position, turned 45 degrees about z.
		Assert.Equal(45f, go.transform.localEulerAngles.z, 3);
		Assert.True(player.RenderSprite.activeSelf);
		Assert.Equal(0f, Player.levelTimer);
		Host.Run(0.15f);
		// The trail stays at 0 for over 0.15 s after reset and is back at 1.5 by 0.25 s, so old
		// trail points are not drawn across the jump.
		Assert.Equal(0f, player.playerTrail.time);
		Host.Run(0.1f);
		Assert.Equal(1.5f, player.playerTrail.time);
	}

	[Fact]
	public void BlackSet_finds_its_dots_and_ResetBlackSet_rearms_the_trigger_wall()
	{
		BlackSet blackSet = null;
		Host.Load(() =>
		{
			blackSet = new GameObject("BlackSet").AddComponent<BlackSet>();
			var center = new GameObject("Center");
			center.transform.SetParent(blackSet.transform, false);
			for (int i = 0; i < 2; i++)
			{
				var d = new GameObject("Dot" + i);
				d.transform.SetParent(center.transform, false);
				d.AddComponent<BlackDot>();
			}
			blackSet.TriggerWall = new GameObject("TriggerWall");
			blackSet.TriggerWall.SetActive(false);
		});
		// ResetBlackSet gathers the dots under Center, two here, and reactivates the trigger wall.
		blackSet.ResetBlackSet();
		Assert.True(blackSet.TriggerWall.activeSelf);
		Assert.Equal(2, blackSet.blackdots.Length);
	}

	[Fact]
	public void BlackEnemy_Randomize_hides_squashes_or_places_the_obstacle()
	{
		GameObject go = null;
		Host.Load(() =>
		{
			go = new GameObject("BlackEnemy");
			go.transform.localPosition = new Vector3(0, 100, 0);
			go.AddComponent<UISprite>();
			go.AddComponent<TweenScale>().enabled = false;
			go.AddComponent<BlackEnemy>();
		});
		var sprite = go.GetComponent<UISprite>();
		var squash = go.GetComponent<TweenScale>();
		int hidden = 0, squashed = 0;
		// Each Randomize either hides the sprite with width 0 or places it with width 259 to 299,
		// height 40 to 160 and tilt 45 to 59 degrees, sometimes with a squash.
		for (int i = 0; i < 30; i++)
		{
			go.SendMessage("Randomize");
			if (sprite.width == 0) { hidden++; continue; }
			if (squash.enabled) { squashed++; Assert.InRange(squash.to.y, 0.7f, 0.85f); }
			Assert.InRange(sprite.width, 259, 299);
			Assert.InRange(go.transform.localPosition.y, 40f, 160f);
			Assert.InRange(go.transform.localEulerAngles.z, 44.99f, 59.01f);
		}
		// Over 30 random draws, hidden and squashed results must each appear at least once and not
		// every time.
		Assert.InRange(hidden, 1, 29);
		Assert.InRange(squashed, 1, 29);
	}

	/// <summary>
	/// Factors 1 and 2 scale by 2 and 4 and lower the font from 25 to 12 and 6, while factor 3
	/// keeps scale 1 with font 16; the tween is scaled to match.
	/// </summary>
	[Theory]
	[InlineData(0, 1f, 25)]
	[InlineData(1, 2f, 12)]
	[InlineData(2, 4f, 6)]
	[InlineData(3, 1f, 16)]
	public void RILabel_ChangeResolution_scales_label_and_tween(int factor, float scale, int fontSize)
	{
		GameObject go = null;
		Host.Load(() =>
		{
			go = new GameObject("Label");
			go.AddComponent<UILabel>();
			var t = go.AddComponent<TweenScale>();
			t.enabled = false;
			t.to = Vector3.one * 1.5f;
			go.AddComponent<RILabel>();
		});
		var label = go.GetComponent<UILabel>();
		var tween = go.GetComponent<TweenScale>();
		go.SendMessage("ChangeResolution", factor);
		Assert.Equal(Vector3.one * scale, go.transform.localScale);
		Assert.Equal(fontSize, label.fontSize);
		Assert.Equal(Vector3.one * (1.5f * scale), tween.to);
		Assert.Equal(Vector3.one * scale, tween.from);
	}

	[Fact]
	public void iOSBridge_placeholders_give_no_platform_result()
	{
		Host.Load(() => new GameObject("iOSBridge").AddComponent<iOSBridge>());
		Host.Frame();
		iOSBridge.BuyRemoveadSuccess();
		iOSBridge.ShowPushPlatform();
		// In the test host both strings come back empty and the bundle check is false.
		Assert.Equal("", iOSBridge.GetLanguage() + iOSBridge.HelloWorldString());
		Assert.False(iOSBridge.CheckBundle("com.example.app"));
	}
}

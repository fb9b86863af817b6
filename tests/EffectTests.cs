// Particles and background decoration: debris bursts, ripple, twinkles, shooting star, sprite animation,
// mesh colour, ellipse path, gradient presets and the following camera with its parallax layers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EffectTests : GameTest
{
	static ParticleForce[] Debris(ParticleForce.ParticleType type)
	{
		return UI.effects.ngui_Collison_Effect.GetComponentsInChildren<ParticleForce>().Where(p => p.particleType == type).ToArray();
	}

	static T Of<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

	/// <summary>
	/// Compares only red, green and blue by copying want's alpha into got, since the debris tweens
	/// change alpha.
	/// </summary>
	static void Rgb(Color want, Color got)
	{
		Assert.Equal(want, new Color(got.r, got.g, got.b, want.a));
	}

	void Round()
	{
		BootToMenu();
		PlayerControll._instance.StartGame();
		Host.Frame();
	}

	[Fact]
	public void Collision_bursts_the_debris_pulls_it_back_and_restart_resets_it()
	{
		// Character 1 is selected so the debris tint can be checked against
		// Characters_cls.char_color[1].
		Characters_cls.currentSelected = 1;
		Round();
		RoundElement.currentStuckElement = ElementManager._instance.TriIN[0];
		GameLogic._instance.GameOver();
		Host.Frame();
		ParticleForce[] normal = Debris(ParticleForce.ParticleType.Normal);
		// A game over bursts 8 normal pieces: at least one is moving, each is tinted and fading,
		// and widths are 2 to 9.
		Assert.Equal(8, normal.Length);
		Assert.Contains(normal, p => p.GetComponent<Rigidbody>().velocity != Vector3.zero);
		foreach (ParticleForce p in normal)
		{
			Assert.True(p.GetComponent<TweenAlpha>().enabled && p.GetComponent<TweenScale>().enabled);
			Rgb(Characters_cls.char_color[1], p.GetComponent<UISprite>().color);
			Assert.InRange(p.GetComponent<UISprite>().width, 2, 9);
		}
		TweenScale checker = Debris(ParticleForce.ParticleType.Checker)[0].GetComponent<TweenScale>();
		Assert.False(checker.enabled);
		// After 0.8 s the burst reverses: the checker tween starts from scale 18, and each piece
		// tweens back to zero with its velocity cleared.
		Host.Run(0.8f);
		Assert.True(ParticleForce.isReverseCollision);
		Assert.True(checker.enabled);
		Assert.Equal(new Vector3(18, 18, 18), checker.from);
		foreach (ParticleForce p in normal)
		{
			Assert.True(p.GetComponent<TweenPosition>().enabled);
			Assert.Equal(Vector3.zero, p.GetComponent<TweenPosition>().to);
			Assert.Equal(Vector3.zero, p.GetComponent<Rigidbody>().velocity);
		}
		// Restarting stops every debris tween, including the checker.
		GameLogic._instance.RestartGame();
		Assert.All(normal, p => Assert.False(p.GetComponent<TweenPosition>().enabled || p.GetComponent<TweenAlpha>().enabled));
		Assert.False(checker.enabled);
	}

	[Fact]
	public void Bonus_collision_bursts_small_white_debris()
	{
		Characters_cls.currentSelected = 1;
		Round();
		// A bonus collision uses white pieces 1 to 4 wide, against 2 to 9 for a game over.
		GameLogic._instance.PlayCollisonEffect();
		foreach (ParticleForce p in Debris(ParticleForce.ParticleType.Normal))
		{
			Rgb(Color.white, p.GetComponent<UISprite>().color);
			Assert.InRange(p.GetComponent<UISprite>().width, 1, 4);
			Assert.True(p.GetComponent<TweenScale>().enabled);
		}
		Assert.Contains(Debris(ParticleForce.ParticleType.Normal), p => p.GetComponent<Rigidbody>().velocity != Vector3.zero);
	}

	[Fact]
	public void Ripple_plays_when_the_effect_wakes()
	{
		Boot();
		ParticleForce ripple = Debris(ParticleForce.ParticleType.Ripple)[0];
		Assert.True(ripple.GetComponent<TweenScale>().enabled);
		Assert.Equal(0.45f, ripple.GetComponent<TweenAlpha>().duration);
	}

	[Fact]
	public void Decoration_animates_by_itself()
	{
		BootToMenu();
		var names = new HashSet<string>();
		// Sixty frames are enough for the sprite animation to show all three frames.
		for (int n = 0; n < 60; n++)
		{
			Host.Frame();
			names.Add(Of<UISprite>("autoNgui").spriteName);
		}
		Assert.Equal(new[] { "frame0", "frame1", "frame2" }, names.OrderBy(s => s));
		foreach (var (name, from, lo) in new[] { ("Big", 0.55f, 0.5f), ("Small", 0.25f, 0.4f) })
		{
			Transform t = GameObject.Find(name).transform;
			Assert.Equal(from, t.GetComponent<TweenAlpha>().from);
			Assert.InRange(t.localScale.x, lo, lo + 0.1f);
			// Big and Small twinkles start at different alphas and scales and sit within ±333
			// vertically.
			Assert.InRange(t.localPosition.y, -333f, 333f);
		}
		TweenPosition fire = Of<TweenPosition>("FireStar");
		Assert.Equal(0.35f, fire.duration);
		Assert.InRange(fire.from.y, 166f, 500f);
		Assert.InRange(fire.to.y, -104f, -60f);
		Assert.Equal(Enumerable.Repeat(Color.white, 4), Of<MeshFilter>("vertUpdate").mesh.colors);
		float a = Time.frameCount / 60f;
		Vector3 pos = GameObject.Find("RoundPath").transform.localPosition;
		// RoundPath moves on an ellipse with radii 5 and 10 centred on (0, 1), at angle frameCount
		// / 60; for example, at angle 0 it is at (5, 1).
		Assert.Equal(5 * Math.Cos(a), pos.x, 2);
		Assert.Equal(1 + 10 * Math.Sin(a), pos.y, 2);
	}

	[Theory]
	[InlineData(0, 0x7D239BFFu, 0x256FD3FFu)]
	[InlineData(3, 0x904AC8FFu, 0xCC48D6FFu)]
	[InlineData(11, 0xFC354CFFu, 0x0ABFBCFFu)]
	[InlineData(15, 0xCD216BFFu, 0x242227FFu)]
	[InlineData(101, 0x00000000u, 0xFF6AA7FFu)]
	[InlineData(50, 0x000000FFu, 0xFFFFFFFFu)]
	[InlineData(255, 0x000000FFu, 0xFFFFFFFFu)]
	public void Gradient_preset_follows_the_red_channel(int red, uint c1, uint c2)
	{
		BootToMenu();
		var g = UI.mainMenu.bg_Gradient[0].GetComponent<Gradient_UI_Texture>();
		g.color = new Color(red / 255f, red / 255f, red / 255f); // grey; 255 is white, as the default's end
		Host.Frame();
		// Unpacks 0xRRGGBBAA into a Color32, red taken from the highest byte.
		Func<uint, Color32> c = v => new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
		// The two top corners take the second colour and the two bottom ones the first.
		Assert.Equal(new[] { c(c2), c(c2), c(c1), c(c1) }, g.cols.ToArray());
	}

	[Fact]
	public void Camera_follows_the_character_and_scrolls_the_parallax()
	{
		Round();
		// The tap after 0.3 s sets the character moving, so the camera has moved more than one
		// unit by the end.
		Host.Run(0.3f);
		Host.Tap();
		Host.Run(1);
		float y = Object.FindObjectOfType<CamFollow>().PrevY;
		Assert.True(Math.Abs(y) > 1);
		// The layers move at -5 times the camera y, wrapped into [0, 720). C# % keeps the
		// dividend's sign, so the second modulo is needed: y = 2 gives -10 % 720 = -10, then +720
		// = 710, and 710 % 720 = 710.
		float want = ((-5 * y) % 720 + 720) % 720;
		Assert.Equal(want, UI._3d.set2.transform.localPosition.y, 1);
		Assert.Equal(want, UI._3d.Par_set2.transform.localPosition.y, 1);
	}
}

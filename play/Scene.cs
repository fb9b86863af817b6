// The game's scene, built in code: the engine's scene file is not written, so this does the editor's part -
// it makes the objects, adds the game's components and fills in the fields the scripts read. All art is
// blank placeholders. Load it with Host.Load(Scene.Build).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scene
{
	/// <summary>
	/// Each of the four pooled shapes gets this many elements, indexed 0 to 5, so the pools hold 24
	/// elements in all beside the two single stars.
	/// </summary>
	public const int PoolSize = 6;

	/// <summary>
	/// Later steps read what earlier ones made: the camera follow needs the ring's CharacterParent,
	/// BuildManager needs the camera and the ring, and Characters_cls reuses the ring's character
	/// array.
	/// </summary>
	public static void Build()
	{
		// The singletons GameData.Awake reaches wake before it, so GameData is made last.
		Make<CustomHeyZap>("CustomHeyZap");
		Make<Custom_Sharing>("Custom_Sharing");
		Make<CustomLocalization>("CustomLocalization");
		// Both sources are set before Fill, which leaves non-null fields alone, so Fill creates
		// only the thirteen effect clips.
		var audio = Make<AudioManager>("AudioManager");
		audio.musicSource = audio.gameObject.AddComponent<AudioSource>();
		audio.effectsSource = audio.gameObject.AddComponent<AudioSource>();
		// 44100 samples at 44100 Hz on one channel make a one-second clip, which DealyStart loops.
		audio.musicSource.clip = AudioClip.Create("music", 44100, 1, 44100, false);
		Fill(audio, audio.transform);

		Camera cam = Make<Camera>("Main Camera");
		cam.gameObject.AddComponent<ScreenShot>();
		cam.transform.localPosition = new Vector3(0, 0, -10);

		PlayerControll ring = BuildRing();
		var follow = cam.gameObject.AddComponent<CamFollow>();
		follow.Player = ring.CharacterParent.transform;
		follow.YFollow = true;

		BuildElements();
		BuildManager(cam, ring);

		Make<GameLogic>("GameLogic");
		var characters = Make<Characters_cls>("Characters_cls");
		// This is set before Fill so the in-game list stays the ring's own array. Fill then adds
		// unlockBadge and characterWindow as children, and the window starts hidden.
		characters.characters_InGame = ring.characters;
		Fill(characters, characters.transform);
		characters.characterWindow.SetActive(false);

		var promo = Make<CustomCrossPromo>("CustomCrossPromo");
		GameObject promoWindow = Child(promo.transform, "CrossPromoWindow");
		promo.croospromoTweenAlpha = Tween<TweenAlpha>(promoWindow);
		promo.promoTexture = promoWindow.AddComponent<UITexture>();
		promoWindow.SetActive(false);

		var climax = Make<Climax>("Climax");
		climax.ts = Tween<TweenScale>(climax.gameObject);

		BuildDecoration();
		Make<GameData>("GameData");
	}

	/// <summary>The ring holder at the origin turns; the characters ride on it, inner side first.</summary>
	static PlayerControll BuildRing()
	{
		var ring = Make<PlayerControll>("Ring");
		ring.CharacterParent = Child(ring.transform, "CharacterParent", new Vector3(0, 120, 0));
		// There is one character for each price entry, so char_price.Length (4) sets how many
		// characters the ring carries.
		ring.characters = new BlackDot[Characters_cls.char_price.Length];
		for (int i = 0; i < ring.characters.Length; i++)
		{
			// Every dot sits at the same spot, 2 below CharacterParent (which is 120 above the
			// ring's centre), turned 180 degrees about z. Only the one at
			// Characters_cls.currentSelected starts active.
			GameObject dot = Child(ring.CharacterParent.transform, "BlackDot" + i, new Vector3(0, -2, 0));
			dot.transform.localRotation = Quaternion.Euler(0, 0, -180);
			dot.AddComponent<UISprite>().flip = UIBasicSprite.Flip.Horizontally;
			Sphere(dot, 6);
			dot.AddComponent<Rigidbody>();
			var bd = dot.AddComponent<BlackDot>();
			bd.LegParent = Child(dot.transform, "LegParent");
			bd.Leg1Tween = Tween<TweenRotation>(Child(bd.LegParent.transform, "Leg1"));
			bd.Leg2Tween = Tween<TweenRotation>(Child(bd.LegParent.transform, "Leg2"));
			// Leg1 ends where Leg2 starts, at 30 degrees about z. With PingPong both swing back
			// and forth, but neither plays until it is enabled.
			bd.Leg1Tween.to = bd.Leg2Tween.from = new Vector3(0, 0, 30);
			bd.Leg1Tween.style = bd.Leg2Tween.style = UITweener.Style.PingPong;
			dot.SetActive(i == Characters_cls.currentSelected);
			ring.characters[i] = bd;
		}
		// The panel, its alpha tween, the shield and the bonus trail all hang under
		// CharacterParent, so they move with it. The shield and trail start hidden, and the motion
		// blur starts disabled.
		ring.characterPanel = Child(ring.CharacterParent.transform, "CharacterPanel").AddComponent<UIPanel>();
		ring.charcterTweenAlpha = Tween<TweenAlpha>(ring.characterPanel.gameObject);
		ring.shield = Child(ring.CharacterParent.transform, "Shield").AddComponent<UISprite>();
		ring.shield.gameObject.SetActive(false);
		ring.playerMotion = ring.gameObject.AddComponent<MotionBlur>();
		ring.playerMotion.enabled = false;
		ring.bonusTrailParticle = Child(ring.CharacterParent.transform, "BonusTrail");
		ring.bonusTrailParticle.SetActive(false);
		return ring;
	}

	/// <summary>The pools under a parent that does not turn. Each element sits at the centre and is turned
	/// to its angle; child 0 is its sprite and collider on its side of the ring, child 1 the marker on the
	/// other side, which the character leaves when it passes there instead.</summary>
	static void BuildElements()
	{
		var em = Make<ElementManager>("ElementManager");
		// Inner shapes put their body at radius 120 and outer ones at 166. The last argument names
		// the marker child.
		em.TriIN = Pool(em, "TriIN", RoundElement.ShapeType.TriAngleIN, "TriangleIN", 120, "tripoint");
		em.TriOUT = Pool(em, "TriOUT", RoundElement.ShapeType.TriAngleOUT, "TriangleOUT", 166, "tripoint");
		em.PointsIN = Pool(em, "PointIN", RoundElement.ShapeType.PointIN, "pointIN", 120, "pointend");
		em.PointsOUT = Pool(em, "PointOUT", RoundElement.ShapeType.PointOUT, "pointOUT", 166, "pointend");
		em.StarIN = Element(em, "StarIN", RoundElement.ShapeType.STAR, "star", 120, "starend");
		em.StarOUT = Element(em, "StarOUT", RoundElement.ShapeType.STAR, "star", 166, "starend");
		// GetChild(0) is the star's body sprite; this relies on Element adding the body before the
		// marker.
		em.starINSprite = em.StarIN.transform.GetChild(0).GetComponent<UISprite>();
		em.starOUTSprite = em.StarOUT.transform.GetChild(0).GetComponent<UISprite>();
	}

	static RoundElement[] Pool(ElementManager em, string name, RoundElement.ShapeType type, string body, float y, string marker)
	{
		return Enumerable.Range(0, PoolSize).Select(i => Element(em, name + i, type, body, y, marker)).ToArray();
	}

	static RoundElement Element(ElementManager em, string name, RoundElement.ShapeType type, string body, float y, string marker)
	{
		GameObject go = Child(em.transform, name);
		var re = go.AddComponent<RoundElement>();
		re.shapeType = type;
		if (type == RoundElement.ShapeType.TriAngleOUT)
		{
			go.AddComponent<AudioSource>();
			Tween<TweenPosition>(go);
		}
		GameObject sprite = Child(go.transform, body, new Vector3(0, y, 0));
		sprite.AddComponent<UISprite>().height = 23;
		Sphere(sprite, 8);
		re.ts = Tween<TweenScale>(sprite);
		re.tc = Tween<TweenColor>(sprite);
		// The marker goes on the opposite radius: a body at 120 puts it at 164, and any other
		// (166) puts it at 118. Its sphere has radius 10.
		Sphere(Child(go.transform, marker, new Vector3(0, y == 120 ? 164 : 118, 0)), 10);
		return re;
	}

	static void BuildManager(Camera cam, PlayerControll ring)
	{
		var m = Make<NGUI_Manager>("NGUI_Manager");
		Transform ui = m.transform;

		var extra = Child(ui, "ExtraButtonSet");
		// The five extra buttons are children of ExtraButtonSet, so hiding the set hides them all.
		m.iTweenObj.ExtraButtonSet = extra;
		m.gameplay.RewardButton = Child(extra.transform, "RewardButton");
		m.gameplay.VideoEarnButton = Child(extra.transform, "VideoEarnButton");
		m.gameplay.CharacterUnlockButton = Child(extra.transform, "CharacterUnlockButton");
		m.gameplay.PrizeBtn = Child(extra.transform, "PrizeBtn");
		m.gameplay.PrizeEarnBtn = Child(extra.transform, "PrizeEarnBtn");
		m.gameplay.instructionButton = Child(ui, "instructionButton");
		m.gameplay.instructionTweenAlpha = Tween<TweenAlpha>(m.gameplay.instructionButton);
		m.gameplay.instructionButton.AddComponent<UISprite>();
		m.gameplay.coin = Child(ui, "coin").AddComponent<UILabel>();
		m.gameplay.coinTween = Tween<TweenScale>(m.gameplay.coin.gameObject);
		GameObject characterButton = Child(ui, "characterButton");
		m.gameplay.characterbtnTweenScale = Tween<TweenScale>(characterButton);
		m.gameplay.characterbtnTweenColor = Tween<TweenColor>(characterButton);
		m.gameplay.Maincam = cam;

		m.windows.progress_Window = Child(ui, "progress_Window");
		m.mainMenu.progresslider = Child(m.windows.progress_Window.transform, "progresslider").AddComponent<UISlider>();
		var loading = Make<SmartLoading>("SmartLoading");
		loading.percentageLabel = Child(m.windows.progress_Window.transform, "percentage").AddComponent<UILabel>();
		m.mainMenu.RadialGradient = Children(ui, "RadialGradient", 3);
		m.mainMenu.bg_Gradient = Children(ui, "bg_Gradient", 3);
		for (int i = 0; i < 3; i++)
		{
			var g = m.mainMenu.bg_Gradient[i].AddComponent<Gradient_UI_Texture>();
			g.mainTexture = new Texture2D(4, 4);
			// The three textures differ only in red, by 1/255 a step, so index 2 gets (2/255, 0,
			// 0). Only gradient 0 of each array starts active.
			g.color = new Color(i / 255f, 0, 0);
			m.mainMenu.RadialGradient[i].SetActive(i == 0);
			m.mainMenu.bg_Gradient[i].SetActive(i == 0);
		}
		m.previewCharacters.window = Child(ui, "previewWindow");
		m.previewCharacters.characters = Children(m.previewCharacters.window.transform, "preview", ring.characters.Length);

		m.effects.ngui_Collison_Effect = Child(ui, "ngui_Collison_Effect");
		BuildParticles(m.effects.ngui_Collison_Effect.transform);
		m.effects.cameraFade = Child(ui, "cameraFade").AddComponent<UISprite>();
		m.effects.cameraFadeTween = Tween<TweenAlpha>(m.effects.cameraFade.gameObject);
		m.effects.backgroundFlash = Child(ui, "backgroundFlash").AddComponent<UISprite>();
		m.effects.backgroundFlashTween = Tween<TweenAlpha>(m.effects.backgroundFlash.gameObject);
		// Both full-screen sprites start fully transparent, so the screen is clear until
		// DoCameraFade or DoBackgroundFlash plays them.
		m.effects.cameraFade.alpha = m.effects.backgroundFlash.alpha = 0;

		// Fill runs after the fields set by hand, so it adds children only for fields still empty,
		// including those of every group such as _3d.
		Fill(m, ui);
		// The hiding comes after Fill because the two reward particle systems exist only once Fill
		// has created them.
		foreach (var hidden in new[] { extra, m.gameplay.RewardButton, m.gameplay.VideoEarnButton, m.gameplay.CharacterUnlockButton,
			m.gameplay.PrizeBtn, m.gameplay.PrizeEarnBtn, m.gameplay.instructionButton, m.previewCharacters.window,
			m._3d.RewardParticleSys.gameObject, m._3d.RewardParticleSysCharacter.gameObject })
			hidden.SetActive(false);
	}

	/// <summary>Collision debris and the ripple and checker rings, awake from the start so GameOver finds them
	/// subscribed.</summary>
	static void BuildParticles(Transform parent)
	{
		// The list is 8 Normal, then 4 Match, then one Ripple and one Checker. That makes 14
		// objects, particle0 to particle13, with Ripple at index 12 and Checker at 13.
		var types = Enumerable.Repeat(ParticleForce.ParticleType.Normal, 8)
			.Concat(Enumerable.Repeat(ParticleForce.ParticleType.Match, 4))
			.Append(ParticleForce.ParticleType.Ripple).Append(ParticleForce.ParticleType.Checker).ToArray();
		for (int i = 0; i < types.Length; i++)
		{
			GameObject p = Child(parent, "particle" + i);
			p.AddComponent<UISprite>();
			Tween<TweenAlpha>(p);
			Tween<TweenScale>(p);
			Tween<TweenPosition>(p);
			p.AddComponent<Rigidbody>();
			p.AddComponent<ParticleForce>().particleType = types[i];
		}
	}

	static void BuildDecoration()
	{
		GameObject sky = new GameObject("Decoration");
		foreach (var type in new[] { ParticleForce_OLD.ParticleType.Big, ParticleForce_OLD.ParticleType.Small, ParticleForce_OLD.ParticleType.FireStar })
		{
			GameObject star = Child(sky.transform, type.ToString());
			star.AddComponent<UISprite>();
			Tween<TweenAlpha>(star);
			if (type == ParticleForce_OLD.ParticleType.FireStar) Tween<TweenPosition>(star);
			star.AddComponent<ParticleForce_OLD>().particleType = type;
		}
		GameObject anim = Child(sky.transform, "autoNgui");
		anim.AddComponent<UISprite>();
		anim.AddComponent<autoNgui>().ActivatorTexture = new[] { "frame0", "frame1", "frame2" };
		GameObject mesh = Child(sky.transform, "vertUpdate");
		mesh.AddComponent<MeshFilter>().mesh.vertices = new Vector3[4];
		mesh.AddComponent<vertUpdate>();
		Child(sky.transform, "RoundPath").AddComponent<RoundPath>();
	}

	// ---- helpers: what the editor's drag-and-drop does ----

	static T Make<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	static GameObject Child(Transform parent, string name, Vector3 localPosition = default(Vector3))
	{
		var go = new GameObject(name);
		// Passing false keeps local values rather than world ones, so the localPosition set next
		// is relative to the parent; by default it is the parent's origin.
		go.transform.SetParent(parent, false);
		go.transform.localPosition = localPosition;
		return go;
	}

	static GameObject[] Children(Transform parent, string name, int count)
	{
		// The index is appended to each name: ("bg_Gradient", 3) gives bg_Gradient0 to
		// bg_Gradient2.
		return Enumerable.Range(0, count).Select(i => Child(parent, name + i)).ToArray();
	}

	/// <summary>The game's colliders are all triggers.</summary>
	static void Sphere(GameObject go, float radius)
	{
		var c = go.AddComponent<SphereCollider>();
		c.radius = radius;
		c.isTrigger = true;
	}

	/// <summary>A tween that waits to be played, as the scene's tweens do.</summary>
	static T Tween<T>(GameObject go) where T : UITweener
	{
		T t = go.AddComponent<T>();
		t.enabled = false;
		return t;
	}

	/// <summary>Fills each empty public reference field, and those of its [Serializable] groups, with a new
	/// child object of that name holding what the field asks for.</summary>
	static void Fill(object holder, Transform parent)
	{
		// Only public instance fields are seen. Private fields, statics such as
		// Characters_cls.char_price and value-type fields are left as they are.
		foreach (FieldInfo f in holder.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			object value = f.GetValue(holder);
			// A plain [Serializable] class counts as a group, and its fields are filled under the
			// same parent, so a group's children land beside the holder's own. A null group is
			// skipped, not created.
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.IsClass && !typeof(Object).IsAssignableFrom(t))
			{
				if (value != null) Fill(value, parent);
				continue;
			}
			// A destroyed engine object compares equal to null through the engine's == while the
			// reference is still set, so it counts as empty too.
			if (value != null && !(value is Object o && o == null)) continue;
			// A GameObject[] gets two children, such as field0 and field1. An AudioClip gets 4410
			// samples at 44100 Hz, so clip_Score lasts a tenth of a second. The abstract UITweener
			// gets a disabled TweenScale. Any other concrete component, such as a UILabel, gets a
			// child holding it, and anything else stays empty.
			if (t == typeof(GameObject)) value = Child(parent, f.Name);
			else if (t == typeof(GameObject[])) value = Children(parent, f.Name, 2);
			else if (t == typeof(Material)) value = new Material { name = f.Name };
			else if (t == typeof(AudioClip)) value = AudioClip.Create(f.Name, 4410, 1, 44100, false);
			else if (t == typeof(UITweener)) value = Tween<TweenScale>(Child(parent, f.Name));
			else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) value = Child(parent, f.Name).AddComponent(t);
			else continue;
			f.SetValue(holder, value);
		}
	}
}

using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

// The host's part: builds, as the scenes and prefabs hold them, only the objects and components
// the scripts look up, with the inspector references set and pop-ups inactive.
public static class Scenes {

	public const int STAGES = 12;

	public static void Register() {
		Host.RegisterScene(0, Boot);
		Host.RegisterScene(1, Tutorial);
		Host.RegisterScene(2, MainMenu);
		Host.RegisterScene(3, Loading);
		for (int i = 4; i < 4 + STAGES; i++) {
			Host.RegisterScene(i, Stage);
		}
		for (int i = 1; i <= 17; i++) {
			string id = i.ToString("D2");
			Host.RegisterPrefab("Game/Character/Ninja_" + id, () => Ninja("Ninja_" + id));
			Host.RegisterPrefab("Game/Display/Ninja_" + id, () => DisplayNinja("Ninja_" + id));
		}
		Host.RegisterPrefab("UI/Ninja", NinjaCard);
		Host.RegisterPrefab("Game/Display/Plane", () => Go("Plane", null, typeof(MeshRenderer)));
		for (int i = 1; i <= STAGES; i++) {
			string id = i.ToString("D2");
			Host.RegisterPrefab("Game/Scene/Scene_" + id, () => Go("Scene_" + id, null, typeof(MeshRenderer)));
		}
	}

	#region scenes

	// 0: the global singletons, kept across scenes.
	static void Boot() {
		Add<Platform>("Platform", null);
		Add<PrefsManager>("PrefsManager", null);
		Add<AudioManager>("AudioManager", null);
		Add<GameMain>("GameMain", null);
	}

	// 1: the tutorial: a UI with the hint labels and a press area, a ninja spawn and two cameras.
	static void Tutorial() {
		Transform root = UIRoot();
		TutorialUI ui = Add<TutorialUI>("TutorialUI", root);
		ui.ctrl = Add<UISinglePress>("Ctrl", ui.transform);
		ui.left = Add<UISprite>("left", ui.transform).transform;
		ui.right = Add<UISprite>("right", ui.transform).transform;
		Fill(ui);
		Under(ui.hint, ui.hint1, ui.hint2, ui.hint3.transform);
		Under(ui.uiComplete, ui.completeHint, ui.completeBtn);
		Under(ui.tutorial, ui.display, ui.bg2, ui.panel, ui.left, ui.right);
		Off(ui.uiComplete, ui.hint, ui.panel, ui.hand, ui.hand2);

		TutorialManager tm = Add<TutorialManager>("TutorialManager", null);
		tm.cf = Add<CameraFollow>("Camera", null);
		tm.cf2 = Add<CameraFollow>("Camera2", null);
		tm.pf = Add<PlayerFollow>("PlayerFollow", null);
		tm.followPoint = Go("FollowPoint", tm.pf.transform).transform;
		tm.followPoint.localPosition = new Vector3(-8f, 1.5f, 1.5f);
		tm.spawn = Go("Spawn", null).transform;
		tm.pointer = Go("Pointer", null).transform;
		tm.pointer.position = new Vector3(0f, 1f, 3f);
		Fill(tm);
		Off(tm.cf2);
		Ground();
	}

	// 2: the main menu and its screens; only the level select is open.
	static void MainMenu() {
		Transform root = UIRoot();
		UIMain ui = Add<UIMain>("UIMain", root);

		UIMainMenu menu = ui.uiMainMenu = Add<UIMainMenu>("UIMainMenu", ui.transform);
		menu.scenes = Go("Scenes", menu.transform).transform;
		menu.point = Go("Point", menu.transform).transform;
		menu.sceneDisplays = new SceneDisplay[STAGES];
		menu.points = Kids<UISprite>(menu.point, "point", STAGES);
		for (int i = 0; i < STAGES; i++) {
			SceneDisplay sd = menu.sceneDisplays[i] = Add<SceneDisplay>("Scene_" + (i + 1), menu.scenes);
			sd.transform.localPosition = new Vector3(i * 1280, 0, 0);
			sd.levels = Kids<LevelDisplay>(sd.transform, "Level", 7);
			Fill(sd);
			menu.points[i].transform.localPosition = new Vector3(-330 + 60 * i, 0, 0);
		}
		Fill(menu);
		Off(menu.loading);

		UICharacter ch = ui.uiCharacter = Add<UICharacter>("UICharacter", ui.transform);
		ch.character = Add<UITexture>("Character", ch.transform, typeof(UIEventListener), typeof(BoxCollider));
		ch.points = Kids<UISprite>(ch.transform, "point", 2);
		Fill(ch);
		Off(ch.uiLocked);

		ui.uiStore = Store(ui.transform);
		ui.uiSpin = Spin(ui.transform);
		Fill(ui);
		Off(ui.uiSettings.credits);
		Off(ui.uiCharacter, ui.uiStore, ui.uiSettings, ui.uiSpin, ui.uiExit, ui.uiVideo, ui.uiLoading);

		// The unused per-stage level page of an older layout: buttons with their number labels.
		UILevel lv = Add<UILevel>("UILevel", ui.transform);
		lv.btns = Kids<UIEventListener>(lv.transform, "Btn", 7, typeof(BoxCollider));
		foreach (UIEventListener b in lv.btns) {
			Add<UILabel>("Num", b.transform);
		}
		Fill(lv);
		Off(lv);
	}

	// 3: the loading screen that loads GameMain.targetLevel.
	static void Loading() {
		Transform root = UIRoot();
		UILoading ul = Add<UILoading>("UILoading", root);
		Fill(ul);
		LoadManager lm = Add<LoadManager>("LoadManager", null);
		lm.loading = ul.transform;
	}

	// 4-15: a stage: six spawns with their target rings (a 7th is the B test's final target), the
	// camera, shadow, UI and controls.
	static void Stage() {
		Ground();
		GameManager gm = Add<GameManager>("GameManager", null);
		gm.cam = Add<CameraFollow>("Main Camera", null, typeof(Camera));
		gm.spawns = new Spawn[7];
		for (int i = 0; i < 7; i++) {
			gm.spawns[i] = NewSpawn(i);
		}
		gm.shadow = Add<Shadow>("Shadow", null);
		Fill(gm);
		Off(gm.bTest.bounce);

		Transform root = UIRoot();
		UIManager ui = Add<UIManager>("UIManager", root);
		ui.uiFinal = Final(ui.transform);
		ui.uiStore = Store(ui.transform);
		ui.uiSpin = Spin(ui.transform);
		ui.uiBack = Add<UIBack>("UIBack", ui.transform);
		ui.uiBack.medal1 = Add<UISprite>("medal1", ui.uiBack.transform).gameObject;
		Fill(ui.uiBack);
		Fill(ui);
		Off(ui.uiGame.land);
		Off(ui.uiExit, ui.uiStore, ui.uiFinal, ui.uiSkip, ui.uiBack, ui.uiVideo, ui.uiRate, ui.uiHint, ui.uiAnim, ui.uiLoading, ui.uiSpin);
		ui.uiAnim.scenePass = new Material(Shader.Find("Custom/ScenePass"));

		Add<Ctrl>("Ctrl", root, typeof(UISinglePress), typeof(BoxCollider));
	}

	// Target rings 2.15 m ahead of the spawn: a double flip comes down between 2 and 3.2 m as the
	// tuck's timing turns it, the tutorial's on the inner ring.
	public const float RING_Z = 2.15f;

	static Spawn NewSpawn(int i) {
		Spawn s = Add<Spawn>("Spawn_" + (i + 1), null);
		s.transform.position = new Vector3(i * 50f, 0f, 0f);
		s.playerFollow = Add<PlayerFollow>("PlayerFollow", s.transform);
		s.followPoint = Go("FollowPoint", s.playerFollow.transform).transform;
		s.followPoint.localPosition = new Vector3(-8f, 1.5f, 1.5f);
		s.pointer = Go("Pointer", s.transform).transform;
		s.pointer.localPosition = new Vector3(0f, 0f, RING_Z);
		s.ranges = Kids<LandRange>(s.transform, "Range", 3);
		for (int r = 0; r < 3; r++) {
			s.ranges[r].diameter = 0.4f * (r + 1);
			s.ranges[r].transform.localPosition = new Vector3(0f, 0.01f, RING_Z);
		}
		Fill(s);
		Off(s);
		return s;
	}

	static UIFinal Final(Transform parent) {
		UIFinal f = Add<UIFinal>("UIFinal", parent);
		f.levels = Kids<Transform>(f.transform, "level", 2);
		f.missions = Kids<Transform>(f.transform, "mission", 3).ToGOList().ToArray();
		f.missionTexts = Kids<UILabel>(f.transform, "missionText", 3);
		f.completes = Kids<Transform>(f.transform, "complete", 3).ToGOList().ToArray();
		f.unCompletes = Kids<Transform>(f.transform, "unComplete", 3).ToGOList().ToArray();
		f.levelTweens = Kids<TweenScale>(f.transform, "levelTween", 2);
		f.starTweens = Kids<UISprite>(f.transform, "star", 2, typeof(TweenPosition));
		f.starParticles = Kids<ParticleSystem>(f.transform, "starParticle", 2);
		for (int i = 0; i < 3; i++) {
			Under(f.missions[i], f.missionTexts[i].transform, f.completes[i].transform, f.unCompletes[i].transform);
		}
		Fill(f);
		return f;
	}

	static UIStore Store(Transform parent) {
		UIStore s = Add<UIStore>("UIStore", parent);
		Fill(s);
		return s;
	}

	static UISpin Spin(Transform parent) {
		UISpin s = Add<UISpin>("UISpin", parent);
		s.items = Kids<Transform>(s.transform, "item", 14);
		s.lights = Kids<UISprite>(s.transform, "light", 14);
		Fill(s);
		Off(s.win);
		return s;
	}

	// The NGUI root on the UI layer (5): a UI camera that turns touches into messages.
	static Transform UIRoot() {
		GameObject root = Go("UI Root", null);
		root.layer = 5;
		Add<UICamera>("Camera", root.transform, typeof(Camera));
		return root.transform;
	}

	// The floor the feet land on: a flat box whose top is at y = 0.
	static void Ground() {
		GameObject g = Go("Ground", null, typeof(BoxCollider));
		g.tag = Tag.LAND_OBJ;
		g.transform.position = new Vector3(0f, -0.5f, 0f);
		g.GetComponent<BoxCollider>().size = new Vector3(2000f, 1f, 2000f);
	}

	#endregion

	#region prefabs

	// A ninja ragdoll as Player reads it: Bip001 > pelvis (thigh and spine hinges) > spine (upper
	// arm hinges) > arms > forearm > hand; thighs (calf hinges) > calves (foot hinges) > feet.
	// The pelvis is heavier than its standing push of 20 N holds up, so it rests on the ground;
	// the jump impulse carries it about 2.9 s: a jump without a tuck turns once, one with the
	// tutorial's timing twice.
	public const float PELVIS_MASS = 2.28f;
	public const float PELVIS_DRAG = 0.3f;
	// The feet sit a little behind the pelvis, so the push from the feet launches forward.
	public const float FEET_BACK = 0.35f;

	static GameObject Ninja(string name) {
		GameObject root = new GameObject(name);
		Player p = root.AddComponent<Player>();
		Transform bip = Go("Bip001", root.transform).transform;
		GameObject mesh = Go(name + "_Mesh", root.transform, typeof(SkinnedMeshRenderer));
		mesh.GetComponent<SkinnedMeshRenderer>().sharedMaterial = new Material(Shader.Find("Custom/Ninja"));

		GameObject pelvis = Part("Bip001 Pelvis", bip, new Vector3(0f, 1f, 0f), typeof(BoxCollider), true);
		GameObject spine = Part("Bip001 Spine", pelvis.transform, new Vector3(0f, 1.3f, 0f), typeof(BoxCollider), true);
		GameObject head = Part("Bip001 Head", spine.transform, new Vector3(0f, 1.7f, 0f), typeof(SphereCollider), false);
		p.pelvis_rb = pelvis.GetComponent<Rigidbody>();
		p.pelvis_rb.mass = PELVIS_MASS;
		p.pelvis_rb.drag = PELVIS_DRAG;
		p.spine1 = spine.transform;
		p.head = head.transform;
		Joint(pelvis, spine, 50f);
		foreach (string side in new string[] { "L", "R" }) {
			float x = side == "L" ? -0.15f : 0.15f;
			GameObject upper = Part("Bip001 " + side + " UpperArm", spine.transform, new Vector3(x * 2, 1.5f, 0f), typeof(CapsuleCollider), true);
			GameObject fore = Part("Bip001 " + side + " Forearm", upper.transform, new Vector3(x * 2, 1.25f, 0f), typeof(CapsuleCollider), false);
			Part("Bip001 " + side + " Hand", fore.transform, new Vector3(x * 2, 1.05f, 0f), typeof(CapsuleCollider), false);
			Joint(spine, upper, 20f);

			GameObject thigh = Part("Bip001 " + side + " Thigh", pelvis.transform, new Vector3(x, 0.9f, -FEET_BACK * 0.1f), typeof(CapsuleCollider), true);
			GameObject calf = Part("Bip001 " + side + " Calf", thigh.transform, new Vector3(x, 0.5f, -FEET_BACK * 0.5f), typeof(CapsuleCollider), true);
			GameObject foot = Part("Bip001 " + side + " Foot", calf.transform, new Vector3(x, 0.05f, -FEET_BACK), typeof(BoxCollider), true, typeof(Foot));
			// A biped's foot points back along the body: forward is -z when standing.
			foot.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
			Joint(pelvis, thigh, 50f);
			HingeJoint hjCalf = Joint(thigh, calf, 50f);
			HingeJoint hjFoot = Joint(calf, foot, 20f);
			if (side == "L") {
				p.hj_calf_l = hjCalf;
				p.hj_foot_l = hjFoot;
				p.foot_l_rb = foot.GetComponent<Rigidbody>();
			} else {
				p.hj_calf_r = hjCalf;
				p.hj_foot_r = hjFoot;
				p.foot_r_rb = foot.GetComponent<Rigidbody>();
			}
		}
		return root;
	}

	// A body part on the player layer (8) with its collider and the script that reports its
	// contacts: CollisionCheck (a hit crashes the ninja) unless another is given (Foot).
	static GameObject Part(string name, Transform parent, Vector3 pos, Type collider, bool body, Type script = null) {
		GameObject go = Go(name, parent, collider, script ?? typeof(CollisionCheck));
		if (body) {
			AddComp(go, typeof(Rigidbody));
		}
		go.layer = 8;
		go.transform.position = pos;
		return go;
	}

	// The joints sit on the parent part and name the child part as their connected body.
	static HingeJoint Joint(GameObject on, GameObject to, float spring) {
		HingeJoint hj = on.AddComponent<HingeJoint>();
		hj.connectedBody = to.GetComponent<Rigidbody>();
		hj.useSpring = true;
		JointSpring js = new JointSpring();
		js.spring = spring;
		hj.spring = js;
		return hj;
	}

	// The posed ninja shown on the character cards and the character screen.
	static GameObject DisplayNinja(string name) {
		GameObject root = Go(name, null, typeof(Animator));
		GameObject mesh = Go(name + "_Mesh", root.transform, typeof(SkinnedMeshRenderer));
		mesh.GetComponent<SkinnedMeshRenderer>().sharedMaterial = new Material(Shader.Find("Custom/Ninja"));
		return root;
	}

	// A character card: the picture, name, the select/buy button and its price.
	static GameObject NinjaCard() {
		CharacterDisplay cd = Add<CharacterDisplay>("Ninja", null, typeof(EventTransmiter), typeof(BoxCollider));
		cd.btnBg = Add<UISprite>("btnBg", cd.transform, typeof(EventTransmiter), typeof(BoxCollider));
		Fill(cd);
		Under(cd.btnBg.gameObject, cd.btnText.transform, cd.gold.transform);
		Under(cd.gold, cd.goldNum.transform);
		return cd.gameObject;
	}

	#endregion

	#region touches and contacts

	// A finger on a widget: NGUI sends the pressed object OnPress(true), on release OnPress(false).
	public static void Press(GameObject go, bool pressed) {
		UICamera.currentTouchID = 0;
		go.SendMessage("OnPress", pressed);
	}

	// A tap: press, release, click.
	public static void Tap(GameObject go) {
		Press(go, true);
		Press(go, false);
		go.SendMessage("OnClick");
	}

	// The physics engine's part for a ninja coming down on the flat ground (y = 0): once it is
	// airborne and falling, the first of its parts to reach the ground gets OnCollisionEnter (a
	// Foot lands, both feet when they come down together; any other part crashes). True once sent.
	public static bool Contact(Player p) {
		if (!p || !p.hasJumped || p.jumpPassedTime < 0.3f || p.pelvis_rb.velocity.y > 0f) {
			return false;
		}
		Collider low = null;
		foreach (Collider c in p.GetComponentsInChildren<Collider>()) {
			if (!c.GetComponent<Foot>() && !c.GetComponent<CollisionCheck>()) {
				continue;
			}
			if (!low || c.transform.position.y < low.transform.position.y) {
				low = c;
			}
		}
		if (!low || low.transform.position.y > 0.001f) {
			return false;
		}
		GameObject ground = GameObject.Find("Ground");
		foreach (Collider c in p.GetComponentsInChildren<Collider>()) {
			if (c == low || low.GetComponent<Foot>() && c.GetComponent<Foot>() && c.transform.position.y < 0.1f) {
				Vector3 at = c.transform.position;
				at.y = 0f;
				c.SendMessage("OnCollisionEnter", new Collision(ground, new ContactPoint(at, Vector3.up)));
			}
		}
		return true;
	}

	#endregion

	#region building helpers

	static readonly Dictionary<Type, Type[]> sNeeds = new Dictionary<Type, Type[]> {
		{ typeof(EffectGold), new Type[] { typeof(ParticleSystem) } },
		{ typeof(LandRange), new Type[] { typeof(MeshRenderer) } },
		{ typeof(LevelDisplay), new Type[] { typeof(BoxCollider), typeof(EventTransmiter) } },
		{ typeof(CameraFollow), new Type[] { typeof(Camera) } },
	};

	// A new GameObject under parent with the given components.
	public static GameObject Go(string name, Transform parent, params Type[] comps) {
		GameObject go = new GameObject(name);
		if (parent) {
			go.transform.parent = parent;
			go.layer = parent.gameObject.layer;
		}
		foreach (Type t in comps) {
			AddComp(go, t);
		}
		return go;
	}

	// A new GameObject under parent holding T (after the extra components), references not filled.
	public static T Add<T>(string name, Transform parent, params Type[] extra) where T : Component {
		GameObject go = Go(name, parent, extra);
		return (T)AddComp(go, typeof(T));
	}

	// n children prefix1..prefixN, each with T (after the extra components), filled.
	public static T[] Kids<T>(Transform parent, string prefix, int n, params Type[] extra) where T : Component {
		T[] arr = new T[n];
		for (int i = 0; i < n; i++) {
			arr[i] = Fill(Add<T>(prefix + (i + 1), parent, extra));
		}
		return arr;
	}

	// Adds t with what it needs beside it; Transform and components already there are returned.
	public static Component AddComp(GameObject go, Type t) {
		Type[] needs;
		if (sNeeds.TryGetValue(t, out needs)) {
			foreach (Type n in needs) {
				AddComp(go, n);
			}
		}
		Component c = go.GetComponent(t);
		return c ? c : go.AddComponent(t);
	}

	// Fills a game script's null public references as the inspector would hold them: a GameObject
	// gets a new child, a component type a new child with that component (itself filled), a null
	// array an empty one. Player references are never made up: players come from the prefabs.
	public static T Fill<T>(T c) where T : Component {
		Type type = c.GetType();
		if (type.Assembly != typeof(Player).Assembly) {
			return c;
		}
		foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			Type ft = f.FieldType;
			object v = f.GetValue(c);
			if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || v != null && (!(v is Object) || (Object)v)) {
				continue;
			}
			if (ft.IsArray) {
				f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
			} else if (ft == typeof(GameObject)) {
				f.SetValue(c, Go(f.Name, c.transform));
			} else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft != typeof(MonoBehaviour) && ft != typeof(Player)) {
				GameObject go = Go(f.Name, c.transform);
				f.SetValue(c, Fill(AddComp(go, ft)));
			}
		}
		return c;
	}

	static void Under(GameObject parent, params Component[] kids) {
		foreach (Component k in kids) {
			k.transform.parent = parent.transform;
		}
	}

	static void Off(params Object[] objs) {
		foreach (Object o in objs) {
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go.SetActive(false);
		}
	}

	#endregion
}

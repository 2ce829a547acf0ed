/*
 * Checks scene components, UI widgets, camera effects and static helpers by building small scenes
 * or entering a level, moving simulated time forward through Host and asserting on positions,
 * logs, stored preferences and text. Game-level jobs start with EnterLevel, while the UI and
 * camera jobs register a numbered scene whose build lambda fills locals that the assertions read
 * after the load. Many checks depend on the order of calls, such as setting a field before
 * SetActive or before Play, or advancing a frame before an object counts as destroyed. Phone keeps
 * static state after its first Init, so the Phone test resets those statics through reflection and
 * restores a 1280x720 screen when it finishes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Jobs 21-23: the scene and UI pieces, then the rules of the helpers and Phone.
public class PiecesTests : GameTest {

	// A scene of the host's own (build indices past the game's), built with lifecycle held back.
	static void LoadPieces(int index, Action build) {
		// The build lambda runs during the load, so locals captured by it are only set once
		// LoadScene returns; the extra Frame lets start-up callbacks run before the caller
		// asserts.
		Host.RegisterScene(index, build);
		Host.LoadScene(index);
		Host.Frame();
	}

	static void AssertNear(Vector3 expected, Vector3 actual, float tol = 0.01f) {
		// Passes only when the distance is strictly below the tolerance, so a gap exactly equal to
		// tol fails.
		Assert.True((expected - actual).magnitude < tol, "expected " + expected + " got " + actual);
	}

	[Fact]
	public void Job21_StageScenePieces() {
		// A testType of 2 puts the game in its B-test mode, the same switch that makes
		// GameMain.IsBTest true in PlayTests.
		AndroidActivity.testType = 2;
		UIManager ui = EnterLevel(0, 0);
		GameManager gm = Game;
		Player p = gm.curPlayer;

		// Camera, shadow and the spawn's follower sit on the current ninja.
		AssertNear(gm.spawns[0].followPoint.position, gm.cam.transform.position);
		AssertNear(p.pelvis_rb.position, gm.spawns[0].playerFollow.transform.position, 0.15f);
		Assert.Same(p.pelvis_rb.transform, gm.shadow.target);
		AssertNear(p.pelvis_rb.position, gm.shadow.shadowProjectorTrans.position);
		Transform oldProjector = gm.shadow.shadowProjectorTrans;
		gm.shadow.useBlur = true;
		// Toggling enabled with useBlur set rebuilds the shadow setup; after one frame the
		// previous projector object reads as destroyed and the shadow camera's ShadowBlur is on.
		gm.shadow.enabled = false;
		gm.shadow.enabled = true;
		Host.Frame();
		// A destroyed UnityEngine.Object converts to false, so this checks that the old projector
		// is gone, not merely detached.
		Assert.False(oldProjector);
		Assert.True(gm.shadow.shadowCamera.GetComponent<ShadowBlur>().enabled);

		// The B test: the final round is the bounce's single target, with the scenery changed.
		GameObject bounce = gm.bTest.bounce;
		Trampoline tr = bounce.AddComponent<Trampoline>();
		tr.target = Scenes.Go("BounceTarget", bounce.transform).transform;
		tr.target.localPosition = new Vector3(0f, 0f, 4.8f);
		BTestRotate rot = Scenes.Add<BTestRotate>("Gate", null);
		BTestTranslate mover = Scenes.Add<BTestTranslate>("Board", null, typeof(Rigidbody));
		mover.rigidbody.isKinematic = true;
		// The rotator and mover must be listed in changes before the skips, because the final
		// round is what applies them.
		gm.bTest.changes = new MonoBehaviour[] { rot, mover };
		for (int i = 0; i < 6; i++) {
			gm.SkipLevel();
		}
		Host.Run(0.5f);
		// Six skips from level 0 reach the final round with curLevel 6, and in B-test mode that
		// round has a single mission instead of three.
		Assert.True(gm.isFinal && gm.curLevel == 6 && !gm.is3Missions);
		Assert.True(bounce.activeSelf);
		Assert.Equal(90f, rot.transform.eulerAngles.y, 2);
		AssertNear(new Vector3(6.12f, 1.48f, -0.27f), mover.transform.position);
		p = gm.curPlayer;
		Assert.Same(gm.spawns[6].player, p);
		AssertNear(gm.spawns[6].followPoint.position, gm.cam.transform.position);

		// Jumping: the follower trails the ninja, the camera rides on it and looks ahead.
		Scenes.Press(Ctrl, true);
		Host.Run(0.88f);
		Scenes.Press(Ctrl, false);
		Host.Run(0.3f);
		Vector3 follow = gm.spawns[6].playerFollow.transform.position;
		Vector3 start = gm.spawns[6].transform.position;
		// The follower lags: its z lies strictly between the spawn point and the pelvis, so it has
		// moved but not caught up.
		Assert.True(follow.z > start.z && follow.z < p.pelvis_rb.position.z);
		AssertNear(gm.spawns[6].followPoint.position, gm.cam.transform.position, 0.1f);
		// The expected view direction aims 30% of the way from the pelvis toward the spawn's
		// pointer, compared as unit vectors within 0.05.
		Vector3 look = Vector3.Lerp(p.pelvis_rb.position, gm.spawns[6].pointer.position, 0.3f) - gm.cam.transform.position;
		AssertNear(look.normalized, gm.cam.transform.forward, 0.05f);
		AssertNear(p.pelvis_rb.position, gm.shadow.shadowProjectorTrans.position, 0.1f);

		// A foot on the trampoline sends the ninja toward its target; the same target only once.
		GameObject foot = p.foot_l_rb.gameObject;
		tr.SendMessage("OnCollisionEnter", new Collision(foot));
		// The expected launch velocity is (0, 4.2, 2), since 1.75 × 2.4 = 4.2; the target sits 4.8
		// ahead on the bounce's z axis.
		AssertNear(new Vector3(0f, 1.75f * 2.4f, 2f), p.pelvis_rb.velocity);
		p.pelvis_rb.velocity = Vector3.zero;
		// After the velocity is zeroed, a second hit on the same target leaves it at zero, showing
		// the trampoline fires once per target.
		tr.SendMessage("OnCollisionEnter", new Collision(foot));
		AssertNear(Vector3.zero, p.pelvis_rb.velocity);

		// The hole counts only the ninja's parts.
		Hole hole = Scenes.Add<Hole>("Hole", null, typeof(BoxCollider));
		SpecialMission mission = gm.GetComponent<SpecialMission>();
		// The Ground collider leaves passHole false, and only the pelvis collider sets it.
		hole.SendMessage("OnTriggerEnter", GameObject.Find("Ground").collider);
		Assert.False(mission.passHole);
		hole.SendMessage("OnTriggerEnter", p.pelvis_rb.collider);
		Assert.True(mission.passHole);

		// A swinging obstacle: +90 at rest, -90 half a period later, back at +90 after a period.
		Rotater fan = Scenes.Add<Rotater>("Fan", null);
		Host.Frame();
		// The swing's period works out to 4 seconds: at rest it reads 90, after 2 seconds 270
		// (that is, -90), and after 4 seconds 90 again.
		Assert.Equal(90f, fan.transform.localEulerAngles.y, 1);
		Host.Run(2f);
		Assert.Equal(270f, fan.transform.localEulerAngles.y, 0);
		Host.Run(2f);
		Assert.Equal(90f, fan.transform.localEulerAngles.y, 0);

		// Capable phone: the extra scenery shows and the better material is used.
		GameObject scenery = Scenes.Go("Scenery", null);
		GameObject tree = Scenes.Go("Tree", scenery.transform);
		tree.SetActive(false);
		// Adding GoodPhone is enough to reactivate the inactive child, with no frame in between.
		scenery.AddComponent<GoodPhone>();
		Assert.True(tree.activeSelf);
		GameObject wall = Scenes.Go("Wall", null, typeof(MeshRenderer));
		wall.SetActive(false);
		Material good = new Material(Shader.Find("Custom/Good"));
		// The material is assigned while the wall is inactive, so the swap is observed when
		// SetActive(true) runs.
		wall.AddComponent<ChangeMat>().mat = good;
		wall.SetActive(true);
		Assert.Same(good, wall.GetComponent<MeshRenderer>().sharedMaterial);

		// Coins: played on scaled time they pull in after the delay and clear; on unscaled
		// time (paused game) they still run.
		EffectGold coins = Scenes.Add<EffectGold>("Coins", ui.transform);
		ParticleSystem ps = coins.GetComponent<ParticleSystem>();
		ParticleSystem.Particle[] one = new ParticleSystem.Particle[1];
		// The single particle starts 10 units out on x; 1.2 seconds later it must be between 6 and
		// 8, and by 1.5 seconds the system has stopped and emptied.
		one[0].position = new Vector3(10f, 0f, 0f);
		coins.Play();
		ps.SetParticles(one, 1);
		Host.Run(1.2f);
		Assert.True(ps.isPlaying);
		ps.GetParticles(one);
		Assert.InRange(one[0].position.x, 6f, 8f);
		Host.Run(0.3f);
		Assert.True(ps.isStopped && ps.particleCount == 0);

		// With timeScale at 0, the ignore-time-scale path must still move the particle and advance
		// ps.time by about the 1.2 real seconds run.
		Time.timeScale = 0f;
		coins.PlayIgnoreTimeScale();
		one[0].position = new Vector3(10f, 0f, 0f);
		ps.SetParticles(one, 1);
		Host.Run(1.2f);
		ps.GetParticles(one);
		Assert.InRange(one[0].position.x, 6f, 8f);
		Assert.InRange(ps.time, 1.15f, 1.2f);
		// Stopping from the ignore-time-scale path also clears the particles at once.
		coins.StopIgnorePlay();
		Assert.Equal(0, ps.particleCount);

		TimeIgnoreEffect fx = Scenes.Add<TimeIgnoreEffect>("Fx", ui.transform);
		fx.PlayIgnoreTime();
		Host.Run(1f);
		Assert.InRange(fx.GetComponent<ParticleSystem>().time, 0.95f, 1f);
		// Clear leaves the effect's particle system stopped.
		fx.Clear();
		Assert.True(fx.GetComponent<ParticleSystem>().isStopped);
	}

	[Fact]
	public void Job22_UIPieces() {
		List<string> log = new List<string>();
		// These locals are filled by the build lambda passed to LoadPieces and read only after it
		// returns.
		BaseUIDialog dlg = null, dlg2 = null;
		UIEventListener btn = null, target = null;
		MyUIButton mb = null, mb2 = null;
		SwitchButton sw = null;
		TextureChangeBtn tcb = null;
		UIJoystick joy = null;
		UISinglePress single = null;
		UILabel fps = null;
		BindRenderQueueToWidget bind = null;
		UIInvisibleWidget inv = null;
		Texture2D up = new Texture2D(64, 32), down = new Texture2D(64, 32);
		Material shared = new Material(Shader.Find("Particles/Additive"));
		LoadPieces(40, () => {
			Transform root = Scenes.Go("UI Root", null).transform;
			Scenes.Add<UICamera>("Camera", root, typeof(Camera)).camera.orthographic = true;
			dlg = Scenes.Add<BaseUIDialog>("Dialog", root);
			btn = Scenes.Add<UIEventListener>("Btn", dlg.transform);
			// The same listener is given as both a click and a drag listener, and the assertion
			// below expects it to end up with exactly one onPress handler.
			dlg.clickEventListeners = new UIEventListener[] { btn };
			dlg.dragEventListeners = new UIEventListener[] { btn };
			dlg.onStart = d => log.Add("start");
			dlg.onShow = d => log.Add("show");
			dlg.onOpened = d => log.Add("opened");
			dlg.onHide = d => log.Add("hide");
			dlg.onHided = d => log.Add("hided");
			dlg2 = Scenes.Add<BaseUIDialog>("Dialog2", root);
			// Empty arrays rather than null listener lists for the second dialog.
			dlg2.clickEventListeners = dlg2.dragEventListeners = new UIEventListener[0];
			dlg2.onClose = d => log.Add("close");
			dlg2.onDestroy = d => log.Add("destroy");

			mb = Scenes.Add<MyUIButton>("MyButton", root);
			mb.bg = Scenes.Add<UISprite>("Bg", mb.transform);
			mb.useScale = true;
			mb.ignoreTimeScale = true;
			mb2 = Scenes.Add<MyUIButton>("MyButton2", root);
			// The second button's background is not assigned; the press check later expects it to
			// be found among the children.
			Scenes.Add<UISprite>("Bg", mb2.transform);

			sw = Scenes.Add<SwitchButton>("Switch", root);
			sw.bg = Scenes.Add<UISprite>("Bg", sw.transform);
			sw.text = Scenes.Add<UILabel>("Text", sw.transform);
			// The text starts at -30 and the thumb at +40, so the mirrored off state is expected
			// at +30 and -40.
			sw.text.transform.localPosition = new Vector3(-30f, 0f, 0f);
			sw.thumb = Scenes.Go("Thumb", sw.transform).transform;
			sw.thumb.localPosition = new Vector3(40f, 0f, 0f);
			sw.onSprite = "switch_on";
			sw.offSprite = "switch_off";

			tcb = Scenes.Add<TextureChangeBtn>("TexBtn", root, typeof(UITexture));
			tcb.GetComponent<UITexture>().mainTexture = up;
			tcb.change = down;

			joy = Scenes.Add<UIJoystick>("Joystick", root);
			joy.thumb = Scenes.Go("Thumb", joy.transform).transform;

			target = Scenes.Add<UIEventListener>("Target", root);
			Scenes.Add<EventTransmiter>("Card", root).target = target;
			Scenes.Add<DragTarget>("Area", root).target = target;

			single = Scenes.Add<UISinglePress>("Press", root);
			fps = Scenes.Add<UILabel>("FPS", root, typeof(RealTimeFPS));
			inv = Scenes.Add<UIInvisibleWidget>("Hit", root);

			UIWidget w = Scenes.Add<UISprite>("Panel", root);
			w.drawCall = Scenes.Add<UIDrawCall>("DrawCall", root);
			// The particles copy this queue value; changing it later to 3200 must show up on the
			// next render callback.
			w.drawCall.renderQueue = 3100;
			bind = Scenes.Add<BindRenderQueueToWidget>("Particles", w.transform, typeof(MeshRenderer));
			bind.bindTarget = w;
			// The shared material keeps its default queue of 2000, which the last assertion checks
			// to confirm it was never edited.
			bind.GetComponent<MeshRenderer>().sharedMaterial = shared;
		});

		// Dialog: started and opened once awake; Hide once; shown again it hides again; Close destroys at the frame's end.
		Assert.Equal(new string[] { "start", "show", "opened" }, log);
		Assert.True(dlg.canClose);
		Assert.Single(btn.onPress.GetInvocationList());
		dlg.Hide();
		// A second Hide on an already hidden dialog adds no entries, and the Show right after it
		// also adds nothing, so the log holds exactly five items.
		dlg.Hide();
		dlg.Show();
		Assert.Equal(new string[] { "start", "show", "opened", "hide", "hided" }, log);
		dlg.gameObject.SetActive(false);
		// Show on a deactivated dialog reactivates its GameObject, and the Hide after it logs
		// show, opened, hide and hided from index 5.
		dlg.Show();
		Assert.True(dlg.gameObject.activeSelf);
		dlg.Hide();
		Assert.Equal(new string[] { "show", "opened", "hide", "hided" }, log.GetRange(5, 4));
		log.Clear();
		dlg2.Close();
		Assert.Equal(new string[] { "close" }, log);
		// Close logs at once, but the object only reads as destroyed, and onDestroy only fires,
		// after the frame.
		Host.Frame();
		Assert.False(dlg2);
		Assert.Equal(new string[] { "close", "destroy" }, log);

		// Press feedback on unscaled time: shrink and darken, then back.
		Time.timeScale = 0f;
		Scenes.Press(mb.gameObject, true);
		Host.Run(0.3f);
		Assert.Equal(0.9f, mb.transform.localScale.x, 3);
		Assert.Equal(Color.gray, mb.bg.color);
		Scenes.Press(mb.gameObject, false);
		Host.Run(0.3f);
		Assert.Equal(1f, mb.transform.localScale.x, 3);
		Assert.Equal(Color.white, mb.bg.color);
		Time.timeScale = 1f;
		// A button whose background is found among its children darkens it the same way.
		Scenes.Press(mb2.gameObject, true);
		Host.Run(0.3f);
		Assert.Equal(Color.gray, mb2.bg.color);
		Scenes.Press(mb2.gameObject, false);

		// Switch: Init to off, a tap back on; thumb and text mirror each time.
		sw.Init(false);
		// Init(false) sets the label, sprite, thumb and text position together: the thumb goes
		// from +40 to -40 and the text from -30 to +30.
		Assert.Equal("OFF", sw.text.text);
		Assert.Equal("switch_off", sw.bg.spriteName);
		Assert.Equal(-40f, sw.thumb.localPosition.x);
		Assert.Equal(30f, sw.text.transform.localPosition.x);
		Scenes.Tap(sw.gameObject);
		Assert.Equal("ON", sw.text.text);
		Assert.Equal("switch_on", sw.bg.spriteName);
		Assert.Equal(40f, sw.thumb.localPosition.x);

		// Press shows the change texture and Revert restores the original; the check uses
		// reference equality on the two Texture2D objects.
		tcb.Press();
		Assert.Same(down, tcb.GetComponent<UITexture>().mainTexture);
		tcb.Revert();
		Assert.Same(up, tcb.GetComponent<UITexture>().mainTexture);

		// Joystick: the thumb follows the pressing finger, clamped to its radius; others ignored.
		Vector2 move = Vector2.zero;
		bool dragging = false;
		joy.onDrag = v => move = v;
		joy.isDrag = b => dragging = b;
		// The touch position has to be set before Press, because the joystick reads
		// UICamera.currentTouch when the press arrives.
		UICamera.currentTouch.pos = new Vector2(740f, 360f);
		Scenes.Press(joy.gameObject, true);
		Assert.True(dragging);
		AssertNear(new Vector3(64f, 0f, 0f), joy.thumb.localPosition);
		// Move is the thumb offset divided by the 64 radius: 64/64 gives 1 at the clamp, and a
		// 16-unit offset later gives 0.25.
		AssertNear(new Vector3(1f, 0f, 0f), move);
		// A drag from touch id 1 is not the pressing finger, so the thumb stays at (64, 0) despite
		// the new position.
		UICamera.currentTouchID = 1;
		UICamera.currentTouch.pos = new Vector2(640f, 400f);
		joy.SendMessage("OnDrag", Vector2.zero);
		AssertNear(new Vector3(64f, 0f, 0f), joy.thumb.localPosition);
		UICamera.currentTouchID = 0;
		UICamera.currentTouch.pos = new Vector2(656f, 360f);
		joy.SendMessage("OnDrag", Vector2.zero);
		AssertNear(new Vector3(0.25f, 0f, 0f), move);
		Scenes.Press(joy.gameObject, false);
		Assert.False(dragging);
		// Releasing clears the dragging flag and returns the thumb to the centre.
		AssertNear(Vector3.zero, joy.thumb.localPosition);

		// Forwarding: taps and drags on the card or area reach the target's handlers as theirs.
		List<string> got = new List<string>();
		target.onClick = g => got.Add("click " + g.name);
		target.onPress = (g, b) => got.Add("press " + b + " " + g.name);
		target.onDragStart = g => got.Add("dragStart " + g.name);
		target.onDrag = (g, d) => got.Add("drag " + d.x + " " + g.name);
		target.onDragEnd = g => got.Add("dragEnd " + g.name);
		foreach (string n in new string[] { "Card", "Area" }) {
			GameObject go = GameObject.Find(n);
			Scenes.Tap(go);
			Drag(go, 5f);
		}
		// Each forwarded event carries the forwarding object (Card or Area) as its sender, in the
		// order press down, press up, click, drag start, drag, drag end.
		Assert.Equal(new string[] {
			"press True Card", "press False Card", "click Card", "dragStart Card", "drag 5 Card", "dragEnd Card",
			"press True Area", "press False Area", "click Area", "dragStart Area", "drag 5 Area", "dragEnd Area" }, got);

		// Single press: a second finger's press and release are dropped.
		got.Clear();
		single.onPress = (g, b) => got.Add("press " + b);
		single.onDrag = (g, d) => got.Add("drag");
		Scenes.Press(single.gameObject, true);
		// Touch id 1 is a second finger, so its press, drag and release are dropped; only touch
		// 0's events reach the handlers.
		UICamera.currentTouchID = 1;
		single.SendMessage("OnPress", true);
		single.SendMessage("OnDrag", Vector2.one);
		single.SendMessage("OnPress", false);
		UICamera.currentTouchID = 0;
		single.SendMessage("OnDrag", Vector2.one);
		single.SendMessage("OnPress", false);
		Assert.Equal(new string[] { "press True", "drag", "press False" }, got);

		// FPS counts real frames even while the game is paused.
		Time.timeScale = 0f;
		Host.Run(1.5f);
		// The count comes from real frames, so "FPS: 60" must show after 1.5 seconds even with
		// timeScale at 0.
		Assert.Equal("FPS: 60", fps.text);
		Time.timeScale = 1f;

		// The invisible widget still produces one quad (four vertices, UVs and colours) and a
		// texture, but no material.
		Assert.Equal(4, inv.geometry.verts.Count);
		Assert.Equal(4, inv.geometry.uvs.Count);
		Assert.Equal(4, inv.geometry.cols.Count);
		Assert.NotNull(inv.mainTexture);
		Assert.Null(inv.material);

		// The particle material follows the widget's draw call queue; the shared one is untouched.
		bind.SendMessage("OnWillRenderObject");
		// Reading renderer.material gives a per-renderer instance in Unity, which is why the queue
		// can follow the widget while shared stays at 2000.
		Assert.Equal(3100, bind.GetComponent<MeshRenderer>().material.renderQueue);
		bind.bindTarget.drawCall.renderQueue = 3200;
		bind.SendMessage("OnWillRenderObject");
		Assert.Equal(3200, bind.GetComponent<MeshRenderer>().material.renderQueue);
		Assert.Equal(2000, shared.renderQueue);
	}

	[Fact]
	public void Job23_PoolCamerasAndEffects() {
		Camera flipCam = null, blurCam = null, depthCam = null;
		FlyCam fly = null;
		Transform wp1 = null;
		LoadPieces(41, () => {
			// With maxSize 1, the pool keeps only one recycled object; the second one recycled
			// beyond that is destroyed.
			Scenes.Add<Pool>("Pool", null).maxSize = 1;
			WaypointCam path = Scenes.Add<WaypointCam>("Path", null);
			wp1 = Scenes.Go("WP1", path.transform).transform;
			wp1.position = new Vector3(0f, 0f, 40f);
			Scenes.Go("WP2", path.transform).transform.position = new Vector3(40f, 0f, 40f);
			fly = Scenes.Add<FlyCam>("FlyCam", null, typeof(Camera));
			fly.transform.position = new Vector3(0f, 0f, -20f);
			flipCam = Scenes.Add<FlipCamera>("Mirror", null, typeof(Camera)).camera;
			MyBlur blur = Scenes.Add<MyBlur>("Blur", null);
			blur.blurShader = Shader.Find("Custom/Blur");
			blurCam = blur.camera;
			depthCam = Scenes.Add<GetDepthTex>("Depth", null, typeof(Camera)).camera;
		});

		// Pool: recycled objects wait hidden under the pool and come back reset; past maxSize
		// they are destroyed.
		Pool pool = SceneSingleton<Pool>.Instance;
		GameObject a = pool.ReuseGO("Game/Display/Plane");
		GameObject b = pool.ReuseGO("Game/Display/Plane");
		Assert.NotSame(a, b);
		a.transform.position = new Vector3(3f, 4f, 5f);
		// The position set on a before recycling is wiped: when reused, a comes back at the origin
		// with no parent.
		pool.RecycleGO(a);
		pool.RecycleGO(b);
		Assert.False(a.activeSelf);
		Assert.Same(pool.transform, a.transform.parent);
		Host.Frame();
		// b was recycled while the pool already held a, so after the frame it reads as destroyed.
		Assert.False(b);
		Assert.Same(a, pool.ReuseGO("Game/Display/Plane"));
		Assert.True(a.activeSelf);
		Assert.Null(a.transform.parent);
		AssertNear(Vector3.zero, a.transform.position);
		// A second pool is destroyed as a duplicate and leaves the first one registered.
		Scenes.Add<Pool>("Pool2", null);
		Host.Frame();
		Assert.Same(pool, SceneSingleton<Pool>.Instance);

		// Fly-through: heads for the path's waypoints one after another.
		Assert.True(Host.RunUntil(() => (fly.transform.position - wp1.position).magnitude < 10f, 10f));

		FlipCamera flip = flipCam.GetComponent<FlipCamera>();
		// The three render callbacks are sent by hand; m00 of -1 means the projection's x axis is
		// mirrored, and disabling restores +1.
		flip.Enable(true);
		flip.SendMessage("OnPreCull");
		flip.SendMessage("OnPreRender");
		flip.SendMessage("OnPostRender");
		Assert.Equal(-1f, flipCam.projectionMatrix.m00);
		flip.Enable(false);
		Assert.Equal(1f, flipCam.projectionMatrix.m00);

		MyBlur myBlur = blurCam.GetComponent<MyBlur>();
		Assert.True(myBlur.enabled);
		// The material is built lazily from blurShader, and a second read returns the same
		// instance.
		Material m = myBlur.material;
		Assert.Same(Shader.Find("Custom/Blur"), m.shader);
		Assert.Same(m, myBlur.material);
		// OnRenderImage is non-public, so it is reached through reflection with two 1280x720
		// render textures.
		typeof(MyBlur).GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.NonPublic)
			.Invoke(myBlur, new object[] { new RenderTexture(1280, 720, 0), new RenderTexture(1280, 720, 0) });
		// Clearing the shader makes the material property return null.
		myBlur.blurShader = null;
		Assert.Null(myBlur.material);

		// The component must request both the depth and the depth-normals textures on its camera.
		Assert.Equal(DepthTextureMode.Depth | DepthTextureMode.DepthNormals, depthCam.depthTextureMode);
	}

	[Fact]
	public void DataExtension_FormatsAndNumbers() {
		Assert.Equal("05", 5.ToD2());
		Assert.Equal("12", 12.ToD2());
		// Negative input gives "00" instead of a signed value.
		Assert.Equal("00", (-3).ToD2());
		// 3725 seconds is 1 h 2 min 5 s; ToMinute shows only the minutes within the hour, "02:05",
		// while ToHour adds the hour.
		Assert.Equal("02:05", 3725.ToMinute());
		Assert.Equal("01:02:05", 3725.ToHour());
		Assert.Equal("2nd", 2.ToNO());
		Assert.Equal("21th", 21.ToNO());
		// The bounds may be given in either order and are inclusive, so 5 lies in (10, 1) and 1
		// lies in (1, 10).
		Assert.True(5f.IsBetween(10f, 1f));
		Assert.True(1f.IsBetween(1f, 10f));
		Assert.False(11f.IsBetween(1f, 10f));
		// Clamp also accepts reversed bounds: 15 clamped to (10, 1) gives 10.
		Assert.Equal(10, 15.Clamp(10, 1));
		// Mod always returns a non-negative result, so -1 mod 5 is 4, and a zero divisor gives 0
		// instead of throwing.
		Assert.Equal(4, (-1).Mod(5));
		Assert.Equal(0, 7.Mod(0));
		// ToEven picks the nearest even number (5.2 is closer to 6 than to 4), while CeilToEven
		// rounds up to an even number (4.2 gives 6).
		Assert.Equal(6, 5.2f.ToEven());
		Assert.Equal(6, 4.2f.CeilToEven());
		// 700 is 188 above 512 but 324 below 1024, so the nearer power of two is 512.
		Assert.Equal(512, 700.ToClosestPowerOfTwo());
		Assert.Equal(0, "x1".ParseInt());
		Assert.Equal(0, ((string)null).ParseInt());
		// "true" parses as false and "2" as true, so ParseBool does not read boolean words.
		Assert.False("true".ParseBool());
		Assert.True("2".ParseBool());
	}

	[Fact]
	public void Tools_ParsingAndPrefsArrays() {
		Assert.Equal(0, Tools.ParseInt(""));
		Assert.False(Tools.ParseBool("0"));
		Assert.True(Tools.GetBool("Missing", true));
		Tools.SetBool("Flag", false);
		Assert.False(Tools.GetBool("Flag", true));
		Tools.SetBoolArr("Arr", new bool[] { true, false, true });
		Assert.Equal("1,0,1", PlayerPrefs.GetString("Arr"));
		// Reading more entries than were stored pads the result with false, and reading fewer
		// truncates it.
		Assert.Equal(new bool[] { true, false, true, false, false }, Tools.GetBoolArr("Arr", 5));
		Assert.Equal(new bool[] { true, false }, Tools.GetBoolArr("Arr", 2));
		// A missing key with a length gives that many false values, and without a length it gives
		// null.
		Assert.Equal(new bool[3], Tools.GetBoolArr("Missing", 3));
		Assert.Null(Tools.GetBoolArr("Missing"));
		Tools.SetList("List", new List<int> { 3, -1, 20 });
		Assert.Equal("3,-1,20", PlayerPrefs.GetString("List"));
		Assert.Equal(new int[] { 3, -1, 20 }, Tools.GetIntArr("List"));
		// The channels are given on a 0-255 scale: 255 becomes 1 and 51 becomes 0.2.
		Color c = Tools.NewColor(255, 0, 51);
		Assert.Equal(1f, c.r, 2);
		Assert.Equal(0.2f, c.b, 2);
	}

	[Fact]
	public void IListExtension_FindAndActivePart() {
		GameObject[] gos = new GameObject[] { Scenes.Go("btn_ok", null), Scenes.Go("btn_no", null), Scenes.Go("icon", null) };
		Assert.Same(gos[1], gos.FindElement("btn_no"));
		// FindElement needs an exact name match, while FindElements matches the "btn" part of both
		// button names.
		Assert.Null(gos.FindElement("btn"));
		Assert.Equal(new GameObject[] { gos[0], gos[1] }, gos.FindElements("btn"));
		// ActivePart(n) keeps the first n elements active and deactivates the rest; with 0, every
		// element is off.
		gos.ActivePart(2);
		Assert.True(gos[0].activeSelf && gos[1].activeSelf && !gos[2].activeSelf);
		gos.ActivePart(0);
		Assert.False(gos[0].activeSelf || gos[1].activeSelf);
		Assert.Equal("a-b-c", new string[] { "a", "b", "c" }.Join("-"));
		Assert.Equal("", new int[0].Join(","));

		// Hidden under an inactive parent, an object stays hidden when the parent shows again.
		GameObject parent = Scenes.Go("Parent", null);
		UISprite[] kids = Scenes.Kids<UISprite>(parent.transform, "kid", 3);
		// The three hiding calls are made while the parent is inactive, and all three must keep
		// their objects' activeSelf false once the parent returns.
		parent.SetActive(false);
		kids[0].ActiveGO(false);
		Tools.ActiveGO(kids[1], false);
		Tools.Active(kids[2].gameObject, false);
		parent.SetActive(true);
		Assert.DoesNotContain(kids, k => k.gameObject.activeSelf);
	}

	[Fact]
	public void Tools_InvokeTimers() {
		// Repeats come after the delay, then every period; a tagged call may schedule its tag again.
		List<double> at = new List<double>();
		// Two repeaters, one untagged and one tagged "repeat", both with a 0.5 delay, a 1 second
		// period and 3 runs, so each time 0.5, 1.5 and 2.5 appears twice.
		Tools.InvokeRepeating(() => at.Add(Math.Round(Time.time, 1)), 0.5f, 1f, 3);
		Tools.InvokeRepeating("repeat", () => at.Add(Math.Round(Time.time, 1)), 0.5f, 1f, 3);
		int again = 0;
		System.Action tagged = null;
		// The tagged call reschedules its own tag from inside itself: it runs at 0.2 and 0.4,
		// stops once again reaches 2, and then IsInvoking reports nothing pending.
		tagged = () => {
			if (++again < 2) Tools.Invoke("again", tagged, 0.2f);
		};
		Tools.Invoke("again", tagged, 0.2f);
		Host.Run(4f);
		Assert.Equal(new double[] { 0.5, 0.5, 1.5, 1.5, 2.5, 2.5 }, at);
		Assert.Equal(2, again);
		Assert.False(Tools.IsInvoking("again"));
	}

	// Phone.Init runs once; its statics are set back so it can be run for another screen.
	static void InitPhone(int w, int h, float dpi) {
		Type t = typeof(Phone);
		BindingFlags f = BindingFlags.Static | BindingFlags.NonPublic;
		// Clearing _hasInit is what makes the next Init recompute; the other three statics are put
		// back to their starting values so results from earlier screens don't carry over.
		t.GetField("_hasInit", f).SetValue(null, false);
		t.GetField("_isLandscape", f).SetValue(null, true);
		t.GetField("_scaledWidth", f).SetValue(null, Phone.MAX);
		t.GetField("_scaledHeight", f).SetValue(null, Phone.MIN);
		Screen.width = w;
		Screen.height = h;
		Screen.dpi = dpi;
		Phone.Init();
	}

	[Fact]
	public void Phone_Scaling() {
		try {
			InitPhone(1280, 720, 320f);
			Assert.True(Phone.IsLandScape && !Phone.IsLittlePhone);
			Assert.Equal(new Vector2(1280f, 720f), new Vector2(Phone.ScaledWidth, Phone.ScaledHeight));
			Assert.Equal(new Vector2(1f, 1f), new Vector2(Phone.XScale, Phone.YScale));
			// At 320 dpi, a 100-unit x scales to 46.875, a factor of 0.46875.
			Assert.Equal(46.875f, Phone.ScaleVector2ByDpi(new Vector2(100f, 0f)).x, 3);
			Screen.width = 640;
			// With _hasInit still set, a second Init ignores the new 640 width, so XScale stays 1.
			Phone.Init();
			Assert.Equal(1f, Phone.XScale);

			// Wider than 16:9 grows the width; no dpi falls back to the smaller axis scale.
			InitPhone(2160, 1080, 0f);
			// 2160x1080 is 2:1, wider than 16:9, so the height stays at 720 and the width grows to
			// 720 × 2 = 1440.
			Assert.Equal(1440f, Phone.ScaledWidth, 2);
			Assert.Equal(720f, Phone.ScaledHeight, 2);
			Assert.Equal(1280f / 2160f, Phone.XScale, 4);
			Assert.Equal(720f / 1080f, Phone.YScale, 4);
			// With dpi 0, the smaller of the two axis scales is used: 1280/2160 ≈ 0.593 is below
			// 720/1080 ≈ 0.667.
			Assert.Equal(1280f / 2160f, Phone.ScaleVector2ByDpi(Vector2.one).y, 4);

			// 4:3 grows the height.
			InitPhone(1024, 768, 320f);
			// 1024x768 is 4:3, so the width stays at 1280 and the height grows to 1280 × 768 /
			// 1024 = 960.
			Assert.Equal(1280f, Phone.ScaledWidth, 2);
			Assert.Equal(960f, Phone.ScaledHeight, 2);

			// Portrait swaps the sides; a tall one grows the height.
			InitPhone(1080, 2160, 320f);
			Assert.False(Phone.IsLandScape);
			// In portrait the reference sides swap to 720 wide; 1080x2160 is tall, so the height
			// grows to 1440, and the scales become 720/1080 and 1280/2160.
			Assert.Equal(720f, Phone.ScaledWidth, 2);
			Assert.Equal(1440f, Phone.ScaledHeight, 2);
			Assert.Equal(720f / 1080f, Phone.XScale, 4);
			Assert.Equal(1280f / 2160f, Phone.YScale, 4);
		} finally {
			// Running in finally restores a 1280x720 landscape Phone even when an assertion fails,
			// so later tests don't inherit another screen.
			InitPhone(1280, 720, 320f);
		}
	}
}

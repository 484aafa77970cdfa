// The host example does the engine's part: these builders stand for the scenes. Each makes the
// objects that the scripts find, with the components they take from them and the fields that the
// engine's inspector would set; art is a blank placeholder.
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class host
{
	// Cells are 954 * 0.13782 apart on game_pad, centred from x 83 and y 98.
	public const float cell = 954 * 0.13782f;

	/// <summary>
	/// Parents the new object first, so the anchored position and size set next belong to it in its
	/// place under that parent; a null parent leaves it a root.
	/// </summary>
	static GameObject make(string name, GameObject parent, float x, float y, float width = 100, float height = 100)
	{
		var o = new GameObject(name);
		if (parent != null) o.transform.SetParent(parent.transform, false);
		var rect = (RectTransform)o.transform;
		rect.anchoredPosition = new Vector2(x, y);
		rect.size = new Vector2(width, height);
		return o;
	}

	/// <summary>
	/// Only a shorthand for AddComponent; the new() constraint limits it to components with a
	/// public parameterless constructor.
	/// </summary>
	static T add<T>(GameObject o) where T : Component, new()
	{
		return o.AddComponent<T>();
	}

	/// <summary>
	/// The engine calls this on every scene load, after it has destroyed the old scene's objects.
	/// Setting loaded makes host.frames run one more frame so the new scripts start, and the event
	/// table is cleared because its keys are the destroyed objects. The 1920 x 1080 Canvas root
	/// matches the area that on_screen accepts.
	/// </summary>
	void build(string scene)
	{
		write("scene " + scene);
		loaded = true;
		events.Clear();
		var canvas = make("Canvas", null, 0, 0, 1920, 1080);
		// The name levels builds the chapter menu; every other name is a level, with main as the
		// sandbox.
		if (scene == "levels") build_levels(canvas);
		else build_level(canvas, scene);
	}

	void build_levels(GameObject canvas)
	{
		// The menu's sl_handle sits on EventSystem beside an AudioSource, and the chapter, stage
		// and corner buttons below all call into this one instance.
		var eventsystem = make("EventSystem", canvas, 0, 0);
		add<AudioSource>(eventsystem);
		var sl = add<sl_handle>(eventsystem);
		sl.circle_lock = new Sprite("circle_lock");
		add<Animation>(make("img_robot", canvas, 1500, 500));
		var content = make("Content", canvas, 0, 0, 1920, 1080);
		for (int f = 1; f <= 4; f++)
		{
			// A copy per pass: without it the lambda would capture the shared loop variable and
			// see 5, its value after the loop, on every click.
			int fasl = f;
			var btn = make("btn_fasl" + f, content, 300 * f, 600, 250, 250);
			add<Image>(btn);
			// Start enables the buttons of chapters 2 and 3 when they unlock; BtnF checks the 4th.
			add<Button>(btn).enabled = f == 1 || f == 4;
			add<Text>(make("txt_tedad", btn, 0, -100));
			on(btn, "click", () => sl.BtnF(fasl));
		}
		// Lock images exist only for chapters 2 and 3, at the same x as those chapters' buttons.
		for (int f = 2; f <= 3; f++) add<Image>(make("img_islockf" + f, content, 300 * f, 600));
		var places = new GameObject[5];
		// Index 0 stays empty so that places is indexed by chapter number, 1 to 4.
		for (int f = 1; f <= 4; f++) places[f] = make("fasl" + f + "_place", canvas, 0, 100, 1920, 1080);
		// Each chapter's buttons lie in a row from x 200, within the screen.
		int[] firsts = { 0, 1, 7, 13, 21 };
		// Stage m belongs to chapter 1 up to 6, 2 up to 12, 3 up to 20 and 4 up to 24, and firsts
		// holds each chapter's first stage: stage 8 gets x 200 * (8 - 7 + 1) = 400, and stage 20,
		// chapter 3's eighth and last, gets 1600.
		for (int m = 1; m <= 24; m++)
		{
			// marhale is copied for the click lambda for the same reason as fasl above.
			int marhale = m, fasl = m <= 6 ? 1 : m <= 12 ? 2 : m <= 20 ? 3 : 4;
			var btn = make("btn_m" + m, places[fasl], 200 * (m - firsts[fasl] + 1), 500);
			add<Image>(btn);
			add<Button>(btn);
			add<Text>(make("Text", btn, 0, 0)).text = m.ToString();
			on(btn, "click", () => sl.BtnM(marhale));
		}
		button(canvas, "btn_back", 100, 1000, sl.BtnBack);
		button(canvas, "btn_taghalob", 1800, 100, sl.taghalob);
		button(canvas, "btn_sandbox", 1800, 250, sl.sandbox);
		// Passes the site constant declared with host, which the host prints as an open line once
		// Application.OpenURL records it.
		button(canvas, "btn_site", 1800, 400, () => sl.showsite(site));

		// The intro panel fills the screen; intro_handle gets the panel and every part as fields.
		// Parts with no click of their own, such as the logos, pass a tap up to intro_back's
		// Pressed, because host.handler walks the parents.
		var intro_back = make("intro_back", canvas, 0, 0, 1920, 1080);
		add<Image>(intro_back);
		add<Button>(intro_back);
		var intro = add<intro_handle>(intro_back);
		intro.IntroPanel = intro_back;
		intro.RobiTexture = new Texture("robi");
		on(intro_back, "click", intro.Pressed);
		intro.MPlay = make("intro_MPlay", intro_back, 960, 500);
		add<RawImage>(intro.MPlay);
		on(intro.MPlay, "click", intro.MPPressed);
		intro.MSnd = make("MSnd", intro_back, 800, 200);
		add<RawImage>(intro.MSnd);
		add<Animation>(intro.MSnd);
		on(intro.MSnd, "click", intro.MSndPressed);
		intro.MAbout = make("MAbout", intro_back, 960, 200);
		add<RawImage>(intro.MAbout);
		on(intro.MAbout, "click", intro.MAPressed);
		intro.MExit = make("MExit", intro_back, 1120, 200);
		add<RawImage>(intro.MExit);
		on(intro.MExit, "click", intro.MExitPressed);
		intro.AldetixLogo = make("AldetixLogo", intro_back, 960, 540);
		add<Animation>(intro.AldetixLogo);
		intro.DalvemexLogo = make("DalvemexLogo", intro_back, 960, 700);
		add<RawImage>(intro.DalvemexLogo);
		add<Animation>(intro.DalvemexLogo);
		intro.DalvemexText = make("DalvemexText", intro_back, 960, 600);
		add<Animation>(intro.DalvemexText);
		intro.TouchMe = add<Text>(make("TouchMe", intro_back, 960, 100));
		intro.About_back = make("About_back", intro_back, 0, 0, 1920, 1080);
		// The About_back Image starts disabled, and hittable rejects a disabled Graphic, so taps
		// on it do nothing until some script enables it.
		add<Image>(intro.About_back).enabled = false;
		on(intro.About_back, "click", intro.MABPressed);
		intro.About_kadr = make("About_kadr", intro.About_back, 960, 540, 800, 600);
		add<Animation>(intro.About_kadr);
	}

	/// <summary>
	/// A null click is left unbound, since on ignores null handlers; a tap then bubbles to a
	/// parent's click, if any.
	/// </summary>
	GameObject button(GameObject parent, string name, float x, float y, Action click)
	{
		var btn = make(name, parent, x, y);
		add<Image>(btn);
		add<Button>(btn);
		on(btn, "click", click);
		return btn;
	}

	// A block prefab: named as action_creator compares them, with its own timeline_clicks for the
	// tap that deletes it.
	static GameObject block(string name, Texture progpause, Texture progstart)
	{
		// Built without a parent; build_level passes each block to engine.asset, which takes it
		// out of the scene, so only copies made with Instantiate take part in frames.
		var o = make(name, null, 0, 0);
		add<RawImage>(o);
		var clicks = add<timeline_clicks>(o);
		clicks.progpause = progpause;
		clicks.progstart = progstart;
		return o;
	}

	/// <summary>
	/// Public and static because host's put gesture also places walls on game_pad. Each wall
	/// carries a BoxCollider2D and its own Rigidbody2D, so the engine's trigger test can pair it
	/// with colliders on other bodies; names starting with r_divar also get the blink_divar tag and
	/// an Animation.
	/// </summary>
	public static GameObject wall(string name, GameObject parent, float x, float y)
	{
		var o = make(name, parent, x, y);
		add<RawImage>(o);
		add<BoxCollider2D>(o);
		add<Rigidbody2D>(o);
		if (name.StartsWith("r_divar"))
		{
			o.tag = "blink_divar";
			add<Animation>(o);
		}
		add<gp_chinesh>(o);
		return o;
	}

	public static GameObject marker(GameObject parent, float x, float y)
	{
		// The holder carries the position, and the returned object is the inner 60 x 60 inja at
		// the holder's origin, not the holder.
		var holder = make("inja_holder", parent, x, y);
		var inja = make("inja", holder, 0, 0, 60, 60);
		add<RawImage>(inja);
		add<Animation>(inja);
		add<BoxCollider2D>(inja);
		add<inja_handle>(inja);
		return inja;
	}

	void build_level(GameObject canvas, string scene)
	{
		// Only the scene named main is the sandbox: it adds wall prefabs and palette buttons and
		// skips the victory panel, header and tutorial.
		bool sandbox = scene == "main";
		// One pair of textures is shared by every block, the event system's timeline_clicks and
		// the start button.
		var progpause = new Texture("progpause");
		var progstart = new Texture("progstart");

		var forward = block("forward", progpause, progstart);
		var turnleft = block("turnleft", progpause, progstart);
		var repeat = block("repeat", progpause, progstart);
		// The repeat block's counter is an InputField starting at 3; host's type gesture replaces
		// its text, then reaches repeat_handler.chknum through the endedit lookup.
		var repeater = add<repeat_handler>(repeat);
		repeater.repeatline = make("repeatline", repeat, 0, 0);
		add<RawImage>(repeater.repeatline);
		repeater.repeattext = make("repeattext", repeat, 0, 60, 60, 40);
		add<InputField>(repeater.repeattext).text = "3";
		var checkforward = block("checkforward", progpause, progstart);
		var checker = add<chkforward_handler>(checkforward);
		checker.chkline = make("chkline", checkforward, 0, 0);
		add<RawImage>(checker.chkline);
		checker.chknot = make("chknot", checkforward, 0, 0);
		add<RawImage>(checker.chknot);
		// Both handlers point at the same four prefabs as action_creator below, so every script
		// refers to the one copy that engine.asset takes out of the scene.
		repeater.act_turn = checker.act_turn = turnleft;
		repeater.act_forward = checker.act_forward = forward;
		repeater.act_repeat = checker.act_repeat = repeat;
		repeater.act_chkforward = checker.act_chkforward = checkforward;
		// From here the prefabs are no longer in engine.objects, so frames give them no Start or
		// Update, and host.find, which searches through Resources, cannot reach them.
		foreach (var prefab in new[] { forward, turnleft, repeat, checkforward }) engine.asset(prefab);

		var eventsystem = make("EventSystem", canvas, 0, 0);
		// The sound starts as the scene is built, before any script's Start.
		add<AudioSource>(eventsystem).Play();
		var tl = add<timeline_clicks>(eventsystem);
		tl.progpause = progpause;
		tl.progstart = progstart;
		add<snd_handler>(eventsystem);
		if (sandbox)
		{
			tl.obj_divar = wall("divar", null, 0, 0);
			tl.obj_r_divar = wall("r_divar", null, 0, 0);
			engine.asset(tl.obj_divar);
			engine.asset(tl.obj_r_divar);
		}

		var timeline = make("timeline_panel", canvas, 500, 70, 1000, 140);
		var creator = add<action_creator>(timeline);
		creator.act_turn = turnleft;
		creator.act_forward = forward;
		creator.act_repeat = repeat;
		creator.act_chkforward = checkforward;
		creator.progstart = progstart;
		// Only enter and exit are bound on the timeline; a drag onto timeline_panel calls them
		// through host.hover, while the drop itself goes to the palette button's own handler.
		on(timeline, "enter", tl.tlenter);
		on(timeline, "exit", tl.tlexit);
		add<RawImage>(make("start", canvas, 58, 70));

		var list = make("list_panel", canvas, 1700, 600, 400, 800);
		add<Animation>(list);
		var tabs = add<list_clicks>(list);
		add<Image>(make("list_view", list, 0, 0, 400, 600));
		button(list, "tab_move", -150, 350, tabs.moveclick);
		button(list, "tab_croshes", -50, 350, tabs.croshesclick);
		button(list, "tab_ifs", 50, 350, tabs.ifsclick);
		button(list, "tab_start", 150, 350, tabs.startclick);
		// Places 3 to 5 get null handlers, so those three checks are shown, but press, drag and
		// drop find nothing on them or on their list_panel parent.
		palette(list, "btn_pturn", 0, tl.pturnpress, tl.pturndrag, tl.pturndrop);
		palette(list, "btn_pforward", 1, tl.pforwardpress, tl.pforwarddrag, tl.pforwarddrop);
		palette(list, "btn_pcheckforward", 2, tl.pchkfpress, tl.pchkfdrag, tl.pchkfdrop);
		palette(list, "btn_pcheckbackward", 3, null, null, null);
		palette(list, "btn_pcheckupside", 4, null, null, null);
		palette(list, "btn_pcheckdownside", 5, null, null, null);
		palette(list, "btn_prepeat", 6, tl.prepeatpress, tl.prepeatdrag, tl.prepeatdrop);
		if (sandbox)
		{
			palette(list, "btn_pdivar", 7, tl.pdivarpress, tl.pdivardrag, tl.pdivardrop);
			palette(list, "btn_pr_divar", 8, tl.pr_divarpress, tl.pr_divardrag, tl.pr_divardrop);
			palette(list, "btn_pstart", 9, tl.pstartpress, tl.pstartdrag, tl.pstartdrop);
		}

		// The start button has its own timeline_clicks, separate from the one on EventSystem; its
		// click is bound here, so host.handler returns it before reaching the block name checks.
		var progstart_btn = make("btn_progstart", canvas, 1800, 70);
		add<RawImage>(progstart_btn).texture = progstart;
		var starter = add<timeline_clicks>(progstart_btn);
		starter.progpause = progpause;
		starter.progstart = progstart;
		on(progstart_btn, "click", starter.startclick);
		// Neither arrow has a click, only down and up, which the hold gesture calls with a wait
		// between; next lies at x 1550 and previous at 20.
		foreach (var name in new[] { "btn_previous", "btn_next" })
		{
			var btn = button(canvas, name, name == "btn_next" ? 1550 : 20, 70, null);
			add<tml_btn_handle>(btn);
			on(btn, "down", name == "btn_next" ? tl.tmlnxt_down : tl.tmlprv_down);
			on(btn, "up", name == "btn_next" ? tl.tmlnxt_up : tl.tmlprv_up);
		}

		// The robot stands on a cell facing down; the probe isf is the cell ahead of it.
		var gamepad = make("game_pad", canvas, 400, 200, 954, 830);
		// PlayerParent sits at x 477, half of game_pad's 954 width. obj_player has no Rigidbody2D
		// of its own, so triggers treat it as part of PlayerParent's body, while isf carries its
		// own.
		var player_parent = make("PlayerParent", gamepad, 477, 760);
		add<gp_chinesh>(player_parent);
		add<Rigidbody2D>(player_parent);
		var player = make("obj_player", player_parent, 0, 0);
		add<Animation>(player);
		add<BoxCollider2D>(player);
		add<inja_checker>(player);
		// cell is 954 * 0.13782, about 131.48, so isf sits one cell below the player, the cell the
		// robot faces.
		var isf = make("isf", player_parent, 0, -cell);
		// Alpha 0 keeps the probe invisible while its collider still takes part in triggers.
		add<RawImage>(isf).color = new Color(1, 1, 1, 0);
		add<Animation>(isf);
		add<BoxCollider2D>(isf);
		add<Rigidbody2D>(isf);
		var probe = add<chk_handler>(isf);
		probe.t_mosbat = new Texture("mosbat");
		probe.t_manfi = new Texture("manfi");
		var moj = make("obj_moj", canvas, 1500, 300);
		add<RawImage>(moj).enabled = false;
		add<Animation>(moj);
		// The sandbox ends here, without the victory panel, header and tutorial.
		if (sandbox) return;

		// Everything after the first five characters of the scene name must be an integer, or
		// int.Parse throws; a seven-character name ending in 12 gives level 12.
		int level = int.Parse(scene.Substring(5));
		var victory = make("Victory_back", canvas, 0, 0, 1920, 1080);
		add<Animation>(victory);
		var won = add<victory_handle>(victory);
		// vic_btns starts 2000 below its panel, far under the 0 to 1080 range that on_screen
		// accepts, so its buttons stay out of the pointer's reach while it is there.
		won.vic_btns = make("vic_btns", victory, 0, -2000);
		// The captured level number is what BtnNxt receives.
		button(won.vic_btns, "btn_nxt", 700, 500, () => won.BtnNxt(level));
		button(won.vic_btns, "btn_rep", 960, 500, won.BtnRep);
		button(won.vic_btns, "btn_menu", 1220, 500, won.BtnMenu);
		var header = make("header", canvas, 960, 1040, 1920, 80);
		add<Animation>(header);
		var side = add<header_clicks>(header);
		button(header, "btn_b2m", -900, 0, side.b2mclick);
		tutorial(canvas, level);
	}

	void palette(GameObject list, string name, int place, Action press, Action drag, Action drop)
	{
		// Four buttons to a row, 100 apart from x -150, and rows 120 apart going down from y 200:
		// place 6 lands at x 50, y 80, and place 9 at x -50, y -40.
		var btn = make(name, list, -150 + 100 * (place % 4), 200 - 120 * (place / 4));
		add<RawImage>(btn);
		// Without a press handler nothing is bound, so the three handlers are bound together or
		// not at all.
		if (press == null) return;
		on(btn, "press", press);
		on(btn, "drag", drag);
		on(btn, "drop", drop);
	}

	void tutorial(GameObject canvas, int level)
	{
		// Only levels 1, 2, 4, 7, 13 and 14 have a tutorial.
		if (Array.IndexOf(new[] { 1, 2, 4, 7, 13, 14 }, level) < 0) return;
		var back = make("tut_back", canvas, 0, 0, 1920, 1080);
		add<Image>(back);
		// The chain picks the level script by number; its last branch is reached only for 14, the
		// one level left after the check above.
		on(back, "click", level == 1 ? add<level1>(back).BackClick : level == 2 ? add<level2>(back).BackClick : level == 4 ? add<level4>(back).BackClick
			: level == 7 ? add<level7>(back).BackClick : level == 13 ? add<level13>(back).BackClick : add<level14>(back).BackClick);
		var ostad = make("kadr_ostad", canvas, 500, 500, 600, 300);
		add<Animation>(ostad);
		add<Text>(make("txt_ostad", ostad, 0, 0, 500, 200));
		var robi = make("kadr_robi", canvas, 1400, 500, 600, 300);
		add<Animation>(robi);
		add<Text>(make("txt_robi", robi, 0, 0, 500, 200));
		// Only levels 1 and 7 get the pointing hand.
		if (level == 1 || level == 7)
		{
			var hand = make("img_hand", canvas, 1700, 400);
			add<Animation>(hand);
			add<hand_handle>(hand);
		}
		// The hint images depend on the level and lie 150 apart from x 600; levels 1, 2 and 4 get
		// none.
		string[] hints = level == 7 ? new[] { "img_rep", "img_trn", "img_frw" } : level == 13 ? new[] { "img_chkf", "img_trn", "img_frw" } : level == 14 ? new[] { "img_chkf", "img_rep" } : new string[0];
		for (int i = 0; i < hints.Length; i++) add<Image>(make(hints[i], canvas, 600 + 150 * i, 300));
		// This extra image on level 7 starts with its Image disabled, so hittable rejects it.
		if (level == 7) add<Image>(make("img_repadadshower", canvas, 1000, 300)).enabled = false;
	}
}

/*
 * End-to-end tests of the game's scenes: each fact opens a scene through a host with a saved
 * level, drives it with text gestures such as tap, drag, put, type, hold and wait, and then checks
 * object state, saved preferences and printed lines. The gestures helpers build the common
 * starting points: a scene opened at a level, the menu past its splash, and a level already won. A
 * gesture string is split on '|' and each part goes to host.run in order, so the waits between
 * steps decide what the scene has done by the next step. Names such as "divar#2" or
 * "checkforward(Clone)/chknot" go to host.find as they stand. The tests run one at a time because
 * PlayerPrefs, the stub engine's object list and host.find are static and shared by every test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;
using static gestures;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The gestures and lookups that the tests share.
public static class gestures
{
	/// <summary>
	/// This goes through the static host.find, so helpers and tests can look names up without
	/// passing a host.
	/// </summary>
	public static GameObject find(string name) { return host.find(name); }

	public static void play(host h, string lines)
	{
		// Each part goes to run in order, and the bool that run returns is dropped; exit_quits
		// calls run directly because it needs that value.
		foreach (var line in lines.Split('|')) h.run(line);
	}

	// The menu, after the splash was skipped.
	public static host menu(int level = 1)
	{
		var h = at("levels", level);
		// A tap before the first wait is ignored by the splash, and the wait after the tap gives
		// the intro time to reach Mode 2, as the splash test checks.
		play(h, "wait 3|tap intro_back|wait 1");
		return h;
	}

	// A scene opened with that level saved.
	public static host at(string scene, int level = 1)
	{
		var h = new host();
		// The level is saved before open, so the scene already has it when it loads;
		// level_select_shows_the_saved_progress checks the labels straight after at().
		PlayerPrefs.SetInt("level", level);
		h.open(scene);
		return h;
	}

	// A level won: two markers ahead of the robot, reached by two forwards.
	public static host won(string scene, int level)
	{
		var h = at(scene, level);
		// Markers go at y 628 and 495, both at x 477, and the two forwards follow. The 4 s wait is
		// the one after which reaching_the_marker_wins_and_saves_the_next_level finds the victory
		// state.
		play(h, "put inja 477 628|put inja 477 495|drag btn_pforward onto timeline_panel|drag btn_pforward onto timeline_panel|tap btn_progstart|wait 4");
		return h;
	}

	/// <summary>
	/// The cast holds for any object, because every stub GameObject has a RectTransform as its
	/// transform.
	/// </summary>
	public static float y(string name) { return ((RectTransform)find(name).transform).anchoredPosition.y; }
	/// <summary>
	/// The action_creator on timeline_panel keeps only the top-level blocks in _myActions; nested
	/// blocks are kept by the repeat and check handlers.
	/// </summary>
	public static action_creator creator() { return find("timeline_panel").GetComponent<action_creator>(); }
}

// One test a job of shared/jobs.md, through the host's scenes and gestures.
public class JobsTests
{
	[Fact]
	public void splash_ignores_an_early_tap_then_a_tap_shows_the_menu()
	{
		var h = new host();
		// A key press and a tap right after start leave Mode at 0, so the splash ignores input
		// until its wait has passed.
		h.run("key Space");
		h.run("tap intro_back");
		Assert.Equal(0, find("intro_back").GetComponent<intro_handle>().Mode);
		// Three seconds in, the tap is taken; one more second brings Mode to 2 with the music
		// playing, the play button shown and the exit button's alpha above 0.85.
		play(h, "wait 3|tap intro_back|wait 1");
		Assert.Equal(2, find("intro_back").GetComponent<intro_handle>().Mode);
		Assert.True(find("EventSystem").GetComponent<AudioSource>().isPlaying);
		Assert.True(find("intro_MPlay").GetComponent<RawImage>().enabled);
		Assert.True(find("MExit").GetComponent<RawImage>().color.a > 0.85f);
	}

	[Fact]
	public void sound_off_is_saved_and_kept_at_the_next_starts()
	{
		var h = menu();
		// Turning sound off stops the music and saves issnd as the string False. The empty default
		// makes the check fail if the key is missing.
		h.run("tap MSnd");
		Assert.False(find("EventSystem").GetComponent<AudioSource>().isPlaying);
		Assert.Equal("False", PlayerPrefs.GetString("issnd", ""));
		// Both the reopened menu and level3 start silent without another tap, so each reads the
		// saved flag when it loads.
		h.open("levels");
		play(h, "wait 3|tap intro_back");
		Assert.False(find("EventSystem").GetComponent<AudioSource>().isPlaying);
		h.open("level3");
		Assert.False(find("EventSystem").GetComponent<AudioSource>().isPlaying);
		// After the tap in level3 and the MSnd tap in the reopened menu, the menu's music must be
		// playing again.
		h.run("tap MSnd");
		h.open("levels");
		play(h, "wait 3|tap intro_back|tap MSnd");
		Assert.True(find("EventSystem").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void about_opens_and_its_close_waits_for_the_show_animation()
	{
		var h = menu();
		h.run("tap MAbout");
		Assert.True(find("About_back").GetComponent<Image>().enabled);
		// A close tap straight after opening does nothing while the show animation runs; after one
		// second the same tap hides the panel and plays about_hide.
		h.run("tap About_back");
		Assert.True(find("About_back").GetComponent<Image>().enabled);
		play(h, "wait 1|tap About_back");
		Assert.False(find("About_back").GetComponent<Image>().enabled);
		Assert.Equal("about_hide", find("About_kadr").GetComponent<Animation>().playing);
	}

	[Fact]
	public void exit_quits()
	{
		var h = menu();
		// Once the game has quit, run returns false, and "quit" is the last printed line.
		Assert.False(h.run("tap MExit"));
		Assert.Equal("quit", h.printed.Last());
	}

	[Fact]
	public void play_collapses_the_intro_and_the_robot_starts_2_s_later()
	{
		var h = menu();
		// Play collapses the intro to a y scale of 0 and stops it taking raycasts.
		h.run("tap intro_MPlay");
		Assert.Equal(0, find("intro_back").transform.localScale.y);
		Assert.False(find("intro_back").GetComponent<Image>().raycastTarget);
		// The checks at 1.5 s and again at 2.5 s place the robot's start between those two times
		// after Play.
		h.wait(1.5f);
		Assert.False(find("img_robot").GetComponent<Animation>().isPlaying);
		h.wait(1);
		Assert.True(find("img_robot").GetComponent<Animation>().isPlaying);
	}

	[Fact]
	public void level_select_shows_the_saved_progress()
	{
		// With 9 saved, level 10 shows the lock sprite and no number, while level 9 shows its
		// number.
		at("levels", 9);
		Assert.Equal("circle_lock", find("btn_m10").GetComponent<Image>().sprite.name);
		Assert.Equal("", find("btn_m10/Text").GetComponent<Text>().text);
		Assert.Equal("9", find("btn_m9/Text").GetComponent<Text>().text);
		// The finished chapter one reads 6/6, and chapter two reads 9 - 6 = 3 of 6. Chapter two is
		// unlocked and chapter three is still locked.
		Assert.Equal("6/6", find("btn_fasl1/txt_tedad").GetComponent<Text>().text);
		Assert.Equal("3/6", find("btn_fasl2/txt_tedad").GetComponent<Text>().text);
		Assert.False(find("img_islockf2").GetComponent<Image>().enabled);
		Assert.True(find("img_islockf3").GetComponent<Image>().enabled);
		// At the thresholds a chapter's label starts from 0.
		at("levels", 6);
		// With 6 saved, chapter two reads 6 - 6 = 0 of 6; with 12 saved, chapter three reads 12 -
		// 12 = 0 of 8.
		Assert.Equal("0/6", find("btn_fasl2/txt_tedad").GetComponent<Text>().text);
		at("levels", 12);
		Assert.Equal("0/8", find("btn_fasl3/txt_tedad").GetComponent<Text>().text);
	}

	[Fact]
	public void a_chapter_opens_and_back_goes_to_the_list_then_the_menu()
	{
		var h = menu(30);
		// With 30 saved, chapter four opens: isins becomes 4, fasl4_place moves to y 0 and
		// Content's bottom offset becomes 4000. The first back returns isins to 0 and the place to
		// y 100, and the second back restores the intro's y scale to 1.
		play(h, "tap intro_MPlay|tap btn_fasl4");
		Assert.Equal(4, find("EventSystem").GetComponent<sl_handle>().isins);
		Assert.Equal(0, find("fasl4_place").transform.position.y);
		Assert.Equal(4000, find("Content").GetComponent<RectTransform>().offsetMin.y);
		h.run("tap btn_back");
		Assert.Equal(0, find("EventSystem").GetComponent<sl_handle>().isins);
		Assert.Equal(100, find("fasl4_place").transform.position.y);
		h.run("tap btn_back");
		Assert.Equal(1, find("intro_back").transform.localScale.y);
	}

	[Fact]
	public void a_level_button_loads_its_level()
	{
		var h = at("levels", 20);
		// Chapter three is opened first, and its level 20 button then loads the level20 scene.
		play(h, "tap btn_fasl3|tap btn_m20");
		Assert.Equal("level20", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void unlock_all_saves_level_30()
	{
		var h = at("levels");
		// Starting from level 1, this one button saves 30; GetInt's default of 1 makes the check
		// fail if nothing was saved.
		h.run("tap btn_taghalob");
		Assert.Equal(30, PlayerPrefs.GetInt("level", 1));
	}

	[Fact]
	public void sandbox_loads_main()
	{
		var h = at("levels");
		h.run("tap btn_sandbox");
		Assert.Equal("main", SceneManager.GetActiveScene().name);
		// The wall palette button is found, which shows the sandbox palette was built in main.
		Assert.NotNull(find("btn_pdivar"));
	}

	[Fact]
	public void the_site_button_opens_the_address()
	{
		var h = at("levels");
		h.run("tap btn_site");
		// Opening the link shows up in printed as "open" followed by host.site.
		Assert.Contains("open " + host.site, h.printed);
	}

	[Fact]
	public void tabs_show_their_palette_and_the_repeat_tab_removes_the_hand_in_level7()
	{
		var h = at("main");
		// After tab_start, the wall and start buttons are shown and the forward button is hidden,
		// and the list background's red channel becomes 0.647. tab_ifs then swaps the wall button
		// for the check buttons.
		play(h, "tap tab_move|tap tab_start");
		Assert.True(find("btn_pdivar").GetComponent<RawImage>().enabled);
		Assert.True(find("btn_pstart").GetComponent<RawImage>().enabled);
		Assert.False(find("btn_pforward").GetComponent<RawImage>().enabled);
		Assert.Equal(0.647f, find("list_view").GetComponent<Image>().color.r);
		h.run("tap tab_ifs");
		Assert.False(find("btn_pdivar").GetComponent<RawImage>().enabled);
		Assert.True(find("btn_pcheckupside").GetComponent<RawImage>().enabled);
		// In level7 with 7 saved, the hand hint exists until the repeat tab is tapped; that tap
		// destroys the hint and shows the repeat button.
		h = at("level7", 7);
		Assert.NotNull(find("img_hand"));
		h.run("tap tab_croshes");
		Assert.Null(find("img_hand"));
		Assert.True(find("btn_prepeat").GetComponent<RawImage>().enabled);
	}

	[Fact]
	public void blocks_are_added_up_to_the_limit_and_the_second_forward_brings_the_hint_in_level1()
	{
		var h = at("level1");
		// Four taps step through and close the tutorial, which leaves tut_back at an x scale of 0.
		play(h, "tap tut_back|tap tut_back|tap tut_back|tap tut_back");
		Assert.Equal(0, find("tut_back").transform.localScale.x);
		// Of the three drags, only the forward and the turn are kept, so level1 stops at two
		// blocks. The refused forward brings the hint back at scale 1 with a font size of 46.
		play(h, "drag btn_pforward onto timeline_panel|drag btn_pturn onto timeline_panel|drag btn_pforward onto timeline_panel");
		Assert.Equal(new[] { "forward(Clone)", "turnleft(Clone)" }, creator()._myActions.Select(a => a.name));
		Assert.Equal(1, find("tut_back").transform.localScale.x);
		Assert.Equal(46, find("txt_ostad").GetComponent<Text>().fontSize);
		// The turn, the second block, sits at x 214.5, and both palette buttons end at the same y
		// after their drags.
		Assert.Equal(214.5f, find("turnleft(Clone)").GetComponent<RectTransform>().anchoredPosition.x);
		Assert.Equal(y("btn_pforward"), y("btn_pturn"));
	}

	[Fact]
	public void blocks_nest_in_a_repeat_a_check_and_its_else_marker()
	{
		var h = at("main");
		// Each palette button is dragged only while its tab is shown, so tabs are tapped between
		// the drags.
		play(h, "tap tab_croshes|drag btn_prepeat onto timeline_panel|tap tab_ifs|drag btn_pcheckforward onto timeline_panel|tap tab_move");
		// The path "checkforward(Clone)/chknot" names the else marker under the check, so the turn
		// goes into _mynotActions and the forward into _myActions.
		play(h, "drag btn_pforward onto repeat(Clone)|drag btn_pforward onto checkforward(Clone)|drag btn_pturn onto checkforward(Clone)/chknot");
		// Only the repeat and the check are top-level; nested blocks are not counted here.
		Assert.Equal(2, creator()._myActions.Count);
		Assert.Equal("forward(Clone)", find("repeat(Clone)").GetComponent<repeat_handler>()._myActions.Single().name);
		Assert.Equal("forward(Clone)", find("checkforward(Clone)").GetComponent<chkforward_handler>()._myActions.Single().name);
		Assert.Equal("turnleft(Clone)", find("checkforward(Clone)").GetComponent<chkforward_handler>()._mynotActions.Single().name);
		// The drop on chknot leaves no stray copy.
		Assert.NotNull(find("turnleft(Clone)"));
		Assert.Null(find("turnleft(Clone)#2"));
	}

	[Fact]
	public void a_repeat_count_takes_two_characters_and_empty_puts_back_3()
	{
		var h = at("main");
		// Typing 12345 keeps only "12", two characters, and an empty entry is replaced by "3".
		play(h, "tap tab_croshes|drag btn_prepeat onto timeline_panel|type repeattext 12345");
		Assert.Equal("12", find("repeattext").GetComponent<InputField>().text);
		h.run("type repeattext");
		Assert.Equal("3", find("repeattext").GetComponent<InputField>().text);
	}

	[Fact]
	public void a_long_timeline_shows_next_shifts_and_scrolls_back_to_0_at_most()
	{
		var h = at("main");
		// Sixteen forwards push act_tool past 1000, which enables next, while previous stays off
		// at the start.
		for (int i = 0; i < 16; i++) h.run("drag btn_pforward onto timeline_panel");
		Assert.True(creator().act_tool > 1000);
		Assert.True(find("btn_next").GetComponent<Button>().enabled);
		Assert.False(find("btn_previous").GetComponent<Button>().enabled);
		// The seventeenth forward shifts act_faselefasele to -54.5.
		h.run("drag btn_pforward onto timeline_panel");
		Assert.Equal(-54.5f, creator().act_faselefasele);
		// Holding next for 0.2 s moves it 35 further, from -54.5 to -89.5, and enables previous.
		h.run("hold btn_next 0.2");
		Assert.Equal(-89.5f, creator().act_faselefasele);
		Assert.True(find("btn_previous").GetComponent<Button>().enabled);
		// A full second on previous, five times the hold on next, stops at 0 instead of going
		// positive, and previous turns off again.
		h.run("hold btn_previous 1");
		Assert.Equal(0, creator().act_faselefasele);
		Assert.False(find("btn_previous").GetComponent<Button>().enabled);
	}

	[Fact]
	public void a_tap_deletes_a_block_and_a_repeat_or_a_check_with_its_children()
	{
		var h = at("main");
		// The repeat holds a turn and a nested check with its chknot. Tapping the repeat removes
		// all of them and the repeatline, which leaves only the first forward.
		play(h, "drag btn_pforward onto timeline_panel|tap tab_croshes|drag btn_prepeat onto timeline_panel|tap tab_move|drag btn_pturn onto repeat(Clone)");
		play(h, "tap tab_ifs|drag btn_pcheckforward onto repeat(Clone)|tap repeat(Clone)");
		Assert.Null(find("repeat(Clone)"));
		Assert.Null(find("turnleft(Clone)"));
		Assert.Null(find("repeatline"));
		Assert.Null(find("checkforward(Clone)"));
		Assert.Null(find("chknot"));
		// Tapping the last top-level block empties the list.
		h.run("tap forward(Clone)");
		Assert.Empty(creator()._myActions);
		// A check takes a nested repeat with its block, and its else blocks.
		play(h, "drag btn_pcheckforward onto timeline_panel|tap tab_croshes|drag btn_prepeat onto checkforward(Clone)|tap tab_move|drag btn_pforward onto repeat(Clone)");
		// Tapping the check removes its nested repeat, that repeat's forward and line, and the
		// turn in its else list.
		play(h, "drag btn_pturn onto checkforward(Clone)/chknot|tap checkforward(Clone)");
		Assert.Null(find("checkforward(Clone)"));
		Assert.Null(find("turnleft(Clone)"));
		Assert.Null(find("repeat(Clone)"));
		Assert.Null(find("repeatline"));
		Assert.Null(find("forward(Clone)"));
		Assert.Empty(creator()._myActions);
	}

	[Fact]
	public void a_run_moves_turns_and_puts_the_player_back()
	{
		var h = at("main");
		// The blocks are forward, left turn, forward. Starting the run swaps the button to the
		// pause texture and plays list_hide on the block list.
		play(h, "drag btn_pforward onto timeline_panel|drag btn_pturn onto timeline_panel|drag btn_pforward onto timeline_panel|tap btn_progstart");
		Assert.Equal("progpause", find("btn_progstart").GetComponent<RawImage>().texture.name);
		Assert.Equal("list_hide", find("list_panel").GetComponent<Animation>().playing);
		// After 3 s the player is at x 477 + host.cell and y 760 - host.cell, turned 90 degrees
		// about z, all compared to 2 decimal places.
		h.wait(3);
		var at_end = find("PlayerParent").GetComponent<RectTransform>().anchoredPosition;
		Assert.Equal(477 + host.cell, at_end.x, 2);
		Assert.Equal(760 - host.cell, at_end.y, 2);
		Assert.Equal(90, find("PlayerParent").transform.rotation.eulerz, 2);
		// Two seconds later the run is over: the player is back at y 760 with no rotation, and the
		// button shows progstart again.
		h.wait(2);
		Assert.Equal(760, y("PlayerParent"));
		Assert.Equal(0, find("PlayerParent").transform.rotation.eulerz, 2);
		Assert.False(find("btn_progstart").GetComponent<timeline_clicks>().isplaying);
		Assert.Equal("progstart", find("btn_progstart").GetComponent<RawImage>().texture.name);
	}

	[Fact]
	public void start_again_stops_the_run_at_once()
	{
		var h = at("main");
		// After 1.8 s, two of the three forwards are done, so the player is two cells below 760.
		play(h, "drag btn_pforward onto timeline_panel|drag btn_pforward onto timeline_panel|drag btn_pforward onto timeline_panel|tap btn_progstart|wait 1.8");
		Assert.Equal(760 - 2 * host.cell, y("PlayerParent"), 2);
		// The second tap ends the run. Within 0.2 s the player is back at 760, and it is still
		// there 2 s later, so no remaining step runs.
		play(h, "tap btn_progstart|wait 0.2");
		Assert.Equal(760, y("PlayerParent"));
		Assert.False(find("EventSystem").GetComponent<timeline_clicks>().isplaying);
		Assert.Equal("progstart", find("btn_progstart").GetComponent<RawImage>().texture.name);
		h.wait(2);
		Assert.Equal(760, y("PlayerParent"));
	}

	[Fact]
	public void reaching_the_marker_wins_and_saves_the_next_level()
	{
		var h = menu();
		play(h, "tap intro_MPlay|tap btn_fasl1|tap btn_m1|put inja 477 495|tap tut_back|tap tut_back|tap tut_back|tap tut_back");
		// The tut_back tap after the drags closes the hint that the second forward brings back in
		// level1, so the run starts with the hint closed.
		play(h, "drag btn_pforward onto timeline_panel|drag btn_pforward onto timeline_panel|tap tut_back|tap btn_progstart|wait 4");
		// Winning level1 saves 2 and brings the victory buttons to y 0. The player goes back to
		// 760 while the marker stays at 495, and no exception may be printed.
		Assert.Equal(2, PlayerPrefs.GetInt("level", 1));
		Assert.Equal(0, find("vic_btns").transform.position.y);
		Assert.Equal(760, y("PlayerParent"));
		Assert.Equal(495, y("inja_holder"));
		Assert.DoesNotContain(h.printed, l => l.Contains("Exception"));
	}

	[Fact]
	public void victory_buttons_go_next_replay_and_to_the_menu()
	{
		var h = won("level3", 3);
		// btn_rep reloads level3 with the victory buttons back out of view at y -2000.
		h.run("tap btn_rep");
		Assert.Equal("level3", SceneManager.GetActiveScene().name);
		Assert.Equal(-2000, find("vic_btns").transform.position.y);
		h = won("level3", 3);
		h.run("tap btn_nxt");
		Assert.Equal("level4", SceneManager.GetActiveScene().name);
		// With 21 saved, next from level20 leads to the levels scene with isins 3 rather than
		// another level. The scene is checked only after a 0.1 s wait.
		h = won("level20", 21);
		h.run("tap btn_nxt");
		h.wait(0.1f);
		Assert.Equal("levels", SceneManager.GetActiveScene().name);
		Assert.Equal(3, find("EventSystem").GetComponent<sl_handle>().isins);
		// Menu from level8 opens levels with isins 2 and the intro already collapsed, and
		// showIntro is saved as 0.
		h = won("level8", 8);
		h.run("tap btn_menu");
		h.wait(0.1f);
		Assert.Equal(2, find("EventSystem").GetComponent<sl_handle>().isins);
		Assert.Equal(0, find("intro_back").transform.localScale.y);
		Assert.Equal(0, PlayerPrefs.GetInt("showIntro", 0));
	}

	[Fact]
	public void header_back_opens_the_levels_chapter()
	{
		var h = at("level14", 14);
		// Back from level14 opens levels with isins 3, the same value that next from level20
		// gives.
		h.run("tap btn_b2m");
		h.wait(0.1f);
		Assert.Equal("levels", SceneManager.GetActiveScene().name);
		Assert.Equal(3, find("EventSystem").GetComponent<sl_handle>().isins);
	}

	[Theory]
	[InlineData("level2", 2)]
	[InlineData("level4", 2)]
	[InlineData("level7", 3)]
	[InlineData("level13", 4)]
	[InlineData("level14", 2)]
	public void each_tutorial_steps_to_its_end(string scene, int steps)
	{
		var h = at(scene, 24);
		// steps is the number of tut_back taps each tutorial takes, with 24 saved in every case.
		// For level7, two taps leave the hint, and the third removes it along with img_chkf.
		for (int i = 1; i < steps; i++) h.run("tap tut_back");
		Assert.NotNull(find("tut_back"));
		h.run("tap tut_back");
		Assert.Null(find("tut_back"));
		Assert.Null(find("img_chkf"));
		Assert.DoesNotContain(h.printed, l => l.Contains("Exception"));
	}

	[Fact]
	public void sandbox_walls_snap_to_a_cell_and_die_off_the_board()
	{
		var h = at("main");
		// The wall dropped at 120, 250 snaps to 83, 230, and the blinking wall dropped at 350, 640
		// snaps to 346, 626. The drop at 1200, 300 leaves no second wall.
		play(h, "drag btn_pdivar to 120 250|drag btn_pdivar to 1200 300|drag btn_pr_divar to 350 640");
		Assert.Equal(new Vector2(83, 230), find("divar(Clone)").GetComponent<RectTransform>().anchoredPosition);
		Assert.Equal(new Vector2(346, 626), find("r_divar(Clone)").GetComponent<RectTransform>().anchoredPosition);
		Assert.Null(find("divar(Clone)#2"));
		// The palette button returns to y 80 after its drags.
		Assert.Equal(80, y("btn_pdivar"));
		var blinked = false;
		// The animation is checked after each single frame, so a blink that starts and ends within
		// the 80 frames still counts.
		for (int frame = 0; frame < 80; frame++)
		{
			h.frames(1);
			blinked |= find("r_divar(Clone)").GetComponent<Animation>().playing == "divar_cheshmak";
		}
		Assert.True(blinked);
	}

	[Fact]
	public void sandbox_pieces_move_and_go_back_from_an_occupied_cell()
	{
		var h = at("main");
		// Walls are put at 216, 495 and 609, 230, and divar is then dragged and snaps to 346, 626.
		play(h, "put divar 216 495|put divar 609 230|drag divar to 350 640");
		Assert.Equal(new Vector2(346, 626), find("divar").GetComponent<RectTransform>().anchoredPosition);
		// A drop near the wall at 609, 230 is refused, and the piece returns to 346, 626.
		h.run("drag divar to 600 240");
		Assert.Equal(new Vector2(346, 626), find("divar").GetComponent<RectTransform>().anchoredPosition);
		// A wall is occupied still when the piece then also enters the probe, or leaves a wall beside it.
		play(h, "drag divar#2 to 83 626|drag divar#2 to 400 626");
		Assert.Equal(new Vector2(83, 626), find("divar#2").GetComponent<RectTransform>().anchoredPosition);
		// The move from 346, 230 onto the wall at 739, 230 is refused, so the piece stays at 346,
		// 230.
		play(h, "put divar 609 230|put divar 739 230|drag divar to 346 230|drag divar to 739 230");
		Assert.Equal(new Vector2(346, 230), find("divar").GetComponent<RectTransform>().anchoredPosition);
		// A drag off the board leaves the player at y 760. Dragging obj_player moves PlayerParent,
		// which snaps from 80, 100 to 83, 98.
		h.run("drag PlayerParent to 1100 300");
		Assert.Equal(760, y("PlayerParent"));
		h.run("drag obj_player to 80 100");
		Assert.Equal(new Vector2(83, 98), find("PlayerParent").GetComponent<RectTransform>().anchoredPosition);
	}

	[Fact]
	public void pieces_stay_outside_main_and_while_running()
	{
		// A put wall cannot be dragged in level5, nor in main while a run is going, so both stay
		// at y 495.
		var h = at("level5", 5);
		play(h, "put divar 216 495|drag divar to 350 640");
		Assert.Equal(495, y("divar"));
		h = at("main");
		play(h, "put divar 216 495|drag btn_pforward onto timeline_panel|tap btn_progstart|drag divar to 350 640");
		Assert.Equal(495, y("divar"));
	}

	[Fact]
	public void a_run_hides_one_blinking_wall_any_of_them_and_they_blink_again()
	{
		var h = at("main");
		// There are two blinking walls and a single turn block. In each of the 16 runs exactly one
		// wall is hidden 1 s in, and 2 s later both are active with their colliders enabled.
		play(h, "put r_divar 83 98|put r_divar 872 98|drag btn_pturn onto timeline_panel");
		var walls = new[] { find("r_divar"), find("r_divar#2") };
		var hidden = new int[2];
		for (int run = 0; run < 16; run++)
		{
			play(h, "tap btn_progstart|wait 1");
			Assert.Equal(1, walls.Count(w => !w.activeSelf));
			// hidden counts how often each wall was the one hidden, and every count must end above
			// 0.
			for (int i = 0; i < 2; i++) hidden[i] += walls[i].activeSelf ? 0 : 1;
			h.wait(2);
			Assert.All(walls, w => Assert.True(w.activeSelf && w.GetComponent<BoxCollider2D>().enabled));
		}
		Assert.All(hidden, n => Assert.True(n > 0));
		var blinked = new bool[2];
		// After the runs, 80 single frames must catch each wall's animation playing at least once.
		for (int frame = 0; frame < 80; frame++)
		{
			h.frames(1);
			for (int i = 0; i < 2; i++) blinked[i] |= walls[i].GetComponent<Animation>().isPlaying;
		}
		Assert.Equal(new[] { true, true }, blinked);
	}
}

/*
 * Rule tests drive the game through a host, feeding it gesture scripts whose steps are split by
 * "|" (tap, drag, key, put, type, wait), and then read scene objects found by name. Each test
 * builds its host with host(), menu or at and checks what the run left behind. Those checks cover
 * a handle's Mode or isins value, transform positions and scales, the player's animation, the
 * printed log, and the "level" PlayerPrefs value.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;
using static gestures;

// The rules that the jobs rest on: their branches and refusals.
public class RulesTests
{
	[Fact]
	public void left_alone_the_splash_ends_and_touch_me_blinks()
	{
		var h = new host();
		h.wait(9);
		Assert.Equal(1, find("intro_back").GetComponent<intro_handle>().Mode);
		Assert.Equal("robi", find("DalvemexLogo").GetComponent<RawImage>().texture.name);
		float brightest = 0;
		// The alpha is sampled over 100 frames and only the peak is kept, so the blink is caught
		// whatever phase it starts in.
		for (int i = 0; i < 100; i++)
		{
			h.frames(1);
			brightest = System.Math.Max(brightest, find("TouchMe").GetComponent<Text>().color.a);
		}
		Assert.True(brightest > 0.8f);
	}

	[Fact]
	public void escape_goes_back_one_layer_and_quits_on_the_menu()
	{
		var h = menu(30);
		play(h, "tap intro_MPlay|tap btn_fasl4|key Escape");
		Assert.Equal(0, find("EventSystem").GetComponent<sl_handle>().isins);
		Assert.Equal(100, find("fasl4_place").transform.position.y);
		Assert.Equal(0, find("intro_back").transform.localScale.y);
		// The first Escape only closed the chapter layer, leaving intro_back at scale y 0; this
		// second Escape brings the menu back to scale 1.
		h.run("key Escape");
		Assert.Equal(1, find("intro_back").transform.localScale.y);
		Assert.True(find("intro_MPlay").GetComponent<RawImage>().raycastTarget);
		// A run that returns false on the bare menu is what this test counts as quitting.
		Assert.False(h.run("key Escape"));
	}

	[Fact]
	public void locked_chapters_and_levels_are_refused()
	{
		var h = at("levels", 6);
		Assert.True(find("btn_fasl2").GetComponent<Button>().enabled);
		// Chapter 4 is refused and isins stays 0, while chapter 2 is enabled yet still refuses
		// level 7, so the scene stays "levels".
		play(h, "tap intro_back|tap btn_fasl4");
		Assert.Equal(0, find("EventSystem").GetComponent<sl_handle>().isins);
		play(h, "tap btn_fasl2|tap btn_m7");
		Assert.Equal(2, find("EventSystem").GetComponent<sl_handle>().isins);
		Assert.Equal("levels", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void level1_refuses_to_start_with_fewer_than_two_blocks()
	{
		var h = at("level1");
		// The four tut_back taps clear the tutorial, and then a single forward block is dropped.
		play(h, "tap tut_back|tap tut_back|tap tut_back|tap tut_back|drag btn_pforward onto timeline_panel|tap btn_progstart");
		Assert.False(find("btn_progstart").GetComponent<timeline_clicks>().isplaying);
		Assert.NotNull(find("img_hand"));
	}

	[Fact]
	public void a_level_needs_all_its_markers_and_progress_never_falls()
	{
		var h = at("level3", 5);
		// With one forward, level3 is not cleared: vic_btns stays at -2000 and btn_nxt leaves the
		// scene unchanged.
		play(h, "put inja 477 628|drag btn_pforward onto timeline_panel|tap btn_progstart|wait 3");
		Assert.Equal(-2000, find("vic_btns").transform.position.y);
		h.run("tap btn_nxt");
		Assert.Equal("level3", SceneManager.GetActiveScene().name);
		h = at("level1", 5);
		play(h, "put inja 477 628|tap tut_back|tap tut_back|tap tut_back|tap tut_back");
		play(h, "drag btn_pforward onto timeline_panel|drag btn_pforward onto timeline_panel|tap btn_progstart|wait 3");
		Assert.Equal(0, find("vic_btns").transform.position.y);
		// Clearing level1 after starting with 5 leaves the stored level at 5, not 1 or 2.
		Assert.Equal(5, PlayerPrefs.GetInt("level", 1));
	}

	[Fact]
	public void a_forward_into_a_wall_bumps_and_stays()
	{
		var h = at("main");
		// A second wall dropped on the same cell and moved off again leaves the first one there.
		play(h, "put divar 477 628|tap tab_start|drag btn_pdivar to 477 626|drag divar(Clone) to 83 98|tap tab_move");
		play(h, "drag btn_pforward onto timeline_panel|tap btn_progstart|wait 0.8");
		Assert.True(find("isf").GetComponent<chk_handler>().iscol);
		// A y of 760 is the start row, so the bump left the player in place.
		Assert.Equal(760, y("PlayerParent"));
		Assert.Equal("player_nmove", find("obj_player").GetComponent<Animation>().playing);
	}

	[Fact]
	public void a_check_runs_its_then_list_at_a_wall_and_its_else_list_otherwise()
	{
		foreach (var wall in new[] { false, true })
		{
			var h = at("main");
			if (wall) h.run("put divar 477 628");
			play(h, "tap tab_ifs|drag btn_pcheckforward onto timeline_panel|tap tab_move");
			play(h, "drag btn_pturn onto checkforward(Clone)|drag btn_pforward onto checkforward(Clone)/chknot|tap btn_progstart|wait 3.2");
			// With no wall, chknot's forward moves one cell, e.g. 760 - host.cell; at a wall the
			// turn gives a rotation of 90 and the player stays at 760.
			Assert.Equal(wall ? 760 : 760 - host.cell, y("PlayerParent"), 2);
			Assert.Equal(wall ? 90 : 0, find("PlayerParent").transform.rotation.eulerz, 2);
		}
	}

	[Fact]
	public void a_repeat_runs_its_blocks_as_many_times_as_its_count()
	{
		var h = at("main");
		play(h, "tap tab_croshes|drag btn_prepeat onto timeline_panel|tap tab_move|drag btn_pforward onto repeat(Clone)|type repeattext 2");
		play(h, "tap btn_progstart|wait 3");
		// A count of 2 around one forward moves the player two cells down from 760.
		Assert.Equal(760 - 2 * host.cell, y("PlayerParent"), 2);
		Assert.Equal("end of repeating", h.printed.Last());
		// A count that is no number repeats nothing, and the run still ends.
		play(h, "wait 2|type repeattext -|tap btn_progstart|wait 2");
		Assert.False(find("EventSystem").GetComponent<timeline_clicks>().isplaying);
	}

	[Fact]
	public void a_start_block_runs_the_program_again()
	{
		var h = at("main");
		// The start block sends the run back round, so one forward block moves the player two
		// cells within 2.5 and the run keeps playing.
		play(h, "drag btn_pforward onto timeline_panel|tap tab_start|drag btn_pstart onto timeline_panel|tap btn_progstart|wait 2.5");
		Assert.Equal(760 - 2 * host.cell, y("PlayerParent"), 2);
		Assert.True(find("EventSystem").GetComponent<timeline_clicks>().isplaying);
	}

	[Fact]
	public void deletes_are_refused_while_running()
	{
		var h = at("main");
		play(h, "drag btn_pforward onto timeline_panel|tap tab_croshes|drag btn_prepeat onto timeline_panel|tap btn_progstart");
		play(h, "tap forward(Clone)|tap repeat(Clone)");
		// Both taps land while the program runs, so both blocks stay in _myActions.
		Assert.Equal(2, creator()._myActions.Count);
	}
}

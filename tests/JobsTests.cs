using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/jobs.md, through the host's scenes and gestures.
public class JobsTests
{
	// The menu shown, as after the splash was skipped.
	static host menu()
	{
		var h = new host();
		h.run("wait 3");
		h.run("tap intro_back");
		h.wait(1);
		return h;
	}

	[Fact]
	public void run_in_level1_reaches_the_marker_and_wins()
	{
		var h = menu();
		foreach (var line in "tap intro_MPlay|tap btn_fasl1|tap btn_m1|put inja 477 495|tap tut_back|tap tut_back|tap tut_back|tap tut_back|drag btn_pforward onto timeline_panel|drag btn_pforward onto timeline_panel|tap tut_back|tap btn_progstart|wait 4".Split('|')) h.run(line);
		Assert.Equal(2, PlayerPrefs.GetInt("level", 1));
		Assert.Equal(0, host.find("vic_btns").transform.position.y);
	}
}

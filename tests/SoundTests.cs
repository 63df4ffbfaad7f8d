/*
 * Checks DefaultSoundManager's AudioSources after a login: BGM, SE and voice play and stop, and
 * the slider and mute settings are applied. Playing returns the sources on the manager's object
 * that are playing a given clip.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests : ServerTest
{
	static AudioSource[] Playing(string clip)
	{
		return DefaultSoundManager.Instance.gameObject.GetComponents<AudioSource>().Where(s => s.isPlaying && s.clip.name == clip).ToArray();
	}

	[Fact]
	public void SoundManagerPlaysStopsMutesAndFollowsTheSliders()
	{
		LoggedIn();
		Host.Step();
		DefaultSoundManager sound = DefaultSoundManager.Instance;
		AudioSource bgm = Assert.Single(Playing("bgm_title"));
		Host.Run(1);
		// PlayBGM with 0 and with 7 keeps the title music on the same source, while 2 replaces it
		// with bgm_stroll2.
		sound.PlayBGM(0);
		sound.PlayBGM(7);
		Assert.Same(bgm, Assert.Single(Playing("bgm_title")));
		sound.PlayBGM(2);
		Assert.Single(Playing("bgm_stroll2"));
		Assert.Empty(Playing("bgm_title"));

		sound.PlaySE(1);
		sound.PlaySE(1);
		sound.PlaySE(0);
		// Two calls for SE 1 play two se_tap sources, and SE 0 adds none.
		Assert.Equal(2, Playing("se_tap").Length);
		Host.Run(0.35f);
		Assert.Empty(Playing("se_tap"));
		sound.PlaySE(1);
		sound.StopSE();
		Assert.Empty(Playing("se_tap"));

		sound.PlayVoice(1);
		sound.PlayVoice(1);
		Assert.Single(Playing("voice_1"));
		Assert.True(sound.PlayingVoice());
		sound.StopVoice();
		Assert.False(sound.PlayingVoice());

		Program.Set("BGM_Slider 0.25");
		Program.Set("SE_Slider 0.5");
		Host.Step();
		// Slider values reach the BGM volume one frame later.
		Assert.Equal(1, Playing("bgm_stroll2")[0].volume);
		Host.Step();
		Assert.Equal(0.25f, Playing("bgm_stroll2")[0].volume);
		sound.PlaySE(1);
		Assert.Equal(0.5f, Playing("se_tap")[0].volume);
		sound.volume.Mute = true;
		Host.Step();
		Assert.All(sound.gameObject.GetComponents<AudioSource>(), source => Assert.True(source.mute));

		sound.StopBGM();
		Assert.False(sound.PlayingBGM());
		// Loading Opening after StopBGM starts the title music again.
		Host.Load("Opening");
		Host.Step();
		Assert.Single(Playing("bgm_title"));
		NoExceptionLogged();
	}
}

/*
 * Drives the title scene through a simulated player. Each test boots, advances simulated time with
 * Host.Run or Host.Step, and checks which title panels are visible, how many sound managers and
 * core managers exist, and when the title music starts.
 */
using UnityEngine;
using bakumatsu.api;
using Xunit;

public class TitleTests : PlayerTest
{
	[Fact]
	public void BootReachesTheTitleSetUpForAFirstLaunch()
	{
		Boot();
		Assert.True(Child("TitleCanvas/incRogo").activeSelf);
		Assert.True(Child("TitleCanvas/TermsDialog").activeSelf);
		Assert.False(Child("TitleCanvas/VerCheckDialog").activeSelf);
		Assert.False(Child("TitleCanvas/FixingUI/VersionText").activeSelf);
		Vector2 canvas = Child("TitleCanvas").GetComponent<RectTransform>().sizeDelta;
		// The layout width is fixed at 1080 by BakumatsuManager.rect.x.
		Assert.Equal(1080, BakumatsuManager.rect.x);
		// Every listed panel must have the same size as the title canvas, so none is drawn smaller
		// or larger than the screen.
		foreach (string panel in new[] { "FixingUI/TitleBackGround", "CompleteDialog", "VerCheckDialog", "TermsDialog", "incRogo", "PrivacyDialog" })
			Assert.Equal(canvas, Child("TitleCanvas/" + panel).GetComponent<RectTransform>().sizeDelta);
		NoExceptionLogged();
	}

	[Fact]
	public void LogoEndMakesOneSoundManagerAndPlaysTheTitleOnlyAfterTheTutorial()
	{
		Boot();
		// 2.1 seconds is enough for the logo to finish, so it is hidden after this and exactly one
		// sound manager exists.
		Host.Run(2.1f);
		Assert.False(Child("TitleCanvas/incRogo").activeSelf);
		Assert.Single(GameObject.FindGameObjectsWithTag("SoundManager"));
		Assert.False(DefaultSoundManager.Instance.PlayingBGM());

		// A second manager made from the same prefab is gone after one step, so the tagged count
		// stays at one.
		Object.Instantiate(Resources.Load("Prefab/DefaultSoundManager"));
		Host.Step();
		Assert.Single(GameObject.FindGameObjectsWithTag("SoundManager"));

		// Marking the tutorial as finished before relaunch makes the second boot skip the terms
		// dialog and start the title music.
		new UserDB().getUser().finishTutorial();
		Relaunch();
		Boot();
		Assert.False(Child("TitleCanvas/TermsDialog").activeSelf);
		// At 1.9 s no sound manager exists yet, and at 2.1 s music is playing, so the logo ends
		// between those two times.
		Host.Run(1.9f);
		Assert.Empty(GameObject.FindGameObjectsWithTag("SoundManager"));
		Host.Run(0.2f);
		Assert.True(DefaultSoundManager.Instance.PlayingBGM());
		NoExceptionLogged();
	}

	[Fact]
	public void ReloadedTitleKeepsOneOfEachManager()
	{
		Boot();
		Host.Step();
		// Reloading Start while the managers are still alive must not duplicate them: after three
		// steps each manager type has one instance.
		Application.LoadLevel("Start");
		Host.Step(3);
		Assert.Single(Host.FindAll<WebAPI>());
		Assert.Single(Host.FindAll<BakumatsuManager>());
		Assert.Single(Host.FindAll<FadeManager>());
		Assert.Single(Host.FindAll<Purchaser>());
		NoExceptionLogged();
	}
}

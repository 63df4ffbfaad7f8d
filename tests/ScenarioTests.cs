/*
 * Plays the ScenarioPart scene on Host's clock and checks its loading panel, its name dialog and
 * the Fade_Anim fades. Each Host.Run time sits on one side of an expected change. For example, the
 * panel is still present after 3.8 seconds and gone 0.3 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScenarioTests : PlayerTest
{
	[Fact]
	public void ScenarioPartShowsItsSceneAndClearsTheLoadingPanel()
	{
		Boot();
		Host.Run(2.1f);
		// A loading panel is placed in Canvas2 by hand, so the test can watch ScenarioPart remove
		// it.
		FadeManager.loading = (GameObject)Object.Instantiate(Resources.Load("Prefab/Lording_BG"));
		FadeManager.loading.transform.SetParent(GameObject.Find("Canvas2").transform, false);
		Program.Tap("TermsDialog/YES");
		Host.Step(3);
		Assert.Equal("ScenarioPart", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Scenario_Scene(Clone)"));
		Host.Run(3.8f);
		Assert.NotNull(GameObject.Find("Lording_BG(Clone)"));
		Host.Run(0.3f);
		Assert.Null(GameObject.Find("Lording_BG(Clone)"));

		Host.Run(0.5f);
		Program.Tap("NameDialog/Panel/Close");
		Host.Step();
		Assert.Null(GameObject.Find("NameDialog"));
		Assert.NotNull(GameObject.Find("Canvas-AdvUI"));
		NoExceptionLogged();
	}

	[Fact]
	public void FadesRunOverTheIntervalAndEndAtZeroOrOne()
	{
		Boot();
		Host.Load("ScenarioPart");
		Host.Step();
		Fade_Anim fade = Fade_Anim.Instance;
		SpriteRenderer face = GameObject.Find("face").GetComponent<SpriteRenderer>();
		bool done = false;
		fade.Fade_Anim_OUT(1, "face", () => done = true);
		Assert.True(Fade_Anim.isFading);
		Host.Run(0.5f);
		// Half way through a one-second fade-out, the alpha lies near 0.5.
		Assert.InRange(face.color.a, 0.4f, 0.6f);
		Assert.False(done);
		Host.Run(0.6f);
		Assert.Equal(0, face.color.a);
		Assert.True(done);
		Host.Step();
		// isFading is checked one frame after done became true.
		Assert.False(Fade_Anim.isFading);

		fade.Fade_Anim_IN(0.5f, "face");
		// A name with no sprite is passed too; the test expects no exception to be logged.
		fade.Fade_Anim_IN(0.5f, "nothing");
		Host.Run(0.6f);
		Assert.Equal(1, face.color.a);
		Assert.Equal(1, GameObject.Find("BG2").GetComponent<SpriteRenderer>().color.a);

		// A scene without one of the six sprites still fades the others.
		Object.Destroy(GameObject.Find("char2"));
		Host.Step(2);
		done = false;
		fade.Fade_Anim_OUT(0.5f, "face", () => done = true);
		Host.Run(0.6f);
		Assert.True(done);
		Assert.Equal(0, face.color.a);
		NoExceptionLogged();
	}

	[Fact]
	public void LoadingPanelPicksAPictureAndHidesItsDots()
	{
		GameObject panel = (GameObject)Object.Instantiate(Resources.Load("Prefab/Lording_BG"));
		Host.Step();
		string picture = panel.GetComponent<Image>().sprite.name;
		Assert.Matches("^[1-9]-1$", picture);
		// The picture is named digit-1, and Dot3 shows the same digit followed by -4.
		Assert.Equal(picture[0] + "-4", panel.transform.Find("Dot3").GetComponent<Image>().sprite.name);
		Assert.Null(GameObject.Find("Dot1"));
		// AddDot1 and Image_Change keep Dot1 hidden and pick another digit-1 picture.
		panel.GetComponent<Loading_Image>().AddDot1();
		panel.GetComponent<Loading_Image>().Image_Change();
		Assert.Null(GameObject.Find("Dot1"));
		Assert.Matches("^[1-9]-1$", panel.GetComponent<Image>().sprite.name);
	}
}

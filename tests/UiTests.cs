/*
 * Checks the widgets of the Top scene one after another: scroll pages, the fading scroll handle,
 * name entry, a tap counter, destroying objects, the door tween, and moving to Start. A second
 * test checks that RemovoSame keeps the first instance when its object is duplicated.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiTests : PlayerTest
{
	[Fact]
	public void TopSceneWidgetsDoTheirJobs()
	{
		Host.Load("Top");
		Host.Step();
		ScrollController scroll = GameObject.Find("Content").GetComponent<ScrollController>();
		// The scroll content starts with nine children.
		Assert.Equal(9, GameObject.Find("Content").transform.Children.Count());
		// Each page method fills cells starting from a given number. For example, the second page
		// gives a cell whose sprite is named "19" and whose text is "item:18".
		foreach ((Action page, int first) in new (Action, int)[] { (scroll.yorozu_instance1, 1), (scroll.yorozu_instance2, 19), (scroll.yorozu_instance3, 10) })
		{
			page();
			Transform lastCell = GameObject.Find("Content").transform.Find("Cell(Clone)");
			Assert.Equal(first.ToString(), lastCell.GetComponent<Image>().sprite.name);
			Assert.Equal("item:" + (first - 1), lastCell.Find("Text").GetComponent<Text>().text);
		}

		Assert.Equal(new Vector2(1080, 1920), GameObject.Find("Outing_BG").GetComponent<RectTransform>().sizeDelta);
		Image handle = GameObject.Find("Handle").GetComponent<Image>();
		// The handle is hidden at first and shows at half alpha while dragging. It stays visible
		// for one second after the drag ends and is hidden again 2.5 s after the drag ends.
		Assert.Equal(0, handle.alpha);
		Program.Send("ScrollView OnBeginDrag x");
		Host.Run(0.2f);
		Assert.Equal(0.5f, handle.alpha);
		Program.Send("ScrollView OnEndDrag x");
		Host.Run(1);
		Assert.Equal(0.5f, handle.alpha);
		Host.Run(1.5f);
		Assert.Equal(0, handle.alpha);

		Program.Set("InputnameField 坂本");
		Program.Tap("InputManage/Save");
		// The name is stored as Base64 of its UTF-8 bytes, and saving it sets the first name only,
		// leaving the family name empty.
		Assert.Equal(Convert.ToBase64String(Encoding.UTF8.GetBytes("坂本")), PlayerPrefs.GetString(InputManage.player_first_nameKey, null));
		Assert.Equal("坂本", InputManage.player_first_name);
		Assert.Equal("", InputManage.player_family_name);

		// Three taps leave Tap_Destroy in place, and the fourth removes it.
		for (int i = 0; i < 3; i++) Program.Tap("TapButton");
		Host.Step();
		Assert.NotNull(GameObject.Find("Tap_Destroy"));
		Program.Tap("TapButton");
		Host.Step();
		Assert.Null(GameObject.Find("Tap_Destroy"));

		Program.Send("Obj_Destory Gameobj_Destory");
		Host.Step();
		Assert.Null(GameObject.Find("Obj_Destory"));

		Animationheader door = GameObject.Find("Door").GetComponent<Animationheader>();
		// door_add stores the target under the "to" key. Adding the same entry a second time
		// throws ArgumentException.
		door.door_add(Animationheader.open_right_door, 0, 540);
		Assert.Equal(540f, Animationheader.open_right_door["to"]);
		Assert.Throws<ArgumentException>(() => door.door_add(Animationheader.open_right_door, 0, 540));
		// UpdateHandler moves the door's anchored x to the value it is given.
		Program.Send("Door UpdateHandler 120");
		Assert.Equal(120, door.GetComponent<RectTransform>().anchoredPosition.x);

		Program.Tap("ToStart");
		Host.Step();
		Assert.Equal("Start", Application.loadedLevelName);
		NoExceptionLogged();
	}

	[Fact]
	public void RemovoSameKeepsTheFirst()
	{
		Host.Load("Empty");
		// A sound manager is created before Opening loads. The duplicate made from Opening is then
		// removed, leaving the original's RemovoSame as the only one.
		UnityEngine.Object.Instantiate(Resources.Load("Prefab/DefaultSoundManager"));
		Host.Load("Opening");
		Host.Step();
		GameObject first = GameObject.Find("Opening");
		UnityEngine.Object.Instantiate(first);
		Host.Step();
		Assert.Same(first.GetComponent<RemovoSame>(), Assert.Single(Host.FindAll<RemovoSame>()));
		NoExceptionLogged();
	}
}

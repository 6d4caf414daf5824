/*
 * Reaches the level screen from the garage, pages a vertical scroll list whose pages sit 200 units
 * apart, and checks the selected level, locks, sprites, times, a folding bar and wheel torque in
 * the driving scene. The helper properties look up the selected level and the bar height from
 * named scene objects each time they are read, so they always reflect the current frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest {
	static void toLevels(){
		toGarage();
		// Select in the garage loads the level screen, and 0.1 seconds lets it finish its setup.
		Scenes.click("Select");
		Scenes.run(0.1f);
	}

	static int selectedLevel { get { return Scenes.get<UHLevelSelectionManager>("LevelSelectionManager").selectedLevelItem; } }
	static float barHeight { get { return Scenes.get<RectTransform>("LevelBar").sizeDelta.y; } }

	static void gotoPage(int page){
		Scenes.get<UHScrollRectPagination>("LevelList").gotoPage(page);
	}

	[Fact]
	public void levelScreenOpensOnHighestUnlockedLevelWithLocksToMatch(){
		// Value 3 unlocks levels up to index 3, so lock 3 is hidden and lock 4 shown.
		PlayerPrefs.SetInt("UHSWBASE_UNLOCKED_LEVEL_classic", 3);
		toLevels();
		Assert.Equal(-1440, Scenes.get<RectTransform>("LevelStrip").anchoredPosition.x);
		Assert.Equal(3, UHLevelManager.instance.selectedLevelIndex);
		Assert.Equal(3, selectedLevel);
		// Content y is the page times 200, here 3 × 200.
		Assert.Equal(600, Scenes.get<RectTransform>("LevelListContent").anchoredPosition.y);
		Assert.False(shown("Level3Lock"));
		Assert.True(shown("Level4Lock"));
		Assert.Equal("Level3", Scenes.get<Image>("Level3Display").sprite.name);
	}

	[Fact]
	public void levelScreenWithoutLevelManagerLoadsStartScene(){
		Scenes.launch();
		// Without the level manager, the level screen sends the game back to the start scene
		// within 0.2 seconds.
		Object.Destroy(UHLevelManager.instance.gameObject);
		SceneManager.LoadScene(Scenes.levelSelection);
		Scenes.run(0.2f);
		Assert.Equal(Scenes.start, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void selectedLevelItemsFollowSelectionUpToTenthLevel(){
		toLevels();
		Assert.Equal("01:00", Scenes.get<Text>("TotalTime").text);
		Assert.False(shown("SelectedLock"));
		gotoPage(4);
		// 0.6 seconds passes the half-second delay before a page switch takes effect.
		Scenes.run(0.6f);
		Assert.Equal("Level4", Scenes.get<Image>("SelectedDisplay").sprite.name);
		Assert.Equal("02:00", Scenes.get<Text>("TotalTime").text);
		Assert.Equal("01:25", Scenes.get<Text>("BestTime").text);
		Assert.True(shown("SelectedLock"));
		Scenes.get<UHLevelSelectionItemHandler>("SelectedLock").showIfLocked = false;
		Scenes.run(0.1f);
		Assert.False(shown("SelectedLock"));
		// Page 10 still shows Level9, so the selected display stops at the tenth level.
		gotoPage(10);
		Scenes.run(0.6f);
		Assert.Equal("Level9", Scenes.get<Image>("SelectedDisplay").sprite.name);
		Assert.Equal("03:15", Scenes.get<Text>("TotalTime").text);
	}

	[Fact]
	public void playStoresSelectedLevelAndLoadsDriving(){
		toLevels();
		gotoPage(2);
		Scenes.run(0.6f);
		Scenes.click("Play");
		Assert.Equal(2, UHLevelManager.instance.selectedLevelIndex);
		Assert.True(shown("LoadingScreen"));
		Assert.Equal(Scenes.driving, SceneManager.GetActiveScene().buildIndex);
	}

	[Theory]
	[InlineData(410, 2)]
	[InlineData(520, 3)]
	public void slowDragSettlesOnNearestPageWhileBarFoldsAndUnfolds(float y, int page){
		toLevels();
		var list = Scenes.get<ScrollRect>("LevelList");
		// Position 410 is 2.05 pages and 520 is 2.6, so the nearest pages are 2 and 3; after one
		// frame that level is already chosen and the bar is mid-fold.
		list.content.anchoredPosition = new Vector2(0, y);
		list.velocity = new Vector2(0, 20);
		Engine.frame(Scenes.frameTime);
		Assert.Equal(page, selectedLevel);
		Assert.InRange(barHeight, 1, 119);
		Scenes.run(1);
		Assert.Equal(page * 200, list.content.anchoredPosition.y);
		Assert.Equal(120, barHeight);
	}

	[Fact]
	public void fastDragTracksPageWithoutSelectingIt(){
		toLevels();
		var list = Scenes.get<ScrollRect>("LevelList");
		list.content.anchoredPosition = new Vector2(0, 830);
		// At 830, which is page 4.15, with velocity 80 the list tracks page 4 but the selection
		// stays at 0.
		list.velocity = new Vector2(0, 80);
		Scenes.run(0.2f);
		Assert.Equal(4, Scenes.get<UHScrollRectPagination>("LevelList").currentPage);
		Assert.Equal(0, selectedLevel);
	}

	[Fact]
	public void gotoPageFoldsBarThenSwitchesPageAfterHalfSecond(){
		toLevels();
		gotoPage(3);
		// At 0.25 seconds the bar is mid-fold and the selection unchanged; at 0.5 seconds the bar
		// is folded to 0 and page 3 is selected; three seconds later the bar is back at 120.
		Scenes.run(0.25f);
		Assert.Equal(0, selectedLevel);
		Assert.InRange(barHeight, 1, 119);
		Scenes.run(0.25f);
		Assert.Equal(0, barHeight);
		Assert.Equal(3, selectedLevel);
		Scenes.run(3);
		Assert.Equal(120, barHeight);
		Assert.Equal(600, Scenes.get<RectTransform>("LevelListContent").anchoredPosition.y);
	}

	[Fact]
	public void holdingWRaisesWheelTorqueToCapAndFrictionBringsItDown(){
		toLevels();
		Scenes.click("Play");
		var wheels = Scenes.get<UHVehiclePhysics>("Car").wheels;
		Engine.holdKey(KeyCode.W, true);
		// Two seconds of W caps torque at 100; a quarter second after release it has dropped by 40
		// to 60, and two more seconds settle it at 0.
		Scenes.run(2);
		Assert.All(wheels, wheel => Assert.Equal(100, wheel.motorTorque));
		Engine.holdKey(KeyCode.W, false);
		Scenes.run(0.25f);
		Assert.All(wheels, wheel => Assert.Equal(60, wheel.motorTorque));
		Scenes.run(2);
		Assert.All(wheels, wheel => Assert.Equal(0, wheel.motorTorque));
	}
}

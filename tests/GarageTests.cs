/*
 * Drives the consent, garage and car-selection screens through the Scenes helper by clicking named
 * objects, advancing simulated time and checking UI text, PlayerPrefs-backed stats and singletons.
 * Every test class derives from GameTest, whose constructor wipes PlayerPrefs so coins, choices
 * and purchases do not carry over between tests. Test parallelization is off for the assembly
 * because scenes, prefs and singletons are shared static state. Calling Scenes.launch again inside
 * one test keeps what earlier steps stored, which is how persistence is checked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest {
	protected GameTest(){
		PlayerPrefs.DeleteAll();
	}

	/// <summary>
	/// Ok passes the consent screen, and 5.1 seconds clears the five-second wait before the garage
	/// loads, as the consent test pins at 4.8 and 5.0 seconds.
	/// </summary>
	protected static void toGarage(){
		Scenes.launch();
		Scenes.click("Ok");
		Scenes.run(5.1f);
	}

	protected static bool shown(string name){
		return Scenes.objects[name].activeSelf;
	}
}

public class ConsentTests : GameTest {
	[Fact]
	public void okStartsAdsWithConsentAndLoadsMainSceneAfterWait(){
		Scenes.launch();
		Assert.True(GameAnalyticsSDK.GameAnalytics.initialized);
		Assert.True(shown("UserConsent"));
		Scenes.click("Ok");
		Assert.True(ConsoliAds.Instance.userConsent);
		Assert.False(shown("UserConsent"));
		// At 4.8 seconds the start scene is still active; 0.2 more reaches the five-second mark
		// and the garage scene loads.
		Scenes.run(4.8f);
		Assert.Equal(Scenes.start, SceneManager.GetActiveScene().buildIndex);
		Scenes.run(0.2f);
		Assert.Equal(Scenes.garage, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void noIsStoredSoLaterLaunchSkipsScreenWithoutAdConsent(){
		Scenes.launch();
		Scenes.click("No");
		Assert.False(ConsoliAds.Instance.userConsent);
		// A second launch in the same test keeps prefs, so the stored No hides the screen while
		// ads still initialize without consent.
		Scenes.launch();
		Assert.False(shown("UserConsent"));
		Assert.True(ConsoliAds.Instance.initialized);
		Assert.False(ConsoliAds.Instance.userConsent);
		Scenes.run(5);
		Assert.Equal(Scenes.garage, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void privacyPolicyOpensChosenStudioLink(){
		Scenes.launch();
		Scenes.click("PrivacyPolicy");
		// Application.lastURL records the address the button opened.
		Assert.Equal("http://www.studio-three.example/privacypolicy.html", Application.lastURL);
	}
}

public class GarageTests : GameTest {
	[Fact]
	public void coinsTextShowsStoredCoinsAndFollowsChange(){
		UserStatsManger.coins = 250;
		toGarage();
		Assert.Equal("250", Scenes.get<Text>("Coins").text);
		UserStatsManger.coins = 40;
		// A tenth of a second of frames is enough for the label to change, so the text is
		// refreshed while running rather than set once on entry.
		Scenes.run(0.1f);
		Assert.Equal("40", Scenes.get<Text>("Coins").text);
	}

	[Fact]
	public void settingsApplyStoredQualityAndReadBackAdsRemoved(){
		QualitySettings.SetQualityLevel(0, true);
		toGarage();
		// Quality 0 is replaced on entering the garage by the stored level, which defaults to 2;
		// after setQualityLevel(4) a relaunch restores 4 from prefs.
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Scenes.get<UserStatsManger>("UserStats").setQualityLevel(4);
		Assert.Equal(4, QualitySettings.GetQualityLevel());
		QualitySettings.SetQualityLevel(0, true);
		Scenes.launch();
		Scenes.run(5.1f);
		Assert.Equal(4, QualitySettings.GetQualityLevel());
		UserStatsManger.adsRemoved = true;
		Assert.True(UserStatsManger.adsRemoved);
		// Storing the float 2 under the flag's key reads back as false, so the getter does not
		// treat every non-zero value as removed.
		PlayerPrefs.SetFloat("UHSWBASE_USERSTATS_ADS_REMVOED", 2);
		Assert.False(UserStatsManger.adsRemoved);
	}

	[Fact]
	public void opensOnLastChosenCarWithItsModelPriceMarksAndMusic(){
		PlayerPrefs.SetInt("UHSWBASE_SELECTED_ITEM", 2);
		toGarage();
		Assert.Equal(2, Scenes.get<UHItemShowcaseManager>("ShowcaseManager").displayIndex);
		Assert.Equal("GarageMusic", UHAudioManager.instance.musicSource.clip.name);
		Assert.Equal("1500", Scenes.get<Text>("Price").text);
		Assert.True(shown("LockedMark"));
		Assert.False(shown("OwnedMark"));
		// Only the displayed car gets a spawned model: Display0 is empty while Display2 holds one
		// child, and Next from index 2 wraps to car 0 and removes that model.
		Assert.Equal(0, Scenes.objects["Display0"].transform.childCount);
		Transform model = Scenes.objects["Display2"].transform;
		Assert.Equal(1, model.childCount);
		Scenes.click("Next");
		Assert.Equal(0, model.childCount);
		Assert.Equal("0", Scenes.get<Text>("Price").text);
		Assert.True(shown("OwnedMark"));
		Assert.False(shown("LockedMark"));
	}

	[Fact]
	public void spawnedModelLeavesGoOnPlayerLayer(){
		toGarage();
		Transform model = Assert.Single(Scenes.objects["Display0"].transform.Cast<Transform>());
		var parts = model.Cast<Transform>().ToDictionary(part => part.gameObject.name);
		int player = LayerMask.NameToLayer("Player");
		// The root and Body, which have children, stay on layer 0, while Glass and Body's single
		// child move to the Player layer.
		Assert.Equal(0, model.gameObject.layer);
		Assert.Equal(0, parts["Body"].gameObject.layer);
		Assert.Equal(player, parts["Glass"].gameObject.layer);
		Assert.Equal(player, parts["Body"].Cast<Transform>().Single().gameObject.layer);
	}

	[Fact]
	public void nextAndPrevWrapAroundOrStopAtEnds(){
		toGarage();
		var showcase = Scenes.get<UHItemShowcaseManager>("ShowcaseManager");
		// With three cars, Prev from 0 wraps to 2 and Next from 2 returns to 0; with wrapAround
		// off, Prev stays at 0.
		Scenes.click("Prev");
		Assert.Equal(2, showcase.displayIndex);
		Scenes.click("Next");
		Assert.Equal(0, showcase.displayIndex);
		Scenes.get<UHShowcaseItemHandler>("Prev").wrapAround = false;
		Scenes.click("Prev");
		Assert.Equal(0, showcase.displayIndex);
	}

	[Fact]
	public void buyWithoutEnoughCoinsShowsPopupAndChangesNothing(){
		// Car 1 costs 500, since 700 coins drop to 200 after buying it below, so 499 is one coin
		// short.
		UserStatsManger.coins = 499;
		toGarage();
		Scenes.click("Next");
		Scenes.click("Buy");
		Assert.True(shown("NotEnoughCoinsPopup"));
		Assert.Equal(499, UserStatsManger.coins);
		Assert.False(UHInGameItemsManager.instance.items[1].purchased);
	}

	[Fact]
	public void buyWithEnoughCoinsTakesPriceOnceAndCarStaysOwned(){
		UserStatsManger.coins = 700;
		toGarage();
		Scenes.click("Next");
		// Cleared first so the assertion proves the purchase itself started the sound effect.
		UHAudioManager.instance.sfxSource.isPlaying = false;
		Scenes.click("Buy");
		Assert.True(UHAudioManager.instance.sfxSource.isPlaying);
		// A second Buy on an owned car charges nothing more: 700 minus 500 once leaves 200.
		Scenes.click("Buy");
		Assert.Equal(200, UserStatsManger.coins);
		Assert.True(shown("OwnedMark"));
		Assert.False(shown("NotEnoughCoinsPopup"));
		Scenes.launch();
		Assert.True(UHInGameItemsManager.instance.items[1].purchased);
	}

	[Theory]
	[InlineData(2, 2)]
	[InlineData(-1, 1)]
	public void selectStoresChoiceAndLoadsItsScene(int gotoSceneIndex, int expectedScene){
		toGarage();
		// gotoSceneIndex 2 loads build index 2, while -1 ends in build index 1.
		Scenes.get<UHShowcaseItemHandler>("Select").gotoSceneIndex = gotoSceneIndex;
		Scenes.click("Next");
		Scenes.click("Select");
		Assert.Equal(1, UHInGameItemsManager.instance.selectedItem);
		Assert.Equal(expectedScene, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void cameraGlidesToSelectedCarOrbitsItAndSwitchesWithWrap(){
		PlayerPrefs.SetInt("UHSWBASE_SELECTED_ITEM", 1);
		toGarage();
		var cam = Scenes.get<newVehicleSelectionCam>("Camera");
		// The camera glides toward the selected car and then orbits it: x changes while the
		// distance to the car stays equal to three decimals.
		Scenes.run(5);
		Assert.True(cam.isRotate);
		Vector3 car = Scenes.objects["Display1"].transform.position, before = cam.transform.position;
		Scenes.run(0.5f);
		Assert.NotEqual(before.x, cam.transform.position.x, 2);
		Assert.Equal(Vector3.Distance(before, car), Vector3.Distance(cam.transform.position, car), 3);
		Assert.InRange(Scenes.get<Image>("SpecBar3").fillAmount, 0.8f, 0.9f);
		// From index 1, two rights go to 2 and then wrap to 0; left from 0 wraps to car 2,
		// retargets the camera and stops the orbit.
		cam.right();
		cam.right();
		Assert.Equal(0, cam.indexPos);
		cam.left();
		Assert.Same(Scenes.objects["Display2"], cam.target);
		Assert.False(cam.isRotate);
	}
}

/*
 * Drives the game through a scripted session and prints what the scenes show at each step. A first
 * launch on emptied PlayerPrefs clicks Ok on the consent screen, then browses, buys and selects a
 * car in the garage, scrolls and picks a level, and holds and releases W while driving. A second
 * launch then reads the PlayerPrefs the first one left. Every step goes through Scenes, which
 * builds each scene and runs frames of 1/16 s, so a scene change caused by a click is already
 * active when the next line runs. The last lines write one stored deflate block with CopyEncoder
 * and inflate it back.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Unity.IO.Compression;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The engine's part of a player's first and second launch: builds the scenes, runs frames, clicks.
static class Program {
	static void Main(){
		// Clearing PlayerPrefs makes this launch start with nothing stored. The second launch
		// below skips this step, so it reads whatever this one stored.
		PlayerPrefs.DeleteAll();
		Scenes.launch();
		Console.WriteLine("First launch: analytics started: " + GameAnalyticsSDK.GameAnalytics.initialized + ", consent screen shown: " + Scenes.objects["UserConsent"].activeSelf);
		Scenes.click("Ok");
		Console.WriteLine("Ok: ads started with consent " + ConsoliAds.Instance.userConsent + ", screen shown: " + Scenes.objects["UserConsent"].activeSelf);
		// Nothing here requests the garage load, so this only steps frames until the start scene's
		// own scripts have loaded it.
		waitForScene(Scenes.garage);

		Scenes.run(0.1f);
		Console.WriteLine("Garage music: " + UHAudioManager.instance.musicSource.clip.name);
		showCar();
		Scenes.click("Next");
		showCar();
		Scenes.click("Buy");
		Console.WriteLine("Buy with " + UserStatsManger.coins + " coins: popup shown: " + Scenes.objects["NotEnoughCoinsPopup"].activeSelf);
		UserStatsManger.coins = 600;
		Console.WriteLine("The host gives 600 coins, as a won race would");
		Scenes.click("Buy");
		showCar();
		Scenes.click("Prev");
		Scenes.click("Prev");
		showCar();
		Scenes.click("Next");
		Scenes.click("Next");
		// Five seconds is 80 frames of 1/16 s, so the camera's per-frame movement has run 80 times
		// before its position is printed.
		Scenes.run(5);
		var cam = Scenes.get<newVehicleSelectionCam>("Camera");
		Console.WriteLine("Camera at " + cam.transform.position + ", orbiting: " + cam.isRotate + ", acceleration bar " + Scenes.get<Image>("SpecBar0").fillAmount.ToString("0.00"));
		Scenes.click("Select");
		Console.WriteLine("Selected car " + UHInGameItemsManager.instance.selectedItem);
		Console.WriteLine("Scene " + SceneManager.GetActiveScene().buildIndex + " loaded");

		Scenes.run(0.5f);
		showLevel();
		var content = Scenes.get<ScrollRect>("LevelList");
		// No real drag happens here, so the position and velocity a slow drag would leave are
		// written directly.
		content.content.anchoredPosition = new Vector2(0, 410);
		content.velocity = new Vector2(0, 20);
		Console.WriteLine("Dragged the list slowly to 410");
		Scenes.run(0.1f);
		Console.WriteLine("Bar height while the list moves: " + Scenes.get<RectTransform>("LevelBar").sizeDelta.y);
		Scenes.run(1);
		showLevel();
		Scenes.get<UHScrollRectPagination>("LevelList").gotoPage(0);
		// 0.1 s is two frames, so the bar height is read two frames after gotoPage; the 2.5 s that
		// follow add 40 more.
		Scenes.run(0.1f);
		Console.WriteLine("gotoPage(0): bar height " + Scenes.get<RectTransform>("LevelBar").sizeDelta.y);
		Scenes.run(2.5f);
		showLevel();
		Scenes.click("Play");
		Console.WriteLine("Play: level " + UHLevelManager.instance.selectedLevelIndex + " stored");
		Console.WriteLine("Scene " + SceneManager.GetActiveScene().buildIndex + " loaded");

		// Wheel0 is the first of the four WheelColliders built under the car by the driving scene.
		var wheel = Scenes.get<WheelCollider>("Wheel0");
		// A held key reaches scripts through Input.GetKey until it is released; 0.5 s runs 8
		// frames and 0.3 s rounds up to 5.
		Engine.holdKey(KeyCode.W, true);
		Scenes.run(0.5f);
		Console.WriteLine("W held for 0.5 s: wheel torque " + wheel.motorTorque);
		Engine.holdKey(KeyCode.W, false);
		Scenes.run(0.3f);
		Console.WriteLine("W released for 0.3 s: wheel torque " + wheel.motorTorque);

		Console.WriteLine();
		// Relaunching destroys every object, kept ones included, and resets the SDK flags, but
		// PlayerPrefs stays.
		Scenes.launch();
		Console.WriteLine("Second launch: consent screen shown: " + Scenes.objects["UserConsent"].activeSelf + ", ads started with consent " + ConsoliAds.Instance.userConsent);
		waitForScene(Scenes.garage);
		Scenes.run(0.1f);
		showCar();

		Console.WriteLine();
		byte[] text = Encoding.UTF8.GetBytes("A stored deflate block holds its bytes as they are.");
		// The 5 extra bytes are a stored block's header: one byte holding the final-block and type
		// bits after padding, then LEN and its complement NLEN, 2 bytes each.
		byte[] block = new byte[text.Length + 5];
		var output = new OutputBuffer(block);
		new CopyEncoder().GetBlock(new DeflateInput { Buffer = text, Count = text.Length }, output, true);
		// Only the first BytesWritten bytes are read back; any rest of the array is still zero.
		var inflated = new StreamReader(new DeflateStream(new MemoryStream(block, 0, output.BytesWritten), CompressionMode.Decompress));
		Console.WriteLine("Stored block of " + output.BytesWritten + " bytes inflates to: " + inflated.ReadToEnd());
	}

	/// <summary>
	/// A load requested during a frame happens at the end of that frame, so the index is checked
	/// after each frame; the loop has no limit and returns only once that index is active.
	/// </summary>
	static void waitForScene(int index){
		while(SceneManager.GetActiveScene().buildIndex != index){
			Engine.frame(Scenes.frameTime);
		}
		Console.WriteLine("Scene " + index + " loaded at " + Time.time + " s of the launch");
	}

	/// <summary>
	/// Reads the garage readouts by object name; Scenes.get throws if a name was never built.
	/// </summary>
	static void showCar(){
		Console.WriteLine("Car shown: " + Scenes.get<UHItemShowcaseManager>("ShowcaseManager").displayIndex
			+ ", price " + Scenes.get<Text>("Price").text + ", owned: " + Scenes.objects["OwnedMark"].activeSelf
			+ ", locked mark: " + Scenes.objects["LockedMark"].activeSelf + ", coins " + Scenes.get<Text>("Coins").text);
	}

	/// <summary>
	/// The level readouts come from the continuously updated items that are not tied to one level,
	/// plus the bar's current height.
	/// </summary>
	static void showLevel(){
		Console.WriteLine("Level " + Scenes.get<UHLevelSelectionManager>("LevelSelectionManager").selectedLevelItem + " selected: "
			+ Scenes.get<Image>("SelectedDisplay").sprite.name + ", locked: " + Scenes.objects["SelectedLock"].activeSelf
			+ ", time limit " + Scenes.get<Text>("TotalTime").text + ", best " + Scenes.get<Text>("BestTime").text
			+ ", bar height " + Scenes.get<RectTransform>("LevelBar").sizeDelta.y);
	}
}

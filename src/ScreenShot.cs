/*
 * Saves a PNG of the whole screen to the persistent data folder, named by the current time, on
 * each frame that Space is held.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class ScreenShot : MonoBehaviour {


	void Update () {
		if (Input.GetKey (KeyCode.Space)) {
			StartCoroutine ("SetScreenShot");
		}
	}


	IEnumerator SetScreenShot(){
		int width = Screen.width;
		int height = Screen.height;
		int offsetX = 0;
		int offsetY = 0;

		// Screen pixels can be read only once the frame has finished rendering.
		yield return new WaitForEndOfFrame ();

		Texture2D screenTexture =new Texture2D(width,height,TextureFormat.RGB24,true);
		screenTexture.ReadPixels (new Rect(offsetX,offsetY,width,height),0,0);

		screenTexture.Apply ();

		byte[] dataToSave = screenTexture.EncodeToPNG();
		Destroy (screenTexture);

		string destination = Path.Combine (Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");

		Debug.Log (Application.persistentDataPath);

		System.IO.File.WriteAllBytes (destination, dataToSave);
	}

}

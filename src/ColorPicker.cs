/*
 * Picks obstacle colors from the colors2 palette, and alternates between two colors or two sizes
 * using separate counters that advance on every call.
 */
using UnityEngine;

public class ColorPicker : MonoBehaviour {

	public Color[] colors2;
	public int colind2;
	public int num=2;
	public int num2=2;

	public Color GetRandomObsColor(){
		colind2 = Random.Range (0, colors2.Length);
		return colors2 [colind2];
	}

	public Color GetObsColorByInd(int index){
		return colors2 [index];
	}


	public Color GetObsTwoColor(Color c1,Color c2){
		Color color;
		if (num % 2 == 0) {
			color = c1;
		} else {
			color = c2;
		}
		num++;
		return color;
	}

	/// <summary>
	/// With num2 starting at 2, calls return currentsize, then currentsize minus sizecut, and so
	/// on.
	/// </summary>
	public float GetPingPongSize(float currentsize,float sizecut){
		float size;
		if (num2 % 2 == 0) {
			size = currentsize;
		} else {
			size = currentsize - sizecut;
		}
		num2++;
		return size;
	}



}

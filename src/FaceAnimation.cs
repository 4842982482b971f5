using UnityEngine;
using static com.dornetro.unityLibraries.LS;

/// <summary>
/// The big character's face during textbig lines: change_face puts on the expression (face
/// "emily_warai" gives body "big_emily_body" and face "big_emily_warai"), and Loop makes her blink
/// for a moment every few seconds.
/// </summary>
public class FaceAnimation {
	public static float blinkInterval = 3f;
	public static float blinkLength = 0.15f;
	static string face = string.Empty;
	static float time = 0f;

	public static void change_face(string newFace){
		face = newFace;
		time = 0f;
		ImageUtils.ChangeSprite(GameScript.GO["BigCharacter"].transform.Find("BigBody"), "big_" + face.Split('_')[0] + "_body");
		ImageUtils.ChangeSprite(GameScript.GO["BigCharacter"].transform.Find("BigFace"), "big_" + face);
	}

	public static void Loop(){
		if(face == string.Empty){
			return;
		}
		time += Time.deltaTime;
		bool blinking = time % blinkInterval >= blinkInterval - blinkLength;
		ImageUtils.ChangeSprite(GameScript.GO["BigCharacter"].transform.Find("BigFace"), blinking ? "big_" + face.Split('_')[0] + "_blink" : "big_" + face);
	}
}

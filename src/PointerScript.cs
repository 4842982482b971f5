/*
 * Shows a tap ripple whenever the left button or a touch goes down. It runs a linear Easing with
 * 0.5f, 1f and 0f, applying each result as the alpha of the Game layout's tapEffect sprite. When
 * the easing finishes, the sprite is moved to outerOfStagePosition and its alpha reset to 1 for
 * the next tap.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.LS;

public class PointerScript : MonoBehaviour {
    void Update () {
		if(UnityEngine.Input.GetMouseButtonDown(0)){
            // The position is captured once, so every step of the ripple stays where the tap began
            // even if the pointer moves afterwards.
            Vector3 tapPoint = com.dornetro.unityLibraries.LS.Input.GetMousePosition();
			// 波紋です
			Easing.EasyStart("tapEffect",Easing.Type.Linear, 0.5f, 1f, 0f, delegate(float result){
				Control.layouts["Game"].transform.Find("tapEffect").localPosition = new Vector3(tapPoint.x, tapPoint.y, 0f);
				Control.layouts["Game"].transform.Find("tapEffect").GetComponent<UISprite>().alpha = result;
			}, delegate(){
				Control.layouts["Game"].transform.Find("tapEffect").localPosition = outerOfStagePosition;
				Control.layouts["Game"].transform.Find("tapEffect").GetComponent<UISprite>().alpha = 1;
			});
		}
	}
}

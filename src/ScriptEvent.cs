/*
 * Handles script commands, each given as an array of words, with words[1] as the argument and
 * words[2] as an optional extra. The four text handlers follow one pattern: they clear and hide
 * the other text panels, then take the text, using a single space when it is missing. If the text
 * ends with "@", they drop that mark and set GameScript.eventPause. The other handlers set flags,
 * play sounds, move room objects in or out by name for Globals.nowRoom 1 to 7, and show or hide
 * the item-get window.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.LS;

public class ScriptEvent {
    public static void text(string[] words){
        GameScript.textAreaBig1.text = string.Empty;
        GameScript.ObjectMoveOut(GameScript.GO["BigCharacter"]);
        GameScript.textAreaOnly.text = string.Empty;
        GameScript.ObjectMoveOut(GameScript.GO["NoCharacter"]);
        // A lone space is the default, so a command with no argument still overwrites the text
        // area.
        string words_text = " ";

        if(words.Length >= 2){ words_text = words[1]; }

        // A trailing "@" requests a pause after this line: "Hello@" shows "Hello" and sets
        // eventPause. Only one trailing mark is removed.
        if(words_text.EndsWith("@")){
            GameScript.eventPause = true;
            words_text = words_text.Substring(0, words_text.Length-1);
        }
        
        GameScript.textArea.text = words_text;

        if(words.Length >= 3){
            string faceName = words[2];
            // The first underscore-separated part of the face name picks the body sprite. For
            // example, "girl_smile" loads "mini_girl_body" for the body and "mini_girl_smile" for
            // the face.
            string[] faceWords = faceName.Split('_');

            //bodyだけ自動で混ぜる。bodyに関しては分かるから
            ImageUtils.ChangeSprite(GameScript.GO["MiniCharacter"].transform.Find("MiniBody"), "mini_" + faceWords[0] + "_body");

            ImageUtils.ChangeSprite(GameScript.GO["MiniCharacter"].transform.Find("MiniFace"), "mini_" + words[2]);
           
            GameScript.ObjectMoveIn(GameScript.GO["MiniCharacter"]);
        }else{
            GameScript.ObjectMoveOut(GameScript.GO["MiniCharacter"]);
        }

    }

    public static void textbig(string[] words){
        GameScript.textArea.text = string.Empty;
        GameScript.ObjectMoveOut(GameScript.GO["MiniCharacter"]);
        GameScript.textAreaOnly.text = string.Empty;
        GameScript.ObjectMoveOut(GameScript.GO["NoCharacter"]);
        string words_text = " ";

        if(words.Length >= 2){ words_text = words[1]; }

        if(words_text.EndsWith("@")){
            GameScript.eventPause = true;
            words_text = words_text.Substring(0, words_text.Length-1);
        }

        GameScript.textAreaBig1.text = words_text;
        GameScript.textAreaBig2.text = words_text;
        
        // With a face argument, the big character is shown with that face and BigOther is hidden.
        // Without one, BigOther is shown instead.
        if(words.Length >= 3){
            FaceAnimation.change_face(words[2]);
            GameScript.ObjectMoveIn(GameScript.GO["BigCharacter"]);
            GameScript.ObjectMoveOut(GameScript.GO["BigOther"]);
        }else{
            GameScript.ObjectMoveOut(GameScript.GO["BigCharacter"]);
            GameScript.ObjectMoveIn(GameScript.GO["BigOther"]);
        }
    }

    public static void textonly(string[] words){
        GameScript.textArea.text = string.Empty;
        GameScript.ObjectMoveOut(GameScript.GO["MiniCharacter"]);
        GameScript.textAreaBig1.text = string.Empty;
        GameScript.ObjectMoveOut(GameScript.GO["BigCharacter"]);
        string words_text = " ";

        // Unlike the other handlers, this panel is shown only when text is given. Otherwise it is
        // hidden, and the lone-space default is still written.
        if(words.Length >= 2){ 
            words_text = words[1]; 
            GameScript.ObjectMoveIn(GameScript.GO["NoCharacter"]);
        }else{
            GameScript.ObjectMoveOut(GameScript.GO["NoCharacter"]);
        }

        if(words_text.EndsWith("@")){
            GameScript.eventPause = true;
            words_text = words_text.Substring(0, words_text.Length-1);
        }

        GameScript.textAreaOnly.text = words_text;
    }

    public static void textareaout(string[] words){
        GameScript.textArea.text = string.Empty;
        GameScript.ObjectMoveOut(GameScript.GO["MiniCharacter"]);
        GameScript.textAreaOnly.text = string.Empty;
        GameScript.ObjectMoveOut(GameScript.GO["NoCharacter"]);
        GameScript.textAreaBig1.text = string.Empty;
        GameScript.ObjectMoveOut(GameScript.GO["BigCharacter"]);
        // Also hides BigOther's text window and text area, which the other handlers leave alone.
        // The text is still written to both big text fields below.
        GameScript.ObjectMoveOut(Control.layouts["Game"].transform.Find("BigOther/textWindow"));
        GameScript.ObjectMoveOut(Control.layouts["Game"].transform.Find("BigOther/BigTextArea"));

        string words_text = " ";

        if(words.Length >= 2){ words_text = words[1]; }

        if(words_text.EndsWith("@")){
            GameScript.eventPause = true;
            words_text = words_text.Substring(0, words_text.Length-1);
        }

        GameScript.textAreaBig1.text = words_text;
        GameScript.textAreaBig2.text = words_text;

        // Here words[2] is a full sprite name, set directly on BigOther's body with no prefix
        // added.
        if(words.Length >= 3){
            ImageUtils.ChangeSprite(GameScript.GO["BigOther"].transform.Find("body"), words[2]);

            GameScript.ObjectMoveIn(GameScript.GO["BigOther"]);
        }else{
            GameScript.ObjectMoveOut(GameScript.GO["BigOther"]);
        }
    }

    public static void flag(string[] words){
        // words[2] must be exactly "true" or "false". Any other value leaves the flag unchanged
        // and logs an error, and a missing words[2] throws IndexOutOfRangeException.
        if(words[2] == "true"){
            Globals.flags[words[1]] = true;
        }else if(words[2] == "false"){
            Globals.flags[words[1]] = false;
        }else{
            Debug.LogError("ScriptEvent : syntax error itemget true or false");
        }
    }

    public static void CallChangeImagesByFlag(){
        // Dispatches on room numbers 1 to 7. Any other value logs an error and redraws nothing.
        if(Globals.nowRoom == 1){
            Room1.ChangeImagesByFlag();
        }else if(Globals.nowRoom == 2){
            Room2.ChangeImagesByFlag();
        }else if(Globals.nowRoom == 3){
            Room3.ChangeImagesByFlag();
        }else if(Globals.nowRoom == 4){
            Room4.ChangeImagesByFlag();
        }else if(Globals.nowRoom == 5){
            Room5.ChangeImagesByFlag();
        }else if(Globals.nowRoom == 6){
            Room6.ChangeImagesByFlag();
        }else if(Globals.nowRoom == 7){
            Room7.ChangeImagesByFlag();
        }else{
            Debug.LogError("ScriptEvent : CallChangeImagesByFlag() script not found");
        }
    }

    public static void voice(string[] words){
        // Voices load from Sound/Voice with 0 as the second argument, while sound effects below
        // load from Sound with 1.
        Sound.PlaySE("Sound/Voice/" + words[1],0);
    }

    public static void se(string[] words){
        Sound.PlaySE("Sound/" + words[1], 1);
    }

    public static void bgmOn(string[] words){
        Sound.PlayBGM("Sound/" + words[1], true); 
    }

    public static void bgmOff(){
        Sound.StopBGM();
    }

    public static void objectmovein(string[] words){
        // words[1] is a key into the current room's object map. Outside rooms 1 to 7 nothing
        // happens, and no error is logged, unlike in CallChangeImagesByFlag.
        if(Globals.nowRoom == 1){
            GameScript.ObjectMoveIn(Room1.GO[words[1]]);
        }else if(Globals.nowRoom == 2){
            GameScript.ObjectMoveIn(Room2.GO[words[1]]);
        }else if(Globals.nowRoom == 3){
            GameScript.ObjectMoveIn(Room3.GO[words[1]]);
        }else if(Globals.nowRoom == 4){
            GameScript.ObjectMoveIn(Room4.GO[words[1]]);
        }else if(Globals.nowRoom == 5){
            GameScript.ObjectMoveIn(Room5.GO[words[1]]);
        }else if(Globals.nowRoom == 6){
            GameScript.ObjectMoveIn(Room6.GO[words[1]]);
        }else if(Globals.nowRoom == 7){
            GameScript.ObjectMoveIn(Room7.GO[words[1]]);
        }
    }

    public static void objectmoveout(string[] words){
        if(Globals.nowRoom == 1){
            GameScript.ObjectMoveOut(Room1.GO[words[1]]);
        }else if(Globals.nowRoom == 2){
            GameScript.ObjectMoveOut(Room2.GO[words[1]]);
        }else if(Globals.nowRoom == 3){
            GameScript.ObjectMoveOut(Room3.GO[words[1]]);
        }else if(Globals.nowRoom == 4){
            GameScript.ObjectMoveOut(Room4.GO[words[1]]);
        }else if(Globals.nowRoom == 5){
            GameScript.ObjectMoveOut(Room5.GO[words[1]]);
        }else if(Globals.nowRoom == 6){
            GameScript.ObjectMoveOut(Room6.GO[words[1]]);
        }else if(Globals.nowRoom == 7){
            GameScript.ObjectMoveOut(Room7.GO[words[1]]);
        }
    }

    public static void itemgetwindow(string[] words){
        // The sprite name is "item_get_" followed by the item name. The window stays active until
        // itemgetwindowoff hides it.
        ImageUtils.ChangeSprite(Control.subLayouts["ItemGet"].transform.Find("item"), "item_get_" + words[1]);
        Control.subLayouts["ItemGet"].SetActive(true);
    }
    public static void itemgetwindowoff(){
        Control.subLayouts["ItemGet"].SetActive(false);
    }
    
}

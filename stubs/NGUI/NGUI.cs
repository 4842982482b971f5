// Stand-in for the NGUI user-interface library (global namespace): widgets that hold what they
// would draw (sprite names, label texts, sizes, alpha), atlases with their sprite lists, NGUIJson
// (an atlas's sprite list from its JSON) and the NGUITools helpers the game calls. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public virtual float alpha { get; set; } = 1f;
}

public class UIWidget : UIRect
{
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;
    public virtual void MakePixelPerfect() { }
}

public class UIBasicSprite : UIWidget { }

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;

    /// <summary>Takes the sprite's own size from its atlas, when the atlas lists it.</summary>
    public override void MakePixelPerfect()
    {
        var data = atlas == null ? null : atlas.spriteList.FirstOrDefault(s => s.name == spriteName);
        if (data == null) return;
        width = data.width;
        height = data.height;
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UIPanel : UIRect
{
    public int depth;
}

public class UISpriteData
{
    public string name;
    public int x, y, width, height;
}

public class UIAtlas : MonoBehaviour
{
    public Material spriteMaterial;
    public List<UISpriteData> spriteList = new List<UISpriteData>();
}

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick }
}

public static class NGUIJson
{
    /// <summary>
    /// Reads the frames of an atlas JSON ({"frames": {"name.png": {"frame": {"x","y","w","h"}}}})
    /// into the atlas's sprite list, named without their extension. No text, no sprites.
    /// </summary>
    public static void LoadSpriteData(UIAtlas atlas, TextAsset spriteData)
    {
        atlas.spriteList.Clear();
        if (spriteData == null || spriteData.text.Trim() == string.Empty) return;
        using (JsonDocument json = JsonDocument.Parse(spriteData.text))
        {
            foreach (JsonProperty sprite in json.RootElement.GetProperty("frames").EnumerateObject())
            {
                JsonElement frame = sprite.Value.GetProperty("frame");
                atlas.spriteList.Add(new UISpriteData
                {
                    name = System.IO.Path.GetFileNameWithoutExtension(sprite.Name),
                    x = frame.GetProperty("x").GetInt32(),
                    y = frame.GetProperty("y").GetInt32(),
                    width = frame.GetProperty("w").GetInt32(),
                    height = frame.GetProperty("h").GetInt32()
                });
            }
        }
    }
}

public static class NGUITools
{
    /// <summary>Adds a child object holding a sprite of that atlas; the child is named by the sprite.</summary>
    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        var child = new GameObject(spriteName);
        child.transform.parent = go.transform;
        child.layer = go.layer;
        var sprite = child.AddComponent<UISprite>();
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>Gives the object a panel to draw in (no camera is needed without a screen).</summary>
    public static UIPanel CreateUI(Transform trans, bool advanced3D, int layer)
    {
        return trans.gameObject.GetComponent<UIPanel>() ?? trans.gameObject.AddComponent<UIPanel>();
    }

    /// <summary>Makes a widget tappable; the stand-in's taps reach any object, so there is nothing to add.</summary>
    public static void AddWidgetCollider(GameObject go) { }
}

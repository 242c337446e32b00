// Stand-in for NGUI's widgets (NGUI cannot run here): UIWidget, UILabel, UISprite, UITexture hold
// their values (text, sprite, colour, alpha, size, depth); nothing is drawn. The player prints the
// text of the active labels.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = new Color(1, 1, 1, 1);

    public int width = 100;

    public int height = 100;

    public int depth;

    public float alpha
    {
        get { return color.a; }
        set { color = new Color(color.r, color.g, color.b, value); }
    }

    /// <summary>Shown: enabled on an active object and not faded out.</summary>
    public bool isVisible
    {
        get { return enabled && gameObject.activeInHierarchy && alpha > 0.001f; }
    }

    protected void Update()
    {
        OnUpdate();
    }

    /// <summary>Runs each frame; a widget of the game's own may add to it.</summary>
    protected virtual void OnUpdate()
    {
    }

    /// <summary>Tells the widget its parent changed: nothing to recompute where nothing is drawn.</summary>
    public void ParentHasChanged()
    {
    }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;

    /// <summary>Lays the text out again: nothing to do where nothing is drawn.</summary>
    public void ProcessText()
    {
    }
}

public class UISprite : UIWidget
{
    public string spriteName;

    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    public Texture2D mainTexture;
}

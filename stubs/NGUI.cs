// NGUI stand-in (outside code, a small working replacement written from the game's calls): the
// widgets' values that the menus read and write.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float alpha = 1;
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UIToggle : MonoBehaviour
{
    public bool value;
}

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    public string value;

    public void AddItem(string text) => items.Add(text);
}

public class UILabel : MonoBehaviour
{
    public float alpha = 1;
    public string text = "";
}

/// <summary>Colours along the UISlider on the same object.</summary>
public class UISliderColors : MonoBehaviour
{
    public Color[] colors = { Color.red, Color.green, Color.blue };

    /// <summary>The colour at the slider's value, blended between the two nearest colours.</summary>
    public Color c
    {
        get
        {
            float at = Mathf.Clamp01(GetComponent<UISlider>().value) * (colors.Length - 1);
            int i = System.Math.Min((int) at, colors.Length - 2);
            return Color.Lerp(colors[i], colors[i + 1], at - i);
        }
    }
}

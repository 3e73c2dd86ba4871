using UnityEngine;

/// <summary>
/// Gives the bird colour ColorIndex of its segment's palette, once per segment reset. It stays
/// active in the hierarchy when used, so the next Segment.Reset finds it.
/// </summary>
public class ColorSwitcher : MonoBehaviour
{
    public Segment segment;
    public int ColorIndex = 1;
    public bool active;

    public void Activate()
    {
        segment = GetComponentInParent<Segment>();
        active = true;
    }

    public void Deactivate()
    {
        active = false;
    }
}

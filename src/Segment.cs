/*
 * One level chunk bounded by Start and End transforms. Awake caches child components and tags
 * Start and End with marker components that point back to this segment. Reset hides the marker
 * sprites, takes a fresh shuffled colour list, resets the cached elements and spawners, then
 * activates every ColorSwitcher child. ToString strips instance suffixes from the object name.
 */
using FlappyColors.Runtime.Components.ElementComponents;
using FlappyColors.Runtime.Data;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Segment : MonoBehaviour
{
    private List<SegmentElement> elementList = new List<SegmentElement>();
    private List<ColorElement> colorElementList = new List<ColorElement>();
    private List<Mover> moverList = new List<Mover>();
    private List<Spawner> spawnerList = new List<Spawner>();

    public Transform Start;
    public Transform End;
    public int difficulty;
    public int SegmentIndex;
    public List<Color> colorList = new List<Color>();

    private void Awake()
    {
        // Lists are fixed at Awake and skip inactive children. Movers are SegmentElements, so
        // Reset reaches them through elementList.
        this.elementList = this.GetComponentsInChildren<SegmentElement>().ToList();
        this.colorElementList = this.GetComponentsInChildren<ColorElement>().ToList();
        this.moverList = this.GetComponentsInChildren<Mover>().ToList();
        this.spawnerList = this.GetComponentsInChildren<Spawner>().ToList();

        this.End.gameObject.AddComponent<SegmentEnd>().Owner = this;
        this.Start.gameObject.AddComponent<SegmentStart>().Owner = this;
    }

    public void Reset()
    {
        this.Start.gameObject.GetComponentInChildren<SpriteRenderer>().color = Color.clear;
        this.End.gameObject.GetComponentInChildren<SpriteRenderer>().color = Color.clear;
        this.colorList = ColorMap.Instance.GetShuffledColors();

        foreach (var el in elementList)
        {
            el.Reset();
        }
        foreach (var cel in colorElementList)
        {
            cel.Reset();
        }

        foreach (var spawner in spawnerList)
        {
            spawner.Reset();
        }

        // Unlike the cached lists, switchers are looked up again on each Reset.
        var switchers = this.GetComponentsInChildren<ColorSwitcher>();

        foreach (var s in switchers)
        {
            s.Activate();
        }
    }

    public override string ToString()
    {
        // For example, "Tube (1)(Clone)" loses "(1)" and "(Clone)", and Trim leaves "Tube".
        return this.name.Replace("(1)", string.Empty).Replace("(Clone)", string.Empty).Replace("( 1 )", string.Empty).Trim();
    }
}

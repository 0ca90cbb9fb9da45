/*
 * Marks drop areas for tidyable objects. Each zone adds itself to a shared static list on Start
 * and removes itself on destroy. Highlighting works by toggling the zone's renderer. An object
 * counts as tidy when any zone of its target type has renderer bounds containing the object's
 * position.
 */
using System.Collections.Generic;
using UnityEngine;

public class TidyZone : MonoBehaviour
{
    public enum ZoneType
    {
        None,
        KitchenCounter,
        DiningTable,
        SaloonTable,
        Couch,
        BookCase,
        Stove,
    }

    [SerializeField]
    public ZoneType type;

    public ZoneType Type => type;

    private static List<TidyZone> zones = new List<TidyZone>();
    private new Renderer renderer;

    /// <summary>
    /// All zones are turned off first and then matching ones on, so passing None clears every
    /// highlight unless a zone is typed None.
    /// </summary>
    public static void HighlightRelevantZones(ZoneType zone)
    {
        for (int i = 0; i < zones.Count; i++)
        {
            zones[i].SetHighlight(false);
        }
        for (int i = 0; i < zones.Count; i++)
        {
            if (zones[i].Type == zone) zones[i].SetHighlight(true);
        }
    }

    public static bool IsTidy(Tidyable tidyable)
    {
        for (int i = 0; i < zones.Count; i++)
        {
            if (zones[i].Type == tidyable.TargetZone && zones[i].Contains(tidyable))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Tests only the object's pivot against the renderer's world-space bounding box, not its full
    /// extent.
    /// </summary>
    private bool Contains(Tidyable tidyable) => renderer.bounds.Contains(tidyable.transform.position);

    private void Awake()
    {
        // Needs a Renderer on the same GameObject, as both highlighting and containment use it.
        renderer = GetComponent<Renderer>();
    }

    private void Start()
    {
        zones.Add(this);
    }

    private void OnDestroy()
    {
        zones.Remove(this);
    }

    public void SetHighlight(bool highlighted) => renderer.enabled = highlighted;

}

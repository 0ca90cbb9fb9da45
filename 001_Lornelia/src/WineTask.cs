/*
 * Each frame, marks this task complete only when every assigned wine glass is active and every
 * target object is tidy.
 */
using UnityEngine;

public class WineTask : PlayerTask
{
    [SerializeField] private WineGlass[] glasses = new WineGlass[0];
    [SerializeField] private Tidyable[] targets = new Tidyable[0];

    private void Update()
    {
        bool glassesFilled = CheckGlasses();
        bool allTidy = CheckTidy();
        this.IsComplete = glassesFilled && allTidy;
    }

    private bool CheckGlasses()
    {
        for (int i = 0; i < glasses.Length; i++)
        {
            WineGlass glass = glasses[i];
            // Null glass slots are skipped, and empty arrays count as done.
            if (glass != null && !glass.Active) return false;
        }
        return true;
    }

    private bool CheckTidy()
    {
        for (int i = 0; i < targets.Length; i++)
        {
            // Targets are not null-checked, unlike glasses.
            if (!targets[i].IsTidy()) return false;
        }
        return true;
    }
}

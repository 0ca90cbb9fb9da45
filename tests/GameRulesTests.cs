/*
 * Checks the turkey, fridge, wine and checklist rules by calling scene components directly, with
 * one fixed human interacter acting for the player and host frame commands moving time forward.
 */
using Xunit;

public class GameRulesTests : Scene
{
    class TestInteracter : IInteracter
    {
        public InteractSource InteractSource => InteractSource.Human;
    }

    static readonly TestInteracter Human = new TestInteracter();

    [Fact]
    public void TurkeyIsTidyOnlyWhenCookedAndInItsZone()
    {
        // Being in a zone is not enough: the turkey in the stove zone counts as tidy only once
        // cooked, and once cooked, moving it to the dining table zone makes it untidy again.
        var turkey = Get<Turkey>("Turkey");
        turkey.transform.position = Find("StoveZone").transform.position;
        Assert.True(turkey.IsInZone());
        Assert.False(turkey.IsTidy());
        turkey.SetCooked();
        Assert.True(turkey.IsTidy());
        turkey.transform.position = Find("DiningTableZone").transform.position;
        Assert.False(turkey.IsTidy());
    }

    [Fact]
    public void FridgeStopsShowingTurkeyOnceGrabbed()
    {
        var fridge = Get<Fridge>("Fridge");
        var turkey = Find("Turkey");
        // Each call toggles the door, and the door is expected to refuse a second interaction at
        // once. After 55 frames the turkey reads shown, hidden, shown. Once the turkey is grabbed,
        // the closing toggle leaves it shown.
        bool Door()
        {
            fridge.DoInteract(Human);
            Assert.False(fridge.CanInteract(Human));
            Run("frames 55");
            return turkey.activeSelf;
        }
        Assert.True(Door());
        Assert.False(Door());
        Assert.True(Door());
        turkey.GetComponent<Turkey>().OnGrab(null);
        Assert.True(Door());
    }

    [Fact]
    public void WineTaskNeedsEveryGlassPouredAndEveryTargetTidy()
    {
        // One poured glass does not complete the task, but both glasses do. Moving the bottle onto
        // the candle undoes it, so the task also watches where the bottle is.
        var task = Get<WineTask>("WineTask");
        var bottle = Find("WineBottle").transform;
        bottle.position = Find("DiningTableZone").transform.position;
        Get<WineGlass>("WineGlass1").DoInteract(Human);
        Run("frames 1");
        Assert.False(task.IsComplete);
        Get<WineGlass>("WineGlass2").DoInteract(Human);
        Run("frames 1");
        Assert.True(task.IsComplete);
        bottle.position = Find("Candle").transform.position;
        Run("frames 1");
        Assert.False(task.IsComplete);
    }

    [Fact]
    public void ChecklistTicksTasksAsTheyChange()
    {
        Get<PlayerChecklistUI>("Checklist").Show();
        var radio = Get<Radio>("Radio");
        // After one touch the radio tick shows while the wine tick does not; two more touches take
        // the radio back to off and clear its tick.
        radio.DoInteract(Human);
        Run("frames 2");
        Assert.True(Find("RadioTick").activeSelf);
        Assert.False(Find("WineTick").activeSelf);
        radio.DoInteract(Human);
        radio.DoInteract(Human);
        Run("frames 2");
        Assert.False(Find("RadioTick").activeSelf);
    }
}

/*
 * Toggles one light between its on and off colour and intensity, and optionally the scene's
 * ambient colour, each time anyone interacts with it.
 */
using UnityEngine;

public class LightSwitch : MonoBehaviour, IInteractable
{
    [SerializeField] private bool startActive;
    [SerializeField] private Light light;
    [SerializeField] private Color onColor;
    [SerializeField] private float onIntensity;
    [SerializeField] private Color offColor;
    [SerializeField] private float offIntensity;
    [SerializeField] private bool alsoToggleAmbientLight;
    [SerializeField] private Color onAmbientColor;
    [SerializeField] private Color offAmbientColor;

    public bool IsOn { get; private set; }

    public bool CanInteract(IInteracter sender)
    {
        return true;
    }

    void Start()
    {
        // IsOn starts false and nothing is applied unless startActive is set. Until the first
        // switch, the scene keeps the light's authored settings; with startActive, a single switch
        // turns the light on.
        if (startActive)
        {
            SwitchLight();
        }         
    }

    public void DoInteract(IInteracter sender)
    {
        SwitchLight();
    }

    [ContextMenu("Switch light")]
    void SwitchLight()
    {
        IsOn = !IsOn;

        light.color = IsOn ? onColor : offColor;
        light.intensity = IsOn ? onIntensity : offIntensity;

        if (alsoToggleAmbientLight)
        {
            RenderSettings.ambientLight = IsOn ? onAmbientColor : offAmbientColor;
        }
    }
}

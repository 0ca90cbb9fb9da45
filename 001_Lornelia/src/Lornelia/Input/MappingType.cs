namespace Lornelia.Input {
    /// <summary>
    /// What a controller input is read as and which action kind it drives.
    /// </summary>
    public enum MappingType {
        Button,
        Axis1D,
        Axis2D,
        Axis1DToButton,
        Axis2DToButton,
        ButtonToAxis1D
    }
}

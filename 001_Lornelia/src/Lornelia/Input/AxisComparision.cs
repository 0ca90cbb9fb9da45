namespace Lornelia.Input {
    /// <summary>
    /// How an axis value is compared with a threshold to count as a button press.
    /// </summary>
    public enum AxisComparision {
        Equal,
        NotEqual,
        GreaterThan,
        LessThan,
        AbsGreaterThan,
        AbsLessThan
    }
}

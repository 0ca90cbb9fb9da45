/// <summary>
/// Transform attribute type.
/// </summary>
public enum TransformType
{
    /// <summary>
    /// Point is the default value when no type is given.
    /// </summary>
    Point,
    Direction,
    Vector
}

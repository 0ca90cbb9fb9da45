using UnityEngine;

/// <summary>
/// Draws an array field in the inspector as a list whose items can be dragged into a new order.
/// </summary>
public class ReorderableListAttribute : PropertyAttribute
{
}

using UnityEngine;

/// <summary>
/// Shows a field in the inspector only while the named member equals one of the compare values
/// (or is true, when none are given); otherwise hides it as the hide method says.
/// </summary>
public class ConditionalFieldAttribute : PropertyAttribute
{
    public readonly string MethodName;
    public readonly FieldHideMethod HideMethod;
    public readonly object[] CompareValues;

    public ConditionalFieldAttribute(string methodName, FieldHideMethod hideMethod, params object[] compareValues)
    {
        MethodName = methodName;
        HideMethod = hideMethod;
        CompareValues = compareValues;
    }
}

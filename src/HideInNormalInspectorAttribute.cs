using System;

// Marks a public field the inspector does not show; it changes nothing at run time.
[AttributeUsage(AttributeTargets.Field)]
public class HideInNormalInspectorAttribute : Attribute {
}

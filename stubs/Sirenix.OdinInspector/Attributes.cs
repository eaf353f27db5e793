// Stand-in for Sirenix.OdinInspector (Odin Inspector): the inspector attributes the game puts on its fields; editor-only, no behaviour.
using System;

namespace Sirenix { internal static class NamespaceMarker { } }

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public abstract class PropertyGroupAttribute : Attribute
    {
        public string GroupID;
        public float Order;
        protected PropertyGroupAttribute(string groupId, float order = 0) { GroupID = groupId; Order = order; }
    }

    public sealed class BoxGroupAttribute : PropertyGroupAttribute
    {
        public bool ShowLabel;
        public bool CenterLabel;
        public BoxGroupAttribute(string group, bool showLabel = true, bool centerLabel = false, float order = 0) : base(group, order) { ShowLabel = showLabel; CenterLabel = centerLabel; }
    }

    public sealed class VerticalGroupAttribute : PropertyGroupAttribute
    {
        public VerticalGroupAttribute(string groupId, float order = 0) : base(groupId, order) { }
    }

    public sealed class HorizontalGroupAttribute : PropertyGroupAttribute
    {
        public float Width;
        public int LabelWidth;
        /// <summary>
        /// marginLeft and marginRight are dropped in this stub; Odin keeps them in MarginLeft and
        /// MarginRight fields.
        /// </summary>
        public HorizontalGroupAttribute(string group, float width = 0, int marginLeft = 0, int marginRight = 0, float order = 0) : base(group, order) { Width = width; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class LabelWidthAttribute : Attribute
    {
        public float Width;
        public LabelWidthAttribute(float width) { Width = width; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ReadOnlyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class ShowIfAttribute : Attribute
    {
        public string Condition; public object Value; public bool Animate;
        public ShowIfAttribute(string condition, bool animate = true) { Condition = condition; Animate = animate; }
        public ShowIfAttribute(string condition, object optionalValue, bool animate = true) { Condition = condition; Value = optionalValue; Animate = animate; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class HideIfAttribute : Attribute
    {
        public string Condition; public object Value; public bool Animate;
        public HideIfAttribute(string condition, bool animate = true) { Condition = condition; Animate = animate; }
        public HideIfAttribute(string condition, object optionalValue, bool animate = true) { Condition = condition; Value = optionalValue; Animate = animate; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class EnableIfAttribute : Attribute
    {
        public string Condition; public object Value;
        public EnableIfAttribute(string condition) { Condition = condition; }
        public EnableIfAttribute(string condition, object optionalValue) { Condition = condition; Value = optionalValue; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class DisableIfAttribute : Attribute
    {
        public string Condition; public object Value;
        public DisableIfAttribute(string condition) { Condition = condition; }
        public DisableIfAttribute(string condition, object optionalValue) { Condition = condition; Value = optionalValue; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ShowInInspectorAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ListDrawerSettingsAttribute : Attribute
    {
        public string ListElementLabelName;
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class AssetsOnlyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ButtonAttribute : Attribute
    {
        public string Name;
        public ButtonAttribute() { }
        public ButtonAttribute(string name) { Name = name; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreviewFieldAttribute : Attribute
    {
        public float Height;
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PropertyOrderAttribute : Attribute
    {
        public float Order;
        public PropertyOrderAttribute(float order) { Order = order; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class OnValueChangedAttribute : Attribute
    {
        public string Action; public bool IncludeChildren;
        public OnValueChangedAttribute(string action, bool includeChildren = false) { Action = action; IncludeChildren = includeChildren; }
    }

    public enum InlineEditorModes { GUIOnly, GUIAndHeader, GUIAndPreview, SmallPreview, LargePreview, FullEditor }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class InlineEditorAttribute : Attribute
    {
        public InlineEditorModes Mode;
        public InlineEditorAttribute(InlineEditorModes inlineEditorMode = InlineEditorModes.GUIOnly) { Mode = inlineEditorMode; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class HideLabelAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class MinValueAttribute : Attribute
    {
        public double MinValue;
        public MinValueAttribute(double minValue) { MinValue = minValue; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class InlineButtonAttribute : Attribute
    {
        public string Action; public string Label;
        public InlineButtonAttribute(string action, string label = null) { Action = action; Label = label; }
    }
}

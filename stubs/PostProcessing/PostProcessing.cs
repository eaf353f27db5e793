// Stand-in for Unity Post Processing Stack v2 (UnityEngine.Rendering.PostProcessing): a profile holding effect settings whose parameters keep their values; nothing is rendered.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Rendering.PostProcessing
{
    /// <summary>
    /// In this stub only a value is held; the Post Processing ParameterOverride also has an
    /// overrideState flag that says whether the value applies.
    /// </summary>
    public class ParameterOverride<T>
    {
        public T value;
    }

    [Serializable] public sealed class FloatParameter : ParameterOverride<float> { }

    [Serializable]
    public abstract class PostProcessEffectSettings : ScriptableObject
    {
        public bool active = true;
    }

    [Serializable]
    public sealed class DepthOfField : PostProcessEffectSettings
    {
        public FloatParameter focusDistance = new FloatParameter { value = 10f };
    }

    [Serializable]
    public sealed class ColorGrading : PostProcessEffectSettings
    {
        public FloatParameter saturation = new FloatParameter { value = 0f };
    }

    public sealed class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            foreach (var s in settings)
                if (s is T t) { outSetting = t; return true; }
            outSetting = null;
            return false;
        }
    }
}

// Stand-in for the Unity packages that the game uses: UI, TextMeshPro, Cinemachine and the
// post-processing stack, holding only the members that the game and its host call. Nothing is
// laid out or drawn; a virtual camera is only turned on and off (blending is not rebuilt); a
// volume only keeps its weight and its settings.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;

        public RectTransform rectTransform => (RectTransform)transform;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = string.Empty;
    }
}

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class ParameterOverride<T>
    {
        public T value;

        public void Override(T x)
        {
            value = x;
        }
    }

    public class PostProcessEffectSettings : ScriptableObject
    {
        public ParameterOverride<bool> enabled = new ParameterOverride<bool>();
    }

    public class Vignette : PostProcessEffectSettings
    {
        public ParameterOverride<float> intensity = new ParameterOverride<float>();
    }

    public class PostProcessVolume : MonoBehaviour
    {
        public float weight = 1f;
        public PostProcessEffectSettings[] settings;
    }

    public class PostProcessManager
    {
        public static PostProcessManager instance { get; } = new PostProcessManager();

        /// <summary>
        /// A new object on that layer holding a volume with those settings.
        /// </summary>
        public PostProcessVolume QuickVolume(int layer, float priority, params PostProcessEffectSettings[] settings)
        {
            var volume = new GameObject("Quick Volume", typeof(PostProcessVolume)) { layer = layer }.GetComponent<PostProcessVolume>();
            volume.settings = settings;
            return volume;
        }
    }

    public static class RuntimeUtilities
    {
        public static void DestroyVolume(PostProcessVolume volume, bool destroyProfile, bool destroyGameObject = false)
        {
            Object.Destroy(destroyGameObject ? (Object)volume.gameObject : volume);
        }
    }
}

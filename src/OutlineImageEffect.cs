using UnityEngine;

[ExecuteInEditMode]
public class OutlineImageEffect : SceneViewFilter
{
    public Material outlineMaterial;

    [ImageEffectOpaque]
    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        // With no material assigned the image is copied through unchanged.
        if (outlineMaterial == null)
        {
            Graphics.Blit(src, dest);
            return;
        }

        // The outline shader samples the depth texture, so depth rendering is enabled on the main
        // camera before the blit.
        Camera.main.depthTextureMode = DepthTextureMode.Depth;
        Graphics.Blit(src, dest, outlineMaterial);
    }
}

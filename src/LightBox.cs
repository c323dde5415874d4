/*
 * Exposes the render texture of the most recently awakened LightBox through a static call, which
 * throws if no LightBox has awakened yet.
 */
using UnityEngine;

public class LightBox : iMono 
{
    static LightBox _instance;
    public RenderTexture renderTexture;
    public Transform subjectContainer_T;

    void Awake()
    {
        _instance = this;
    }

    public static RenderTexture GetRenderTexture()
    {
        return _instance.renderTexture;
    }
}

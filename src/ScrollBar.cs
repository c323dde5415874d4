/*
 * Abstract scroll indicator that ScrollArea drives through OnUpdate(offset, size).
 */
using UnityEngine;

public abstract class ScrollBar : iMono {
    
    public abstract void OnUpdate(float offset, float size);
    
    public abstract void Setup(float canvasSize);
}

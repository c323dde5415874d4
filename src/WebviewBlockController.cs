/*
 * Shows mainJoint only while the activity holds a uniWebView, which FixedUpdate polls on every
 * step. Start sizes the mask and collider to the canvas plus 5 units in each direction. For
 * example, a 100 by 50 canvas gives 105 by 55.
 */
using UnityEngine;

public class WebviewBlockController : UIComponent{
    
    public Transform mainJoint;
    
    public bool enabled = false;
    
    public tk2dSlicedSprite backgroundMask;
    public BoxCollider boxCollider;


    void FixedUpdate(){
        // The enabled field remembers the last state, so SetActive runs only when the web view
        // appears or disappears.
        if(enabled){
            if( Game.GetActivity().uniWebView == null ){
                enabled = false;
                mainJoint.gameObject.SetActive(false);
            }
        }else{
            if( Game.GetActivity().uniWebView != null ){
                enabled = true;
                mainJoint.gameObject.SetActive(true);
            }
        }
    }
    
    void Start(){
        backgroundMask.dimensions = new Vector2( canvasWidth + 5, canvasHeight + 5 );
        boxCollider.size = new Vector3( canvasWidth + 5, canvasHeight + 5, 0 );
    }
}

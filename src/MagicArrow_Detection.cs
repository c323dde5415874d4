/*
 * Drives an arrow hitbox and forwards each player it touches to its MagicArrow_GI.
 */
using UnityEngine;

public class MagicArrow_Detection : iMono
{
    public MagicArrow_GI gi;
    public float speed = 20f;
    public Rigidbody rigidbody;

    private void FixedUpdate()
    {
        // Horizontal speed is fixed and the vertical part follows the z angle. At 45 degrees tan
        // is 1, giving (20, 20, 0); at 350 degrees tan is about -0.18, giving about -3.5 downward.
        rigidbody.velocity =
            new Vector3(
                speed,
                speed * Mathf.Tan(transform.localEulerAngles.z * Mathf.PI / 180f),
                0
                );
    }

    #region Custom Collider

    private void OnTriggerEnter(Collider otherCollider)
    {
        var character = otherCollider.GetComponent<PlayerPhysicsControl>();
        if (character != null)
        {
            gi.OnHitPlayer(character.playerControl.player);
        }
    }

    #endregion
}

/*
 * Plays the receive sound and fades the material alpha in with a cubic ease-in over 0.9 s. It then
 * holds for a further 1 s tween and hides the renderer.
 */
using UnityEngine;

public class Effect_OctopusDown : MonoBehaviour 
{
	public Renderer mainObjectRenderer;

	public void Fire(Data.Player player)
	{
        player.playerControl.PlayAudio(SfxIds.ITEM_OCTOPUS_RECEIVE);

		Common.iTweenChange (gameObject, 0.9f, (float offset) => {
			
			mainObjectRenderer.material.color = new Color(1f,1f,1f, Easing.EaseInCubic(0,1,offset));
			
		}, () => {
			
			Common.iTweenChange(gameObject, 1f, (float offset) => {
				
			}, () => {
				
				mainObjectRenderer.GetComponent<Renderer>().enabled = false;
				
			});
		});
	}
}

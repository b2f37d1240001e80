/*
 * Places this popover on the UI canvas over a player: the player's world position is projected
 * through the main camera into viewport coordinates, then mapped back to world space through the
 * camera tagged UICamera, and the smirk bubble starts hidden.
 */
using UnityEngine;
using MTD.Views;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerPopover : MonoBehaviour
{

    private Camera _UICamera;
    public Camera UICamera
    {
        get
        {
            if (_UICamera == null)
            {
                _UICamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
            }
            return _UICamera;
        }
    }

    public PlayerView PlayerView { get; set; }
	public CanvasGroup SmirkBubble;
    
	public void AssignPlayerView(PlayerView playerView)
    {

        // The scale shrinks as the aspect ratio grows: at aspect 0.5625, 640 / 0.5625 ≈ 1137.8,
        // and dividing by 1136 gives about 1.0.
        this.transform.localScale = Vector3.one * (640 / Camera.main.aspect) / 1136;
        this.PlayerView = playerView;

        Vector3 viewportPoint = Camera.main.WorldToViewportPoint(this.PlayerView.transform.position);

        Vector3 uiCanvasWorldPosition = UICamera.ViewportToWorldPoint(viewportPoint);
        

        this.transform.position = uiCanvasWorldPosition;

		SmirkBubble.alpha = 0f;
    }
}

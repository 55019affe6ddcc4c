/*
 * Makes a draggable handle that keeps the Everyplay face-cam preview and two icons on its
 * position. Dragging hides the recording controls and shows a close area. Dropping inside that
 * area turns Everyplay off; otherwise the screen quadrant of the drop sets where the controls and
 * their buttons sit. A static frame counter, reset on drop and click, refreshes the preview on its
 * first fixed tick and hides the controls at the 360th.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class dragCamera : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
	public GameObject RecordingControls;
	public GameObject closeArea;
	private Image closeAreaImg;
	public GameObject BtnStart;
	public GameObject BtnStop;
	public GameObject BtnStartMic;
	public GameObject BtnStopMic;
	public GameObject audioOnly;
	public GameObject everyplayIcon;

	private enum State
	{
		slash,
		backSlash
	}

	private State state = State.backSlash;

	private enum PosState
	{
		TOP_LEFT,
		TOP_RIGHT,
		BOTTOM_LEFT,
		BOTTOM_RIGHT
	}

	private PosState posState = PosState.TOP_RIGHT;

	/// <summary>
	/// Static, so it is shared by every instance.
	/// </summary>
	public static int stateFrame;

	private void Start()
	{
		stateFrame = 0;
		closeAreaImg = closeArea.GetComponent<Image>();
		closeArea.gameObject.SetActive(false);
		RecordingControls.gameObject.SetActive(false);
		setGhostPic();
	}
	
	void FixedUpdate()
	{
		stateFrame++;

		if (stateFrame == 1)
		{
			setGhostPic();
		}

		if (stateFrame == 360)
		{
			RecordingControls.gameObject.SetActive(false);
		}
	}

	private void setGhostPic()
	{
		// Sizes scale to a 1250-pixel-wide reference: at 2500 wide mulDiv is 2, the offset is 90
		// and the preview width is (int)(128*2*0.7) = 179.
		float mulDiv = Screen.width / 1250f;

		// Preview coordinates count from the right and top edges, hence the subtraction from the
		// screen size.
		Everyplay.FaceCamSetPreviewPositionX(Screen.width - (int)(transform.position.x + 45 * mulDiv));
		Everyplay.FaceCamSetPreviewPositionY(Screen.height - (int)(transform.position.y + 45 * mulDiv));
		Everyplay.FaceCamSetPreviewSideWidth((int)(128 * mulDiv * 0.7f));
		audioOnly.transform.position = transform.position;
		everyplayIcon.transform.position = transform.position;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		RecordingControls.SetActive(false);
		closeArea.gameObject.SetActive(true);
	}

	public void OnDrag(PointerEventData eventData)
	{
		gameObject.transform.position += (Vector3)eventData.delta;

		setGhostPic();
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		stateFrame = 0;

		// The rect is in local space, so it is shifted by the image's position before the handle's
		// position is tested against it.
		Rect rect = closeAreaImg.rectTransform.rect;

		rect.x += closeAreaImg.rectTransform.position.x;
		rect.y += closeAreaImg.rectTransform.position.y;

		if (rect.Contains(gameObject.transform.position) && Everyplay.IsSupported())
		{
			uiEveryPlay.GetInstance().btnEveryPlayOff();
		}

		closeArea.gameObject.SetActive(false);

		// Strict comparisons put a handle exactly on a centre line in the left or bottom half.
		if (gameObject.transform.position.x > Screen.width / 2)
		{
			if (gameObject.transform.position.y > Screen.height / 2)
			{
				posState = PosState.TOP_RIGHT;
			}
			else
			{
				posState = PosState.BOTTOM_RIGHT;
			}
		}
		else
		{
			if (gameObject.transform.position.y > Screen.height / 2)
			{
				posState = PosState.TOP_LEFT;
			}
			else
			{
				posState = PosState.BOTTOM_LEFT;
			}
		}

		// Opposite corners share a button layout; only the container offset differs.
		switch (posState)
		{
			case PosState.TOP_RIGHT:
				state = State.backSlash;
				RecordingControls.transform.localPosition = new Vector3(0, 0, 0);
				break;
			case PosState.BOTTOM_RIGHT:
				state = State.slash;
				RecordingControls.transform.localPosition = new Vector3(0, 200, 0);
				break;
			case PosState.TOP_LEFT:
				state = State.slash;
				RecordingControls.transform.localPosition = new Vector3(200, 0, 0);
				break;
			case PosState.BOTTOM_LEFT:
				state = State.backSlash;
				RecordingControls.transform.localPosition = new Vector3(220, 200, 0);
				break;
		}

		switch (state)
		{
			case State.backSlash:
				BtnStart.transform.localPosition = new Vector3(-21, -180, 0);
				BtnStop.transform.localPosition = new Vector3(-21, -180, 0);
				BtnStartMic.transform.localPosition = new Vector3(-180, -33, 0);
				BtnStopMic.transform.localPosition = new Vector3(-180, -33, 0);
				break;
			case State.slash:
				BtnStart.transform.localPosition = new Vector3(-21, -33, 0);
				BtnStop.transform.localPosition = new Vector3(-21, -33, 0);
				BtnStartMic.transform.localPosition = new Vector3(-180, -180, 0);
				BtnStopMic.transform.localPosition = new Vector3(-180, -180, 0);
				break;
		}

		RecordingControls.gameObject.SetActive(true);
		RecordingControls.SetActive(true);
	}

	public void btnClick()
	{
		stateFrame = 0;
		Everyplay.FaceCamRequestRecordingPermission();

		// The reset gives newly shown controls another 360 fixed ticks before they hide.
		RecordingControls.SetActive(!RecordingControls.GetActive());
	}
}

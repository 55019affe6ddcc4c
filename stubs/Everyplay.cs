// Stand-in for the Everyplay SDK (game video recording and sharing): a recording service on this device
// that keeps its recording state and face-cam settings so they can be read, and names its last screen action.
public static class Everyplay
{
	static bool recording;
	static bool faceCamSession;

	// Not part of Everyplay: what the host can read back.
	public static int FaceCamPreviewPositionX { get; private set; }
	public static int FaceCamPreviewPositionY { get; private set; }
	public static int FaceCamPreviewSideWidth { get; private set; }
	public static bool FaceCamRecordingPermission { get; private set; }
	public static bool HasRecording { get; private set; }
	public static string LastAction { get; private set; }

	public static bool IsSupported()
	{
		return true;
	}

	public static void Show()
	{
		LastAction = "Show";
	}

	public static void ShowSharingModal()
	{
		LastAction = "ShowSharingModal";
	}

	public static void PlayLastRecording()
	{
		LastAction = "PlayLastRecording";
	}

	public static void StartRecording()
	{
		recording = true;
	}

	public static void StopRecording()
	{
		if (recording)
			HasRecording = true;
		recording = false;
	}

	public static bool IsRecording()
	{
		return recording;
	}

	public static void FaceCamSetPreviewPositionX(int x)
	{
		FaceCamPreviewPositionX = x;
	}

	public static void FaceCamSetPreviewPositionY(int y)
	{
		FaceCamPreviewPositionY = y;
	}

	public static void FaceCamSetPreviewSideWidth(int width)
	{
		FaceCamPreviewSideWidth = width;
	}

	// The device grants the camera and microphone.
	public static void FaceCamRequestRecordingPermission()
	{
		FaceCamRecordingPermission = true;
	}

	public static void FaceCamStartSession()
	{
		faceCamSession = true;
	}

	public static void FaceCamStopSession()
	{
		faceCamSession = false;
	}

	public static bool FaceCamIsSessionRunning()
	{
		return faceCamSession;
	}
}

using UnityEngine;

/// <summary>
/// Debug switch that shows whether failed connections are being simulated.
/// </summary>
public class OnlineDebugAccessFailed : MonoBehaviour
{
	public bool DebugFailedFlg;

	[SerializeField] private TextMesh text;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// The label is rewritten every frame, so it follows changes made in the Inspector too.
		if (DebugFailedFlg)
		{
			text.text = "通信失敗：ON";
		}
		else
		{
			text.text = "通信失敗：OFF";
		}
	}

	public void ClickSwitch()
	{
		DebugFailedFlg = !DebugFailedFlg;
	}
}

/*
 * Drives a one-line chat box: typed keys are collected each frame, Enter toggles typing mode and
 * on closing sends the line to the server as a Chat RPC, and Chat RPCs received here are added to
 * the message list.
 */
using UnityEngine;
using uLink;
using Network = uLink.Network;
using RPCMode = uLink.RPCMode;

public class ChatClient : uLink.MonoBehaviour {

	/// <summary>
	/// Static, so every ChatClient shares the typing state.
	/// </summary>
	public static bool isEnabled = false;
	public MessageList messageList;
	public string prefix = "> ";
	public string cursor = "_";
	string input = string.Empty;
	bool showCursor = true;

	void Awake () {
		InvokeRepeating("BlinkCursor", 0.5f, 0.5f);
	}

	void BlinkCursor () {
		showCursor = !showCursor;
	}

	// Update is called once per frame
	void Update () {
		foreach (char c in Input.inputString) {
			if (c == 8) {
				if (isEnabled) {
					// 8 is backspace
					if(input.Length > 0) input = input.Substring(0, input.Length-1);
				}
			} else if (c == '\n' || c == '\r') {
				// Enter while the box is closed only opens it; while it is open, the line (even an
				// empty one) is sent with the owner's name in front, and then the box closes.
				if (isEnabled) {
					// Chat message submitted
					AvatarOwner owner = uLink.Network.player.localData as AvatarOwner;
					if (owner != null) networkView.RPC("Chat", RPCMode.Server, owner.playerName
	                                          + ": " + input, Color.white);
					input = string.Empty;
				}
				isEnabled = !isEnabled;
			} else {
				if (isEnabled) {
					input += c;
				}
			}
		}
		// Disable input if we disconnect
		if (!Network.isClient || Network.player.localData == null) isEnabled = false;

		guiText.enabled = isEnabled;
        guiText.text = prefix + input + (showCursor ? cursor : string.Empty);
	}

	[RPC]void Chat(string message, Color color) {
		messageList.AddMessage(message, color);
	}
}

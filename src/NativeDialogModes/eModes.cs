/*
 * Lists the two modes a native dialog can run in: a web view dialog or a fast app switch share
 * dialog.
 */
using UnityEngine;
namespace NativeDialogModes
{
	public enum eModes
	{ 
	    WEBVIEW_DIALOG_MODE,
	    FAST_APP_SWITCH_SHARE_DIALOG
	};
}

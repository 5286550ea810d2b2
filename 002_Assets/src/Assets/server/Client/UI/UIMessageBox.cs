/*
 * Plain data describing a message box: mode flags, title and text, button labels and the callbacks
 * its buttons and closing invoke.
 */
using UnityEngine;
using System;

public class CMessageBox
{
	public bool okCancel { get; set; }
	public bool system { get; set; }
	public bool close { get; set;}

	public string title { get; set; }
	public string note { get; set; }

	public Action< GameObject > ok { get; set; }
	public Action< GameObject > cancel { get; set; }

	public Action< GameObject > closeCallback { get; set; }

	public string	btEnterText { get; set; }
	public string	btOkText	{ get; set; }
	public string	btCancelText{ get; set; }
}

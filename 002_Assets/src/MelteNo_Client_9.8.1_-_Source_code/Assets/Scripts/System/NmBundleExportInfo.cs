/*
 * Component that stores a text stamp. StampNow writes the current local time in the ko-KR
 * culture's full date and time pattern.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
public class NmBundleExportInfo : MonoBehaviour
{
	public string				ExportInfo = string.Empty;

	private const string		strGoName = "@BundleExportInfo";

	public static string GameObjectName { get { return strGoName; } }

	public NmBundleExportInfo() {}

	public void StampNow()
	{
		System.Globalization.DateTimeFormatInfo fmt = new System.Globalization.CultureInfo("ko-KR", false).DateTimeFormat;

		ExportInfo = System.DateTime.Now.ToString("F", fmt);
	}
}

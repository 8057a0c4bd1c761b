/*
 * Plain result of DetectVersion.GetVersionFromXml; each field stays null when its XML element is
 * absent.
 */
using UnityEngine;

public class VersionInfo
{
    public string version;
    public string name;
    public string url;
    public string size;
    public string content;
    public VersionInfo() { }
}

/*
 * Asset holding an icon, a title and a list of sections, each with a heading, text, link text and
 * url.
 */
using UnityEngine;

public class Readme : ScriptableObject
{
    public Texture2D icon;
    public string title;

    [System.Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }

    public Section[] sections;
    public bool loadedLayout;

}

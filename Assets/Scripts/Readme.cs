/*
 * Asset data for a readme: an icon, a title, and sections pairing heading and text with a link.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Readme : ScriptableObject
{
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;

    [Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }
}

/*
 * Holds a keyword and a destination URL as serializable strings.
 */
using UnityEngine;

[System.Serializable]
public class AdText
{
    public string keyword;
    public string destUrl;

    public AdText() { }
}

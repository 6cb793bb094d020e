/*
 * Opens websiteAddress with the platform's URL handler when a UI event calls OpenURLOnClick.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenURL : MonoBehaviour
{
    public string websiteAddress;

    public void OpenURLOnClick()
    {
        Application.OpenURL(websiteAddress);
    }
}

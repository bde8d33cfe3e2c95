/*
 * Wraps an embedded browser so that loading a page first activates this object, and Show and Hide
 * toggle that same active state.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenFulcrum.EmbeddedBrowser;
public class BrowserPTW : MonoBehaviour
{

    public Browser Browser;

    internal void LoadURL(string url,bool force)
    {
        Show();
        Browser.LoadURL(url,force);

     }

    public void Show()
    {
       gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

/*
 * Holds inspector references to a YoutubePlayer and the widgets of its on-screen controls: play,
 * volume and speed buttons, two sliders, time and screen-size texts, a progress image, a loading
 * object and a thumbnail renderer.
 */
using LightShaft.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class PanelControlesVideoPlayerPTW : MonoBehaviour
{
    public YoutubePlayer YoutubePlayer;
    public Button PlayPause;
    public Button VolumeButton;
    public Button SpeedButton;
    public Slider Volume;
    public Slider Speed;
    public Text ScreenSizeResults;
    public Text CurrentTime;
    public Text DIVIDE;
    public Text TotalTime;
    public Image Progress;
    public GameObject loadingContent;
    public Canvas Canvas;
    public Renderer ThumbnailRenderer;
    public GameObject ScreenControls;



    public void AsociarYoutubePlayer(YoutubePlayerPTW YoutubePlayerMIMENIX)
    {

    }

}

// Stand-in for NGUI's UISlider: a progress bar the player drags (the value is set by the code or the host).
public class UISlider : UIProgressBar
{
}

// Stand-in for NGUI's UISlider: a progress bar the game reaches by this name (its value lives in UIProgressBar).
public class UISlider : UIProgressBar
{
}

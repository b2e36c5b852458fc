// Stand-in for NGUI: UISlider, a progress bar that a drag would set (no touch input reaches it here).
public class UISlider : UIProgressBar
{
}

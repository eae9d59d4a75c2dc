// Stand-in for NGUI's UIScrollBar: the slider beside a scroll view; value 0 is the start of the list, 1 its end.
public class UIScrollBar : UISlider
{
}

// Replacement for the NGUI UI kit's UILabel, written from its callers in src/; not NGUI's code.
// A text widget: text and font size are kept, nothing is drawn.

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;
}

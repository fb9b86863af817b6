/*
 * Rescales a label for three resolution modes: Awake records the starting scale and TweenScale
 * endpoints, and ChangeResolution multiplies them by 1, 2 or 4 for ResFactor 0, 1 or 2 while
 * dividing the base font size 25 by the same factor; other values change nothing.
 */
using UnityEngine;

public class RILabel : MonoBehaviour
{
	// USE THIS FOR RESOLUTION INDEPENCENT LABEL
	int in_FontSize = 25;
	UILabel lbl;
	TweenScale ts;
	Vector3 in_Scale;
	Vector3 in_tsTo;
	Vector3 in_tsfrom;
	void Awake()
	{
		lbl = gameObject.GetComponent<UILabel>();
		ts = gameObject.GetComponent<TweenScale>();
		in_Scale = transform.localScale;
		if (ts != null)
		{
			in_tsTo = ts.to;
			in_tsfrom = ts.from;
		}
	}
	
	void ChangeResolution(int ResFactor)
	{
		
	   if (ResFactor == 0)
		{
			transform.localScale = in_Scale;
			
			lbl.fontSize = in_FontSize;
		
			if (ts != null)
			{
				ts.to = in_tsTo;
				ts.from = in_tsfrom;
			}
		}
		
	   else if (ResFactor == 1)
		{
			transform.localScale = in_Scale*2;
			// Integer division: 25 / 2 gives 12, and 25 / 4 below gives 6.
			lbl.fontSize = in_FontSize/2;
			
			if (ts != null)
			{
				ts.to = in_tsTo*2;
				ts.from = in_tsfrom*2;
			}
		}
		
	   else if (ResFactor == 2)
		{
			
			transform.localScale = in_Scale*4;
			lbl.fontSize = in_FontSize/4;

			if (ts != null)
			{
				ts.to = in_tsTo*4;
				ts.from = in_tsfrom*4;
			}
		}
	}
			
}

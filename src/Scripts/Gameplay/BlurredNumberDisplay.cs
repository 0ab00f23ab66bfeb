/*
 * Shows an integer on a GUIText as a rolling counter that eases toward target, and swaps
 * fast-changing characters for ones 16 or 32 code points higher. Each FixedUpdate moves the
 * displayed value with a per-second speed cap. It then rebuilds the formatted string right to
 * left, so each place can be judged by its own rate. JumpTo sets both values at once, with no
 * rolling.
 */
using UnityEngine;

[System.Serializable]
public class BlurredNumberDisplay : MonoBehaviour {

public string stringFormat;
public int target;
private float display;
public float lerpSpeed;
public float maxChangePerSecond;
public float thresholdMediumBlur;
public float thresholdHeavyBlur;
[HideInInspector]
public Color initialColor;
private GUIText text;

public BlurredNumberDisplay()
{
	this.stringFormat = "{0:0,0}";
	this.target = 1000000;
	this.lerpSpeed = 1f;
	this.maxChangePerSecond = 20000;
	this.thresholdMediumBlur = 40f;
	this.thresholdHeavyBlur = 900f;
}

public void Awake()
{
    this.text = (GUIText)GetComponent(typeof(GUIText));
}

public void Start()
{
				this.initialColor = this.text.material.color;
				this.display = this.target;
}

public void JumpTo( float value )
{
				this.target = (int) value;
				this.display = (int) value;
				this.text.text = string.Format( this.stringFormat, this.display );
}

public void FixedUpdate()
{
					int oldValue = (int) this.display;
					// dist is the step a Lerp would take this frame. It is then clamped to
					// maxChangePerSecond times deltaTime with ±5% jitter: 20000 × 0.02 s gives a
					// cap of about 380 to 420 per step.
					float dist = Mathf.Lerp( this.display, this.target, this.lerpSpeed * Time.deltaTime ) - this.display;
					float speed = this.maxChangePerSecond * Time.deltaTime * Random.Range( 0.95f, 1.05f );
					float change = Mathf.Clamp(dist, -speed, speed);
					this.display = this.display + change;
					
					// Snap if we're close enough
					if ( Mathf.Abs(this.target - this.display) < 2f )
						this.display = this.target;
					
					var changePerSec = ( this.display - oldValue ) / Time.deltaTime;
					var rawString = string.Format(this.stringFormat, this.display);
					var blurredString = string.Empty;
					var digitIndex = 0;
					for ( var chIndex = rawString.Length - 1; chIndex >= 0; chIndex-- )
					{
						// Commas and dollar signs pass through unchanged and do not advance
						// digitIndex, so the place counting skips separators.
						if ( (rawString[chIndex] == ',') || (rawString[chIndex] == '$') )
							blurredString = blurredString + rawString[chIndex];
						else
						{
							// Dividing by 10^digitIndex makes higher places blur less. For a
							// change of 5000/s, the ones place gets 5000 (heavy, above 900), the
							// tens 500 and the hundreds 50 (medium, above 40), and the thousands 5
							// (plain).
							float normalizedChangePerSecond = Mathf.Abs(changePerSec / Mathf.Pow(10f, digitIndex));
							if ( normalizedChangePerSecond > this.thresholdHeavyBlur)
								blurredString = blurredString + System.Convert.ToChar(System.Convert.ToInt32(rawString[chIndex]) + 32);
							else if ( normalizedChangePerSecond > this.thresholdMediumBlur)
								blurredString = blurredString + System.Convert.ToChar(System.Convert.ToInt32(rawString[chIndex]) + 16);
							else
								blurredString = blurredString + rawString[chIndex];

							digitIndex = digitIndex + 1;
						}
					}
					
					// Characters were appended from last to first, so reversing restores reading
					// order.
					blurredString = Helpers.StringReverse(blurredString);

					this.text.text = blurredString;
}

public void Main()
{
}

}

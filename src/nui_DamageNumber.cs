/*
 * Shows floating damage numbers using a fixed pool of five labels. Awake caches the labels and
 * hides them. DrawNumber takes the first disabled label and starts a coroutine on it. The
 * coroutine enables the label, which marks it busy, then sets its text and gradient and places it
 * over the world position. It animates the label rising and shrinking for 0.8 seconds, then
 * disables it so the label can be reused. If all five labels are busy, the request is dropped.
 */
using UnityEngine;
using System.Collections;

//==============================================
// nui_DamageNumber
//==============================================
public class nui_DamageNumber : MonoBehaviour
{
	public static nui_DamageNumber sThis = null;

	private UILabel num1 = null;
	private UILabel num2 = null;
	private UILabel num3 = null;
	private UILabel num4 = null;
	private UILabel num5 = null;

	private Vector3 defaultScale = new Vector3(0.8f, 1.0f, 1.0f);
	private Vector3 pp;
	/// <summary>
	/// Shared by every label's coroutine. Time.time does not change within a frame, so a second
	/// number started in the same frame waits until the next frame.
	/// </summary>
	static float LastPlayTime = 0f;

	//지정된 색을 지정
	static Color color_red_Top = new Color(1.0f, 0.4f, 0.1f);
	static Color color_red_Bottom = new Color(0.91f, 0f, 0f);
	static Color color_green_Top = new Color(0.1f, 1f, 0.1f);
	static Color color_green_Bottom = new Color(0f, 0.91f, 0f);
	static Color color_gray_Top = Telrolin.ColorTo(201f, 201f, 201f);
	static Color color_gray_Bottom = Telrolin.ColorTo(38f, 38f, 38f);
	static Color color_yellow_Top = new Color(1.0f, 0.937f, 0.231f);
	static Color color_yellow_Bottom = new Color(1.0f, 0.4f, 0.1f);
	
	void Awake()
	{
		sThis = this;
		Transform ffind1 = Telrolin.FindTransform(transform, new string[] { "Num1" });
		ffind1.gameObject.SetActive(true);
		num1 = ffind1.GetComponent<UILabel>();

		Transform ffind2 = Telrolin.FindTransform(transform, new string[] { "Num2" });
		ffind2.gameObject.SetActive(true);
		num2 = ffind2.GetComponent<UILabel>();

		Transform ffind3 = Telrolin.FindTransform(transform, new string[] { "Num3" });
		ffind3.gameObject.SetActive(true);
		num3 = ffind3.GetComponent<UILabel>();

		Transform ffind4 = Telrolin.FindTransform(transform, new string[] { "Num4" });
		ffind4.gameObject.SetActive(true);
		num4 = ffind4.GetComponent<UILabel>();

		Transform ffind5 = Telrolin.FindTransform(transform, new string[] { "Num5" });
		ffind5.gameObject.SetActive(true);
		num5 = ffind5.GetComponent<UILabel>();

		num1.enabled = false;
		num2.enabled = false;
		num3.enabled = false;
		num4.enabled = false;
		num5.enabled = false;
	}
	//==============================================
	// DrawNumber 
	//==============================================
	public void DrawNumber(int number, Vector3 worldpos) { DrawNumber(number, worldpos, Color.white); }
	public void DrawNumber(int number, Vector3 worldpos, Color color)
	{
		if (num1.enabled == false)
		{
			StartCoroutine(exe_scroll_pooling_co(number, worldpos, num1, color));
		}
		else if (num2.enabled == false)
		{
			StartCoroutine(exe_scroll_pooling_co(number, worldpos, num2, color));
		}
		else if (num3.enabled == false)
		{
			StartCoroutine(exe_scroll_pooling_co(number, worldpos, num3, color));
		}
		else if (num4.enabled == false)
		{
			StartCoroutine(exe_scroll_pooling_co(number, worldpos, num4, color));
		}
		else if (num5.enabled == false)
		{
			StartCoroutine(exe_scroll_pooling_co(number, worldpos, num5, color));
		}
	}
	IEnumerator exe_scroll_pooling_co(int number, Vector3 worldpos, UILabel label, Color color)
	{
		// Enabling the label here reserves it, so another DrawNumber call in the same frame picks
		// the next label. Zero scale keeps it invisible while it waits.
		label.enabled = true;
		label.transform.localScale = Vector3.zero;

		while ((Time.time - LastPlayTime) < 0.001f) yield return null;
		LastPlayTime = Time.time;

		float xx = 0f;
		float yy = 0f;
		float time = 0f;
		float scale = 1f;

		if (number == -99999)
		{
			label.text = "Miss";
		}
		else
		{
			// Negative values are clamped, so -5 shows "0". Only the exact value -99999 shows
			// "Miss".
			if (number < 0) number = 0;
			label.text = number + "";
		}

		// Only exact matches with Color.red, green, blue or gray choose those gradients. White,
		// the default from the shorter overload, and every other color fall through to yellow.
		if (color == Color.red)
		{
			label.gradientTop = color_red_Top;
			label.gradientBottom = color_red_Bottom;
		}
		else if (color == Color.green)
		{
			label.gradientTop = color_green_Top;
			label.gradientBottom = color_green_Bottom;
		}
		else if (color == Color.blue)
		{
			label.gradientTop = Telrolin.ColorTo(0f, 213f, 255f);
			label.gradientBottom = label.gradientTop;
		}
		else if (color == Color.gray)
		{
			label.gradientTop = color_gray_Top;
			label.gradientBottom = color_gray_Bottom;
		}
		else
		{
			label.gradientTop = color_yellow_Top;
			label.gradientBottom = color_yellow_Bottom;
		}

		// Maps the point from the main camera's viewport into UI camera space once. The label
		// therefore stays anchored to its starting screen spot even if the camera moves
		// afterwards.
		Vector3 world2local = cGUIMain.s_UICamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(worldpos));

		while (time < 0.8f)
		{
			// If the main camera is gone, the loop ends and the label is still disabled below.
			if (Camera.main == null) break;

			time += Time.deltaTime;
			
			// "Miss" rises straight up. Numbers drift up to 0.2 units to the left as they rise.
			if (number == -99999)
			{
				xx = Mathf.SmoothStep(0F, 0.0f, time);
			}
			else
			{
				xx = Mathf.SmoothStep(0F, -0.2f, time);
			}

			yy = Mathf.SmoothStep(0F, 0.5f, time);
			pp = world2local + new Vector3(xx, yy, 0f);

			pp.z = 0f;
			label.transform.position = pp;
			// Multiplying time by 4 makes the scale ease from 3 to 0.8 in the first 0.2 seconds;
			// SmoothStep then clamps it at 0.8. Combined with defaultScale, the final size is
			// (0.64, 0.8, 0.8).
			scale = Mathf.SmoothStep(3f, 0.8f, time * 4);
			label.transform.localScale = defaultScale * scale;
			yield return null;
		}
		label.enabled = false;
	}
}

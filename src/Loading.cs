/*
 * Loads nextScene; for the first fourteen loads of any scene other than home, it first fills a
 * progress bar over about two seconds and calls the interstitial halfway through.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {

	public static int NADMOB = 0;
	public static string nextScene = "home";
	public SpriteRenderer render;
	public Texture2D processbar;
	void Start () {
		Admob.hideBanner();
		if(NADMOB<14 && nextScene!="home")
		{
			StartCoroutine("showIns");
		}
		else
		{
			Init();
			Admob.showBanner();
		}
	}
	IEnumerator showIns()
	{
		NADMOB++;
		for(int i=0;i<50;i++)
		{
			yield return new WaitForSeconds(0.02f);
			// The crop width uses integer math: with a 198-pixel texture, i = 49 crops 98 pixels,
			// and the second loop's last step reaches 99/99, the full width.
			render.sprite = Sprite.Create(processbar,
			                              new Rect(0,0,processbar.width*i/99,processbar.height),
			                              new Vector2(0f,0.5f));
		}
		Admob.showInterBanner();
		for(int i=0;i<50;i++)
		{
			yield return new WaitForSeconds(0.02f);
			render.sprite = Sprite.Create(processbar,
			                              new Rect(0,0,processbar.width*(50+i)/99,processbar.height),
			                              new Vector2(0f,0.5f));
		}
		Init();
		Admob.showBanner();
	}
	public void Init()
	{
		Application.LoadLevel(nextScene);
	}
}

using UnityEngine;
using System.IO;
using System;
using UnityEngine.UI ;

public class SaveImageFile : MonoBehaviour {


	public Texture2D tex;
	public GameObject saveok;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnMouseDown()
	{
		savePic (); 
	
	}
	
	public void savePic()
	{	
		if (tex!=null) {
			byte[] bytes = tex.EncodeToPNG (); 
			string internalCachePath= string.Empty;
			// hh is a 12-hour clock with no AM/PM mark, so 09:00 and 21:00 on one day give the
			// same name.
			internalCachePath= "/mnt/sdcard/Nail_" + DateTime.Now.ToString("hhmmssMMddyyyy")
					 + ".png";
			File.WriteAllBytes (internalCachePath, bytes);
				saveok.SetActive(true);
		} 
	} 
}

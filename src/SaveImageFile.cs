/*
 * Clicking the object's collider writes tex as a PNG to a fixed sdcard path named by the current
 * time, then activates saveok; nothing happens when tex is unset.
 */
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
			string path= "/mnt/sdcard/Nail_" + DateTime.Now.ToString("HHmmssMMddyyyy")
					 + ".png";
			File.WriteAllBytes (path, bytes);
				saveok.SetActive(true);
		} 
	} 
}

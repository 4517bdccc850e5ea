/*
 * Pops a panel in over the main camera each time it is enabled, tweening position, rotation and
 * scale with an elastic ease, and shows the midbg object behind it; AnimationOut drops it away
 * with a bounce before both are deactivated, and disabling restores the transform captured in
 * Start so the next enable animates from the same pose.
 */
using UnityEngine;
using Holoville.HOTween;

public class PopupAni : MonoBehaviour {
	private Vector3 origin_pos;
	private Quaternion origin_rot;
	private Vector3 origin_sca;
	public GameObject midbg;

	private Vector3 camera_pos;

	// Use this for initialization
	void Start () {
		origin_pos = transform.position;
		origin_rot = transform.rotation;
		origin_sca = transform.localScale;
	}
	void OnEnable()
	{
		if(!midbg.activeSelf)midbg.SetActive(true);
		camera_pos = Camera.main.transform.position;
		AnimationIn();
	}
	void OnDisable()
	{
		transform.position = origin_pos;
		transform.rotation = origin_rot;
		transform.localScale = origin_sca;
	}
	
	public void AnimationIn()
	{
		TweenParms parms= new TweenParms();
		parms.Prop("position", new Vector3(
			camera_pos.x, camera_pos.y + 0.5f, transform.position.z
			));
		parms.Prop("rotation", new Vector3(0f,0f,0f));
		parms.Prop("localScale", new Vector3(1f,1f,1f));
		parms.Ease(EaseType.EaseOutElastic);
		HOTween.To(transform, 1.0f, parms);
	}
	public void AnimationOut()
	{
		TweenParms parms = new TweenParms();
		parms.Prop("position", new Vector3(0f,10f,transform.position.z));
		parms.Prop("rotation", new Vector3(0f,0f,0f));
		parms.Prop("localScale", new Vector3(1f,1f,1f));
		parms.Ease(EaseType.EaseInBounce);
		// Deactivation waits for the drop to finish, so the panel stays visible for the whole
		// second.
		parms.OnComplete(disable);
		HOTween.To(transform, 1.0f, parms);
	}
	
	public void disable(){
		gameObject.SetActive(false);
		if(midbg.activeSelf)midbg.SetActive(false);
	}
}

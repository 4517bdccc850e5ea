/*
 * Scrolls the renderer's shared material texture sideways while GameMNG.current reports play.
 */
using UnityEngine;

public class Background : MonoBehaviour {

    private float time;
    public float speed = 0.1f;

    // Update is called once per frame
    void Update()
    {
        if (GameMNG.current.isPlaying())
        {
            time += Time.deltaTime;
            // Repeat wraps into 0 to 1: time 12, speed 0.1 gives 1.2, so offset 0.2.
            float offset = Mathf.Repeat(time * speed, 1f);

            GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", new Vector2(offset, 0));
        }
    }
}

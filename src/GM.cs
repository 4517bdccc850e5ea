/*
 * Keeps the first GM as the static current and spawns particle prefabs under one tagged pool
 * object, so destroyParticles can remove them all together with objects tagged ParticleOnObject.
 */
using UnityEngine;

public class GM : MonoBehaviour {

    static public GM current;

    public GameObject[] particle;


	// Use this for initialization
	void Start () {
        // A later GM destroys its own GameObject and leaves current unchanged.
        if (current == null)
            current = this;
        else
            Destroy(this.gameObject);
	}

    public void getParticle(int i, Vector3 v)
    {
        // Nothing spawns while the global flag is off, as btn_click_effect sets it on click.
        if (paraGlobal.EnableParticle)
        {
            // Reuses the first object tagged Particle, creating it if absent.
            GameObject pool = GameObject.FindGameObjectWithTag("Particle");
            if (pool == null)
            {
                pool = new GameObject("ParticlePool");
                pool.tag = "Particle";
            }

            // Indexes past the end are skipped, and an empty array spawns nothing.
            if (particle.Length > 0 && i < particle.Length)
            {
                GameObject effect = Instantiate(particle[i], v, Quaternion.identity);
                effect.transform.parent = pool.transform;
            }
        }
    }

    public void destroyParticles()
    {
        Destroy(GameObject.FindGameObjectWithTag("Particle"));
        GameObject[] effects = GameObject.FindGameObjectsWithTag("ParticleOnObject");
        for (int i = 0; i < effects.Length; i++)
        {
            Destroy(effects[i]);
        }
    }
}
